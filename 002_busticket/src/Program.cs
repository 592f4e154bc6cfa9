using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace bus_ticket
{
    static class Program
    {
        public static string fp_serial="", country = "BG";
        public static int param_len = 1;
        public static string ini = string.Concat(Path.GetDirectoryName(Application.ExecutablePath),
					   		"\\",
					   		Path.GetFileNameWithoutExtension(Application.ExecutablePath),
					   		".ini");
        public const string reg_base = @"SOFTWARE\Normevio\Bus";
        public const string reg_last_seat = @"SOFTWARE\Normevio\Bus\{0}@{1}";
        public const string reg_file = "RecentFiles";
        public const string reg_routes = "MaxRoutes";
        public const string reg_skip_update = "SkipAutoUpdate";
        public const string reg_oper = "Operator";
        public const string reg_pwd = "Password";
        public const string reg_route = "LastRoute";
        public const string reg_seats = "NumSeats";
        public const string reg_seat_no = "NextSeat";
        public const string reg_log = "LogSales";

        public const int max_stations = 50;
        public const int max_time = 50;
        public const int max_recent = 6;

        public const string xml_root = "fp_ticket";
        public const string xml_ticket = "ticket_type";
        public const string xml_route = "route";
        public const string xml_station = "station";
        public const string xml_price = "price";
        public const string xml_print = "print";
        public const string xml_id = "id";
        public const string xml_name = "name";
        public const string xml_hour = "hour";
        public const string xml_start = "start_time";
        public const string xml_start_date = "start_date";
        public const string xml_code = "code";
        public const string xml_flag = "flags";
        public const string xml_discount = "discount";
        public const string xml_offset = "offset";
        public const string xml_taxgrp = "taxgrp";
        public const string xml_station_1 = "station_from";
        public const string xml_station_2 = "station_to";
        public const string xml_ticket_price = "ticket";
        public const string xml_num_stations = "num_stations";
        public const string xml_map = "current_route";
        public const string xml_seat = "seat";

        public const string tmp_setup = @"fubus_setup.exe";
        public const string url_update = @"http://router.normevio.example:8888/update/fubus_update.xml";

        public static int max_routes = 100;
        public static string file_current = "";
        public static bool file_modified = false;
        public static bool user_mode = false;
        public static string _ver = "";

        static public object ReadRegistry(RegistryKey root_key, string path, string value)
        {   // Четене от регистъра - с контрол за грешка
            try
            {
                using (RegistryKey r = root_key.OpenSubKey(path))
                {
                    if (r != null)
                    {
                        return r.GetValue(value);
                    }
                }
            }
            catch {}
            return null;
        }

        static public void WriteRegistry(RegistryKey root_key, string path, string value_name, object value, RegistryValueKind kind)
        {   // Запис в регистъра
            using (RegistryKey r = root_key.CreateSubKey(path))
            {
                r.SetValue(value_name, value, kind);
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length > 0 && File.Exists(args[0]))
            {   // файлът с данни е закачен на приложението
                file_current = args[0];
            }
            Application.Run(new FormMain());
        }

    }
}
