/*
 * Shared settings for selling tickets: the path of the ini file and the registry value names.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace bus_ticket
{
    static partial class Program
    {
        /// <summary>
        /// The executable's folder and base name with .ini, e.g. C:\Bus\app.exe gives
        /// C:\Bus\app.ini.
        /// </summary>
        public static string ini = string.Concat(Path.GetDirectoryName(Application.ExecutablePath),
					   		"\\",
					   		Path.GetFileNameWithoutExtension(Application.ExecutablePath),
					   		".ini");
        /// <summary>
        /// Format string: {0} takes the route text and {1} the departure index, as filled in by
        /// ticket_sell.restore_seat.
        /// </summary>
        public const string reg_last_seat = @"SOFTWARE\Normevio\Bus\{0}@{1}";
        public const string reg_oper = "Operator";
        public const string reg_pwd = "Password";
        public const string reg_route = "LastRoute";
        public const string reg_seats = "NumSeats";
        public const string reg_seat_no = "NextSeat";
        public const string reg_log = "LogSales";
    }
}
