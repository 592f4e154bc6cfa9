/*
 * Starts the application: it reads an optional route limit from the registry, takes user mode and
 * a file path from the command line, and runs FormMain. The static fields hold state shared with
 * the rest of the program, such as the current file, its modified flag and the route limit, which
 * Main sets before the form is created. It also declares registry and XML names and provides
 * helpers for registry access, INI section lists and grid column widths.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace bus_ticket
{
    static partial class Program
    {
        public static string fp_serial = "";
        public static string country = "BG";
        public static int param_len = 1;
        /// <summary>
        /// The INI file sits beside the executable with the same base name and an .ini extension.
        /// </summary>
        public static string IniPath = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".ini";
        public const string reg_base = @"SOFTWARE\Normevio\Bus";
        public const string reg_file = "RecentFiles";
        public const string reg_routes = "MaxRoutes";
        public const string reg_skip_update = "SkipAutoUpdate";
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

        /// <summary>
        /// This is the default route limit; Main replaces it only with a registry integer from 1 to
        /// 999.
        /// </summary>
        public static int max_routes = 100;
        public static string file_current = "";
        public static bool file_modified = false;
        public static bool user_mode = false;
        public static string AppVersion = "";
        public const string tmp_setup = "fubus_setup.exe";
        public const string url_update = "http://router.updates.example:8888/update/fubus_update.xml";

        /// <summary>
        /// This is the Unicode variant of the INI reader; the caller supplies the buffer and its
        /// size in characters.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode)]
        public static extern uint GetPrivateProfileString(
               string lpAppName,
               string lpKeyName,
               string lpDefault,
               StringBuilder lpReturnedString,
               uint nSize,
               string lpFileName);

        [DllImport("kernel32.dll")]
        public static extern int GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);

        /// <summary>
        /// It is declared with the default ANSI marshalling, so SectionNames reads the buffer as
        /// ANSI text.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern uint GetPrivateProfileSectionNames(IntPtr lpszReturnBuffer, uint nSize, string lpFileName);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            String file = "";
            object value = ReadRegistry(Registry.LocalMachine, reg_base, reg_routes);
            if (value != null)
            {
                // Only a DWORD value, which GetValue returns as int, is accepted; a string or an
                // out-of-range number leaves the default.
                if (value.GetType() == typeof(int))
                    if ((int)value > 0 && (int)value < 1000) max_routes = (int)value;
            }
            if (args.Length >= 1)
            {
                // The switch is matched case-insensitively; with "/user" the file is the second
                // argument, otherwise it is the first.
                if (args[0].ToLower() == "/user")
                {
                    user_mode = true;
                    if (args.Length >= 2)
                        file = args[1];
                }
                else
                    file = args[0];

                // Encoded spaces are restored, so "My%20Routes.xml" becomes "My Routes.xml".
                file = file.Replace("%20", " ");
            }

            // A missing or nonexistent file leaves file_current empty.
            if (file.Length > 0 && File.Exists(file))
                file_current = file;

            Application.Run(new FormMain());
        }

        /// <summary>
        /// Sets each column once to the width that fits all its cells, including the header; later
        /// changes to the data do not resize the columns.
        /// </summary>
        public static void AutoSizeColumns(DataGridView grid)
        {
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                int preferredWidth = grid.Columns[i].GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
                if (preferredWidth != grid.Columns[i].Width)
                {
                    grid.Columns[i].Width = preferredWidth;
                }
            }
        }

        /// <summary>
        /// Returns null when the key or the value is absent or when any exception occurs while
        /// reading, so callers only need a null check.
        /// </summary>
        public static object ReadRegistry(RegistryKey root_key, string path, string value)
        {
            try
            {
                using (RegistryKey new_key = root_key.OpenSubKey(path))
                {
                    if (new_key != null)
                        return new_key.GetValue(value);
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// CreateSubKey opens the key or creates it; unlike ReadRegistry, failures here propagate
        /// to the caller.
        /// </summary>
        public static void WriteRegistry(RegistryKey root_key, string path, string value_name, object value, RegistryValueKind kind)
        {
            using (RegistryKey new_key = root_key.CreateSubKey(path))
            {
                new_key.SetValue(value_name, value, kind);
            }
        }

        public static int NextCycle(int r)
        {
            // Counts from 0 to 99 and wraps: 98 gives 99, and 99 gives 0.
            return r == 99 ? 0 : r + 1;
        }

        public static string[] SectionNames(string ini)
        {
            uint MAX_BUFFER = 32767;    // Max buffer size                  
            IntPtr pReturnedString = Marshal.AllocCoTaskMem((int)MAX_BUFFER);
            uint bytesReturned = GetPrivateProfileSectionNames(pReturnedString, MAX_BUFFER, ini);
            // When zero characters are copied, the method returns null rather than an empty array,
            // and it frees the buffer on this path too.
            if (bytesReturned == 0)
            {
                Marshal.FreeCoTaskMem(pReturnedString);
                return null;
            }
            // The names come separated by null characters with an extra terminator, as in
            // "A\0B\0\0"; bytesReturned leaves out the final one, so dropping one more character
            // before the split yields {"A", "B"}.
            string local = Marshal.PtrToStringAnsi(pReturnedString, (int)bytesReturned);
            Marshal.FreeCoTaskMem(pReturnedString);
            //use of Substring below removes terminating null for split
            return local.Substring(0, local.Length - 1).Split('\0');
        }
    }
}
