using System.Windows.Forms;
using Xunit;

namespace bus_ticket.Tests
{
    public class PrintTests
    {
        static void Choose(ticket_sell t, string hour)
        {
            t.route = "1. София - Перник";
            t.station_from = "1. София";
            t.station_to = "3. Перник";
            t.hour = hour;
        }

        static void Print(FormMain f)
        {
            Desk.Field<ToolStripButton>(f, "printToolStripButton").PerformClick();
        }

        [Fact]
        public void Next_seat_and_seat_count_are_remembered_for_route_and_hour()
        {
            var desk = new Desk();
            desk.Run(f =>
            {
                ticket_sell t = Desk.Ticket(f);
                Choose(t, "07:00");
                t.seat = 5;
                t.num_seats = 40;
                Print(f);
                Assert.Equal(new[] { "Издаване на 1 билет от София до Перник?" }, desk.Messages);
                Assert.Equal(6, t.seat);
            }, Desk.Routes);
            desk.Run(f =>
            {
                ticket_sell t = Desk.Ticket(f);
                Choose(t, "23:30");
                Assert.Null(t.seat);
                Choose(t, "07:00");
                Assert.Equal(6, t.seat);
                Assert.Equal(40, t.num_seats);
            }, Desk.Routes);
        }
    }
}
