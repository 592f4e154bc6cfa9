/*
 * Checks parts of the program that need no device: the hour-and-minute type, sums in words,
 * loading a route file with ids out of range, and the grid that turns typed cells into decimals.
 * Only the route file test starts the program. The grid test sets the Bulgarian culture on its own
 * thread and restores it afterwards.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace bus_ticket.Tests
{
    public class RuleTests
    {
        [Fact]
        public void Time_reads_hours_and_minutes_and_adds_minutes()
        {
            // 6:20 is 6 × 60 + 20 = 380 minutes, and a bare hour reads as whole hours. Text that
            // does not parse, or an empty string, gives an empty time worth 0 minutes.
            Assert.Equal("06:20", new hm_time("6:20").ToString());
            Assert.Equal(380, new hm_time("6:20").ToMinutes());
            Assert.Equal("15:00", new hm_time("15").ToString());
            Assert.True(new hm_time("6:x").IsEmpty);
            Assert.True(new hm_time("").IsEmpty);
            Assert.Equal(0, new hm_time("").ToMinutes());
            // AddMinutes returns text and wraps at midnight: 23:30 is 1410 minutes, plus 40 gives
            // 1450, and less 1440 gives 00:10.
            Assert.Equal("07:05", new hm_time("6:50").AddMinutes(15));
            Assert.Equal("00:10", new hm_time("23:30").AddMinutes(40));
        }

        [Fact]
        public void Sum_in_words()
        {
            // BG takes the sum in euro cents. 450 is four euro and fifty cents, and 120001500 is 1
            // 200 015 euro. The cents part is left out when it is zero, and the euro part is left
            // out when only cents are given, except for 0.
            Assert.Equal("нула евро", NumberInWords.BG(0));
            Assert.Equal("петдесет е.ц.", NumberInWords.BG(50));
            Assert.Equal("четири евро и петдесет е.ц.", NumberInWords.BG(450));
            Assert.Equal("едно евро и един е.ц.", NumberInWords.BG(101));
            Assert.Equal("две евро и петдесет и два е.ц.", NumberInWords.BG(252));
            Assert.Equal("две хиляди и триста евро", NumberInWords.BG(230000));
            Assert.Equal("един милион двеста хиляди и петнадесет евро", NumberInWords.BG(120001500));
            Assert.Equal("два милиона и две евро", NumberInWords.BG(200000200));
        }

        [Fact]
        public void Route_file_leaves_out_ids_out_of_range_and_fills_missing_stations()
        {
            var desk = new Desk();
            string file = Path.Combine(desk.Dir, "bad.xml");
            // Routes 0 and 101, type 9 and station 51 are out of range and must be dropped. Route
            // 3 is kept, and its types and stations are placed by id.
            File.WriteAllText(file, @"<fp_ticket>
  <route id=""0"" name=""нулева"" />
  <route id=""101"" name=""извън"" />
  <route id=""3"" name=""Трета"">
    <ticket_type id=""9"" name=""девета"" />
    <ticket_type id=""2"" name=""Втори"" discount=""12.5"" />
    <station id=""51"" name=""далечна"" />
    <station id=""3"" name=""Трета спирка"" />
    <price station_from=""1"" station_to=""3""><ticket id=""2"">1.25</ticket><ticket id=""9"">7</ticket></price>
  </route>
</fp_ticket>");
            desk.Run(f =>
            {
                // The Bulgarian culture uses a comma as its decimal separator, yet the file's 1.25
                // and 12.5 must still read as decimals.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("bg-BG");
                Desk.Call(f, "load_all", file);
                Assert.Equal(new object[] { "3. Трета" }, ticket_sell.rt.ToArray());
                // Route 3 sits at index 2 because the lists are indexed by id minus 1. The missing
                // type 1 and stations 1 and 2 are filled with empty names, which makes the station
                // list 3 long.
                route_info r = ticket_sell._routes[2];
                Assert.Equal("", r.ti[0].type);
                Assert.Equal("Втори", r.ti[1].type);
                Assert.Equal(12.5m, r.ti[1].discount);
                Assert.Equal(3, r.station.Count);
                Assert.Equal("", ((station_info)r.station[0]).name_long);
                Assert.Equal("Трета спирка", ((station_info)r.station[2]).name_long);
                // The price row for stations 1 to 3 has 8 places, one per ticket type id. Type 2's
                // 1.25 lands at index 1, and type 9's price is left out.
                Assert.Equal(new[] { 0m, 1.25m, 0m, 0m, 0m, 0m, 0m, 0m }, ((ticket_price)r.price[0]).price);
            });
        }

        [Fact]
        public void Numbered_grid_keeps_numbers_as_decimals()
        {
            // The culture stays with the thread after the test, so it is saved here and put back
            // in the finally block.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("bg-BG");
            try
            {
                var grid = new NumberedGrid();
                grid.Columns.Add("sum", "Сума");
                grid.Columns.Add("count", "Брой");
                grid.Columns.Add("note", "Бележка");
                grid.Columns[0].DefaultCellStyle.Format = "N2";
                grid.Columns[1].DefaultCellStyle.Format = "N0";
                grid.AllowUserToAddRows = false;
                foreach (object[] row in new[] {
                    new object[] { "1.5", "0", "0" },
                    new object[] { "2,25", "x", "x" },
                    new object[] { "0", "", "" } })
                    grid.Rows.Add(row);
                // OnCellEndEdit is raised for each cell with the Bulgarian culture in force. In
                // the formatted columns both 1.5 and 2,25 read as decimals, and text that does not
                // parse becomes null.
                for (int r = 0; r < grid.Rows.Count; r++)
                    for (int c = 0; c < 3; c++)
                        Desk.Call(grid, "OnCellEndEdit", new DataGridViewCellEventArgs(c, r));
                // Row 0 keeps the 0 in the N0 column. Row 2 expects null both for the N2 column's
                // 0 and for the empty cell, and the unformatted third column keeps its text.
                Assert.Equal(new object[] { 1.5m, 0m, "0" }, Cells(grid.Rows[0]));
                Assert.Equal(new object[] { 2.25m, null, "x" }, Cells(grid.Rows[1]));
                Assert.Equal(new object[] { null, null, "" }, Cells(grid.Rows[2]));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Collects the row's values in column order so that a whole row compares to one array.
        /// </summary>
        static object[] Cells(DataGridViewRow row)
        {
            var values = new ArrayList();
            foreach (DataGridViewCell cell in row.Cells)
                values.Add(cell.Value);
            return values.ToArray();
        }
    }
}
