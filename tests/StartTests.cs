using System.IO;
using System.Windows.Forms;
using Xunit;

namespace bus_ticket.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_with_route_file_lists_routes_and_asks_device_for_ticket_number()
        {
            var desk = new Desk();
            Directory.CreateDirectory(Path.Combine(desk.Dir, "fp"));
            File.WriteAllText(Path.Combine(desk.Dir, "fp", "doc_no.txt"), "0000000042;0000000042");
            desk.Run(f =>
            {
                Assert.Equal("ФУБУС КАСА", f.Text);
                ticket_sell t = Desk.Ticket(f);
                Assert.Equal(42, t.ticket_no);
                Assert.Equal("routes.xml", t.file);
                Assert.Equal(new object[] { "1. София - Перник", "2. Перник - Радомир" }, ticket_sell.rt.ToArray());
                string port = Desk.Field<ToolStripComboBox>(f, "portToolStripComboBox").Text;
                Assert.Equal(port, Desk.Field<ToolStripStatusLabel>(f, "toolStripStatusLabel1").Text);
            }, Desk.Routes);
            Assert.Empty(desk.Messages);
        }
    }
}
