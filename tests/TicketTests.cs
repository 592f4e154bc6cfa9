/*
 * Checks how the ticket's properties fill each other in as route, stations and type are chosen,
 * and how a payment name becomes its index.
 */
using Xunit;

namespace bus_ticket.Tests
{
    public class TicketTests
    {
        [Fact]
        public void Choosing_route_stations_and_type_fills_the_ticket()
        {
            var desk = new Desk();
            desk.Run(f =>
            {
                ticket_sell t = Desk.Ticket(f);
                t.route = "1. София - Перник";
                // Choosing a route fills the shared station and type lists and sets the first
                // type, but leaves the stations for the user to choose.
                Assert.Equal(new object[] { "1. София", "2. Владая", "3. Перник" }, ticket_sell.st1.ToArray());
                Assert.Equal(new object[] { "1. Редовен", "2. Ученик", "3. Служебен" }, ticket_sell.tt.ToArray());
                Assert.Equal("1. Редовен", t.type);
                Assert.Equal("", t.station_from);
                t.station_from = "2. Владая";
                // Departure hours are given at the chosen station. The 07:00 and 23:30 trips reach
                // Владая 20 minutes later and Перник 45 minutes later, and the later trip passes
                // midnight.
                Assert.Equal(new object[] { "07:20", "23:50" }, ticket_sell.dt.ToArray());
                t.station_from = "3. Перник";
                Assert.Equal(new object[] { "07:45", "00:15" }, ticket_sell.dt.ToArray());
                t.station_from = "1. София";
                // The price stays 0 until both stations are set, and the student type gives a 50
                // percent discount.
                Assert.Equal(0m, t.price);
                t.station_to = "3. Перник";
                Assert.Equal(4.50m, t.price);
                Assert.Equal(0m, t.discount);
                t.type = "2. Ученик";
                Assert.Equal(50m, t.discount);

                t.route = "2. Перник - Радомир";
                Assert.Equal("1. Перник", t.station_from);
                Assert.Equal("2. Радомир", t.station_to);
                Assert.Equal(2.40m, t.price);
                Assert.Equal(0m, t.discount);
            }, Desk.Routes);
        }

        [Fact]
        public void Payment_name_maps_to_its_index()
        {
            // The shared pay list is cleared, yet Чек still maps to 2, and an unknown name falls
            // back to 0.
            ticket_sell.pay.Clear();
            var t = new ticket_sell();
            Assert.Equal(0, t.i_pay);
            t.payment = "Чек";
            Assert.Equal(2, t.i_pay);
            t.payment = "Злато";
            Assert.Equal(0, t.i_pay);
        }
    }
}
