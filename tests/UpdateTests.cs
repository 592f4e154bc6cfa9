using System.Collections.Generic;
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
    }
}
