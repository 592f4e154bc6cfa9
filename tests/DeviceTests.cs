/*
 * Checks the search for the fiscal device when it answers at a speed other than the one the
 * program first tries. The port and speed that are found must be kept in the user's registry and
 * used again on the next start.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace bus_ticket.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void Search_finds_device_at_another_speed_and_remembers_it()
        {
            var desk = new Desk();
            // The device answers only at 9600, so opening the port at start fails and the status
            // label shows the error's name, NoAnswer.
            Environment.SetEnvironmentVariable("FP_SPEED", "9600");
            desk.Run(f =>
            {
                var status = Desk.Field<ToolStripStatusLabel>(f, "toolStripStatusLabel1");
                Assert.Equal("NoAnswer", status.Text);
                Desk.Field<ToolStripSplitButton>(f, "findToolStripSplitButton").PerformButtonClick();
                string port = Desk.Field<ToolStripComboBox>(f, "portToolStripComboBox").Text;
                Assert.Equal(port + " - FP000001", status.Text);
                Assert.Equal("9600", Desk.Field<ToolStripComboBox>(f, "speedToolStripComboBox").Text);
                Assert.Equal(port, Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, "Port"));
            });
            Assert.Equal(9600, Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, "Speed"));
            Assert.Empty(desk.Messages);
            // This second run keeps this desk's registry, so its speed box must start at the
            // stored 9600.
            desk.Run(f => Assert.Equal("9600", Desk.Field<ToolStripComboBox>(f, "speedToolStripComboBox").Text));
        }
    }
}
