using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace bus_ticket.Tests
{
    public class UpdateTests
    {
        [Fact]
        public void Skipped_version_is_not_offered_again()
        {
            var desk = new Desk();
            Desk.Offer("99.0.1", "Поправки при печата.", Desk.Routes);
            var offers = new List<string>();
            desk.OnDialog = f =>
            {
                var u = f as FormUpdate;
                if (u == null)
                    return false;
                offers.Add(u.textBoxMessage.Text);
                Desk.Field<CheckBox>(u, "checkBoxDisableMessage").Checked = true;
                u.Close();
                return true;
            };
            desk.Run(f => { });
            desk.Run(f => { });
            Assert.Single(offers);
            Assert.Contains("Налична е версия 99.0.1", offers[0]);
            Assert.Contains("Поправки при печата.", offers[0]);
        }

        [Fact]
        public void Download_starts_the_new_setup_and_closes_the_program()
        {
            var desk = new Desk();
            string setup = Path.Combine(Path.GetTempPath(), Program.tmp_setup);
            File.Delete(setup);
            string program = typeof(FormMain).Assembly.Location;
            Desk.Offer("99.0.1", "", program);
            ProgressBar progress = null;
            desk.OnDialog = f =>
            {
                var u = f as FormUpdate;
                if (u == null)
                    return false;
                progress = Desk.Field<ProgressBar>(u, "progressBar1");
                Desk.Field<Button>(u, "buttonOK").PerformClick();
                return true;
            };
            desk.Run(null, Desk.Routes);
            Assert.Equal(File.ReadAllBytes(program), File.ReadAllBytes(setup));
            Assert.Equal(progress.Maximum, progress.Value);
            Assert.True(progress.Value > 0);
            // the setup runs as a program of its own: it was started with the current file
            Process started = Process.GetProcesses().FirstOrDefault(p => CommandLine(p).Contains(setup));
            Assert.NotNull(started);
            Assert.Contains(Desk.Routes + "\0/LANG=bg", CommandLine(started));
            started.Kill();
        }

        static string CommandLine(Process p)
        {
            try { return File.ReadAllText("/proc/" + p.Id + "/cmdline"); }
            catch (IOException) { return ""; }
        }
    }
}
