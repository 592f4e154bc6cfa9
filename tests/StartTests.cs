/*
 * Checks what the program does at start and when it opens route files: the route list, the ticket
 * number read from the device, the status line, and the recent-files list. That list is kept in
 * the user's registry as one multi-string value, which Recent writes and reads.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace bus_ticket.Tests
{
    public class StartTests
    {
        static void Recent(params string[] files)
        {
            Program.WriteRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_file, files, RegistryValueKind.MultiString);
        }

        static string[] Recent()
        {
            return (string[])Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_file);
        }

        [Fact]
        public void Start_with_route_file_lists_routes_and_asks_device_for_ticket_number()
        {
            var desk = new Desk();
            Directory.CreateDirectory(Path.Combine(desk.Dir, "fp"));
            // Seeding the device's number file makes the ticket number at start 42, instead of the
            // 1 given when the file is absent.
            File.WriteAllText(Path.Combine(desk.Dir, "fp", "doc_no.txt"), "0000000042;0000000042");
            desk.Run(f =>
            {
                Assert.Equal("ФУБУС КАСА", f.Text);
                ticket_sell t = Desk.Ticket(f);
                Assert.Equal(42, t.ticket_no);
                // The ticket shows only the file name, not its path.
                Assert.Equal("routes.xml", t.file);
                Assert.Equal(new object[] { "1. София - Перник", "2. Перник - Радомир" }, ticket_sell.rt.ToArray());
                string port = Desk.Field<ToolStripComboBox>(f, "portToolStripComboBox").Text;
                // At start the status line holds just the port, with no factory number after it.
                Assert.Equal(port, Desk.Field<ToolStripStatusLabel>(f, "toolStripStatusLabel1").Text);
            }, Desk.Routes);
            Assert.Empty(desk.Messages);
        }

        [Fact]
        public void Start_without_file_opens_most_recent_and_chooses_last_route()
        {
            var desk = new Desk();
            // Started without a file, the program opens the first recent entry, routes.xml, and
            // chooses the route stored under reg_route.
            Recent(Desk.Routes, "/nowhere/other.xml");
            Program.WriteRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_route, "2. Перник - Радомир", RegistryValueKind.String);
            desk.Run(f =>
            {
                ticket_sell t = Desk.Ticket(f);
                Assert.Equal("routes.xml", t.file);
                // Route 2 has only two stations, so choosing it fills in both ends.
                Assert.Equal("2. Перник - Радомир", t.route);
                Assert.Equal("1. Перник", t.station_from);
                Assert.Equal("2. Радомир", t.station_to);
            });
        }

        [Fact]
        public void Opening_a_file_lists_its_routes_and_puts_it_first_in_recent_list()
        {
            var desk = new Desk();
            Recent("/a.xml", "/b.xml", "/c.xml", "/d.xml", "/e.xml", "/f.xml");
            // Opening a file puts it first and the list keeps six entries, so /f.xml drops off the
            // end.
            string[] expected = { Desk.Routes, "/a.xml", "/b.xml", "/c.xml", "/d.xml", "/e.xml" };
            desk.Run(f =>
            {
                // With no argument and recent files that do not exist, the route list starts
                // empty.
                Assert.Empty(ticket_sell.rt);
                Desk.Call(f, "_open", Desk.Routes);
                Assert.Equal("routes.xml", Desk.Ticket(f).file);
                Assert.Equal(2, ticket_sell.rt.Count);
                Assert.Equal(expected, Recent());
                // Opening the same file again moves nothing and adds no duplicate.
                Desk.Call(f, "_open", Desk.Routes);
                Assert.Equal(expected, Recent());
                // A file that does not exist shows one message and leaves the list as it was.
                Desk.Call(f, "_open", "/nowhere/new.xml");
            });
            Assert.Single(desk.Messages);
            Assert.Equal(expected, Recent());
        }

        [Fact]
        public void Recent_file_opens_from_drop_down_and_missing_one_is_disabled()
        {
            var desk = new Desk();
            string a = Path.Combine(desk.Dir, "a.xml"), b = Path.Combine(desk.Dir, "b.xml");
            File.Copy(Desk.Routes, a);
            File.Copy(Desk.Routes, b);
            Recent(a, "/nowhere/gone.xml");
            desk.Run(f =>
            {
                var open = Desk.Field<ToolStripSplitButton>(f, "openToolStripButton");
                Desk.Call(f, "_open", b);
                open.ShowDropDown();
                ToolStripItem[] items = open.DropDownItems.Cast<ToolStripItem>().ToArray();
                // Items read "&n name" in recent order, with the file opened last at the top. The
                // routes.xml given at start is not in the list, and the entry whose file is gone
                // is disabled.
                Assert.Equal(new[] { "&1 b.xml", "&2 a.xml", "&3 gone.xml" }, items.Select(i => i.Text));
                Assert.True(items[1].Enabled);
                Assert.False(items[2].Enabled);
                // Picking the second item opens a.xml and moves it to the top.
                items[1].PerformClick();
                open.HideDropDown();
                Assert.Equal("a.xml", Desk.Ticket(f).file);
                open.ShowDropDown();
                Assert.Equal(new[] { "&1 a.xml", "&2 b.xml", "&3 gone.xml" }, open.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                open.HideDropDown();
            }, Desk.Routes);
        }
    }
}
