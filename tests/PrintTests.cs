/*
 * Drives the print button on the main window with the sample routes file, then checks the device's
 * paper, its document-number file, the sales log and the program's messages. Each test's Desk
 * starts from cleared registry keys and a new device folder, so tickets are numbered from 1 unless
 * a test seeds the number file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace bus_ticket.Tests
{
    public class PrintTests
    {
        /// <summary>
        /// Route, stations and hour are given as the combo texts, number and name together, since
        /// that is the form the ticket's properties take.
        /// </summary>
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
                // Desk answers the confirmation box with OK, so the ticket prints and the seat
                // moves on by one, from 5 to 6.
                Print(f);
                Assert.Equal(new[] { "Издаване на 1 билет от София до Перник?" }, desk.Messages);
                Assert.Equal(6, t.seat);
            }, Desk.Routes);
            // The second run shares this desk's registry. Another hour, 23:30, has no stored seat,
            // while 07:00 brings back seat 6 and the 40 seats of the first run.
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

        [Fact]
        public void Two_tickets_print_two_receipts_and_log_lines()
        {
            var desk = new Desk();
            string log = Path.Combine(desk.Dir, "sales.log");
            Program.WriteRegistry(Registry.LocalMachine, Program.reg_base, Program.reg_log, log, RegistryValueKind.String);
            desk.Run(f =>
            {
                ticket_sell t = Desk.Ticket(f);
                Choose(t, "07:00");
                t.type = "2. Ученик";
                t.seat = 5;
                t.payment = "Карта";
                // Two tickets print seats 5 and 6 as two receipts. Afterwards the ticket number is
                // 1 + 2 = 3, the seat is 5 + 2 = 7, and the payment is back to cash, the first pay
                // name.
                Desk.Field<ToolStripComboBox>(f, "qtyToolStripComboBox").Text = "2";
                Print(f);
                Assert.Equal(3, t.ticket_no);
                Assert.Equal(7, t.seat);
                Assert.Equal("В брой", t.payment);
            }, Desk.Routes);
            Assert.Equal(new[] { "Издаване на 2 билета от София до Перник?" }, desk.Messages);

            string paper = desk.Paper;
            string date = DateTime.Today.ToString("dd.MM.yyyy");
            Assert.Equal(2, Regex.Matches(paper, "ФИСКАЛЕН БОН").Count);
            // The price of 4.50 with the 50 percent student discount gives 2.25. The words give
            // the full price and the discount. The card line is padded to the 32-character paper
            // width: 5 letters, 23 spaces and 4 digits.
            foreach (string line in new[] { "^N^:  ^0^0^0^0^0^0^0^0^0^1", "^N^:  ^0^0^0^0^0^0^0^0^0^2", "\n София - Перник\n",
                " Тръгване:" + date + " 07:00\n", " Място:5\n", " Място:6\n", " Линия: София - Перник\n",
                " Словом: Четири евро и петдес", " Отстъпка: Две евро и двадесет", "\nКарта                       2.25\n" })
                Assert.Contains(line, paper);
            // Both halves of the device's number pair must end at the next number, 3.
            Assert.Equal("0000000003;0000000003", File.ReadAllText(Path.Combine(desk.Dir, "fp", "doc_no.txt")));

            // The log holds one tab-separated line per ticket, and the first field is not checked.
            // For the second line only the seat 6 and the ticket number 2 at its end are checked.
            string[][] sales = File.ReadAllLines(log).Select(l => l.Split('\t')).ToArray();
            Assert.Equal(2, sales.Length);
            Assert.Equal(new[] { "FP000001", "1", "routes.xml", "1. София - Перник", "1. София", "3. Перник",
                DateTime.Today.ToString("yyyy-MM-dd") + " 07:00:00", "2. Ученик", "2.25", "50", "1-Карта", "5", "1" }, sales[0].Skip(1));
            Assert.Equal(new[] { "6", "2" }, sales[1].Skip(12));
        }

        [Fact]
        public void Print_stops_with_a_message_on_missing_or_wrong_input()
        {
            var desk = new Desk();
            desk.Run(f =>
            {
                ticket_sell t = Desk.Ticket(f);
                var qty = Desk.Field<ToolStripComboBox>(f, "qtyToolStripComboBox");
                // Each step presses Print and expects the newest message. The fields are filled
                // one at a time, so the checks are met in this order: route, quantity 1..20,
                // stations, price, hour, seat, seat count.
                Action<string> stops = message =>
                {
                    Print(f);
                    Assert.Equal(message, desk.Messages.Last());
                };
                stops("Изберете линия.");
                t.route = "1. София - Перник";
                qty.Text = "21";
                stops("Невалиден брой билети (1..20).");
                qty.Text = "1";
                stops("Изберете начална и крайна спирка.");
                t.station_from = "2. Владая";
                t.station_to = "3. Перник";
                // There is no price between Владая and Перник, so a complete pair of stations is
                // still refused.
                stops("Няма дефинирана цена между избраните спирки.");
                t.station_from = "1. София";
                stops("Не е въведен час на тръгване.");
                // With type 3 the missing hour no longer stops the print, and the seat check comes
                // next.
                t.type = "3. Служебен";
                stops("Не е въведен номер на място.");
                t.seat = 11;
                t.num_seats = 10;
                stops("Място № 11 надвишава общия брой места (10) в МПС. Въведете допустим номер или увеличете общия брой.");
            }, Desk.Routes);
            // No step got as far as a receipt, so nothing reached the device's paper file.
            Assert.False(File.Exists(Path.Combine(desk.Dir, "fp", "paper.txt")));
        }
    }
}
