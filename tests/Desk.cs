using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace bus_ticket.Tests
{
    // Starts the program through Program.Main, with the stand-in device in a folder of its own
    // and the program's registry keys cleared; answers OK to the message boxes it shows.
    public class Desk
    {
        // Every run's files, new at each start of the tests.
        static readonly string Root = Path.Combine(Path.GetTempPath(), "fubus_tests");
        public readonly string Dir = Path.Combine(Root, Guid.NewGuid().ToString("N"));
        public readonly List<string> Messages = new List<string>();
        // Called for each open window but the main one; true when the test took care of it.
        public Func<Form, bool> OnDialog;

        public static readonly string Routes = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "routes.xml");
        public static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
        // Folder served by the update stand-in, which every run reaches as its proxy.
        public static readonly string Updates = Path.Combine(Root, "updates");

        // Every run goes on one thread: under Mono the end of the update check's background
        // worker did not reach the window of a run on a second thread.
        static readonly BlockingCollection<Action> runs = new BlockingCollection<Action>();
        // The update stand-in ends when its standard input closes: with the tests.
        static readonly Process server;

        static Desk()
        {
            var ui = new Thread(() =>
            {
                foreach (Action run in runs.GetConsumingEnumerable())
                    run();
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            Directory.CreateDirectory(Path.Combine(Updates, "update"));
            server = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}/update_server.py\" \"{1}\"", Stubs, Updates))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.StandardOutput.ReadLine());
        }

        public Desk()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("FP_DIR", Path.Combine(Dir, "fp"));
            Environment.SetEnvironmentVariable("FP_PORT", null);
            Environment.SetEnvironmentVariable("FP_SPEED", null);
            Registry.CurrentUser.DeleteSubKeyTree(Program.reg_base, false);
            Registry.LocalMachine.DeleteSubKeyTree(Program.reg_base, false);
            // what a new process of the program starts with
            Program.file_current = "";
            foreach (var list in new[] { ticket_sell.rt, ticket_sell.st1, ticket_sell.st2, ticket_sell.dt, ticket_sell.tt, ticket_sell.pay })
                list.Clear();
            File.Delete(UpdateList);
        }

        static string UpdateList
        {
            get { return Path.Combine(Updates, "update", "fubus_update.xml"); }
        }

        // Has the update stand-in offer a version, its setup being the given file.
        public static void Offer(string version, string note, string setup)
        {
            File.Copy(setup, Path.Combine(Updates, "update", "fubus_setup.exe"), true);
            File.WriteAllText(UpdateList, string.Format("<tremol><fubus><last_release version=\"{0}\" note=\"{1}\">{2}</last_release></fubus></tremol>",
                version, note, Program.url_update.Replace("fubus_update.xml", "fubus_setup.exe")));
        }

        public string Paper
        {
            get { return File.ReadAllText(Path.Combine(Dir, "fp", "paper.txt")); }
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            try
            {
                return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static ticket_sell Ticket(FormMain f)
        {
            return (ticket_sell)Field<PropertyGrid>(f, "propertyGrid1").SelectedObject;
        }

        // Runs Main with args; job runs on the window's thread once it has been shown, then the
        // window closes. Without a job the program is left to end by itself.
        public void Run(Action<FormMain> job, params string[] args)
        {
            Exception error = null;
            var handled = new HashSet<Form>();
            var done = new ManualResetEventSlim();
            runs.Add(() =>
            {
                var boxes = new System.Windows.Forms.Timer { Interval = 100 };
                boxes.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (f is FormMain || handled.Contains(f) || !f.Visible)
                            continue;
                        if (OnDialog != null && OnDialog(f))
                        {
                            handled.Add(f);
                            continue;
                        }
                        if (f.GetType().Name.Contains("MessageBox"))
                        {
                            handled.Add(f);
                            Messages.Add(Field<string>(f, "msgbox_text"));
                            f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "OK").PerformClick();
                        }
                    }
                };
                boxes.Start();
                EventHandler idle = null;
                idle = (s, e) =>
                {   // Mono raises Idle outside the window's Shown handler, and in dialogs' loops
                    FormMain main = Application.OpenForms.OfType<FormMain>().FirstOrDefault();
                    if (main == null || !main.Visible || Application.OpenForms.Count > 1)
                        return;
                    Application.Idle -= idle;
                    if (job != null)
                        main.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {   // the update check first, with any dialog it shows
                                while (Field<BackgroundWorker>(main, "backgroundWorkerUpdate").IsBusy)
                                    Application.DoEvents();
                                job(main);
                            }
                            catch (Exception ex) { error = ex; }
                            main.Close();
                        }));
                };
                Application.Idle += idle;
                try
                {
                    typeof(FormMain).Assembly.GetType("bus_ticket.Program")
                        .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic)
                        .Invoke(null, new object[] { args });
                }
                catch (Exception ex) { error = error ?? ex; }
                boxes.Dispose();
                done.Set();
            });
            Assert.True(done.Wait(TimeSpan.FromSeconds(60)), "the program did not end");
            if (error != null)
                throw new Exception("failed: " + error.Message, error);
        }
    }
}
