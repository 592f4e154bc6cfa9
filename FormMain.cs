/*
 * Runs a fiscal-printer ticket desk. A route file (XML) is parsed into a fixed array of routes
 * that the shared ticket_sell object and its property grid read from. The printer is reached
 * through FP over a serial port chosen from the toolbar, and a search can scan every port and
 * speed for it. Printing checks the selection, then issues one fiscal receipt per ticket, appends
 * a line to an optional log and stores ticket number, seat and route in the registry. On first
 * show the form loads the last file, syncs the ticket number and payment types from the printer,
 * then checks for an update in the background.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Diagnostics;
using Tremol;
using System.Xml;

using Microsoft.Win32;
using System.Globalization;

namespace bus_ticket
{
	public partial class FormMain : Form
	{
	    /// <summary>
	    /// Ticket being composed; it is the property grid's selected object, so every Refresh
	    /// redraws its fields, and its route, stations, hour, seat and number drive printing and
	    /// logging.
	    /// </summary>
	    ticket_sell ti = new ticket_sell();
	    /// <summary>
	    /// Slot i holds the route whose id is i + 1; load_all replaces every slot and then shares
	    /// this same array through ticket_sell._routes.
	    /// </summary>
	    private route_info[] routes = new route_info[Program.max_routes];

        /// <summary>
        /// An empty path turns logging off, because add_log writes only when the length is above
        /// zero.
        /// </summary>
        private string log_file = "";

        /// <summary>
        /// Toggled by the search button; find_fp checks it between attempts, so a second click
        /// during a search stops it.
        /// </summary>
        private bool searching;

        public FormMain()
        {
            InitializeComponent();
            
            // Starts with one ticket; printToolStripButton_Click later accepts only 1..20 from
            // this text.
            qtyToolStripComboBox.Text = "1";
            propertyGrid1.SelectedObject = ti;
            FormInit();

            // The log path comes from LocalMachine, while port, speed, recent files and counters
            // are read from and written to CurrentUser.
            object vl = Program.ReadRegistry(Registry.LocalMachine, Program.reg_base, Program.reg_log);

            if (vl != null)
            {
                log_file = vl.ToString();
            }
        }

        /// <summary>
        /// Fills the version label and Program.AppVersion, lists serial ports, and restores the
        /// saved port and speed from the registry.
        /// </summary>
        private object FormInit()
        {
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);
            verToolStripStatusLabel.Text = string.Format("Версия {0}.{1}.{2}",
                fvi.ProductMajorPart, fvi.ProductMinorPart, fvi.ProductBuildPart,
                fvi.LegalCopyright.Replace("Copyright ", ""));
            // Each version part is padded to two digits, so 1.4.7 becomes "010407"; the update
            // check compares against this string.
            Program.AppVersion = string.Format("{0:00}{1:00}{2:00}", fvi.ProductMajorPart, fvi.ProductMinorPart, fvi.ProductBuildPart);

            string[] ports = SerialPort.GetPortNames();
            if (ports.Length > 0)
            {
                portToolStripComboBox.Items.Clear();
                portToolStripComboBox.Items.AddRange(ports);
            }
            else
            {
                // With no ports on the machine, COM1 is still listed so the combo always has a
                // first item to select.
                portToolStripComboBox.Items.Add("COM1");
            }

            object v_port = Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, "Port");
            object v_speed = Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, "Speed");

            if (v_port == null)
            {
                v_port = "COM1";
            }

            // A saved port that is no longer present gives -1, and the first listed port is used
            // instead.
            int idx = portToolStripComboBox.Items.IndexOf(v_port.ToString());
            if (idx == -1)
            {
                idx = 0;
            }
            portToolStripComboBox.SelectedIndex = idx;

            if (v_speed == null)
            {
                v_speed = 115200;
            }
            // A saved speed missing from the list gives index -1, which leaves the speed combo
            // with no selection.
            speedToolStripComboBox.SelectedIndex = speedToolStripComboBox.Items.IndexOf(v_speed.ToString());

            right_alignToolStripStatusLabel.Text = "";
            status_msg("");

            return v_port;
        }

        public void Err(Exception ex)
        {
            MessageBox.Show(ex.Message, "Грешка", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Opens the printer through the full OpenPort call and not the extra-argument form that
        /// searching and startup use.
        /// </summary>
        private void init(FP fp)
        {
            init(fp, false);
        }

        /// <summary>
        /// Opens the printer on the selected port and speed, then saves both to the registry and
        /// reads the factory number into Program.fp_serial. OpenPort errors reach the caller, so
        /// the registry is only written after the port opened. Errors while saving or reading the
        /// serial are ignored.
        /// </summary>
        private void init(FP fp, bool fast)
        {
            toolStripStatusLabel1.ToolTipText = "";
            fp.Country = Program.country;

            // Searching and startup pass fast = true, which adds a third argument of 1 to
            // OpenPort.
            if (fast)
            {
                fp.OpenPort(portToolStripComboBox.Text, int.Parse(speedToolStripComboBox.Text), 1);
            }
            else
            {
                fp.OpenPort(portToolStripComboBox.Text, int.Parse(speedToolStripComboBox.Text));
            }

            try
            {
                Program.WriteRegistry(Registry.CurrentUser, Program.reg_base, "Port", portToolStripComboBox.Text, RegistryValueKind.String);
                Program.WriteRegistry(Registry.CurrentUser, Program.reg_base, "Speed", int.Parse(speedToolStripComboBox.Text), RegistryValueKind.DWord);
                Program.fp_serial = fp.GetFactoryNumber();
            }
            catch (Exception)
            {
            }

            Application.DoEvents();
        }

        /// <summary>
        /// Tries the current port and speed once; the FP is disposed at the end of the using block
        /// either way. On failure the message is left in the status label's Tag for find_fp to
        /// show.
        /// </summary>
        private bool find_check()
        {
            try
            {
                using (FP fp = new FP())
                {
                    init(fp, true);
                    return true;
                }
            }
            catch (Exception ex)
            {
                toolStripStatusLabel1.Tag = ex.Message;
            }

            return false;
        }

        private void status_msg(object text)
        {
            toolStripStatusLabel1.Text = text != null ? text.ToString() : "";
        }

        /// <summary>
        /// Tries the current settings first, then walks the port list and, for each port, the
        /// speeds from last to first, stopping at the first printer that answers. If nothing
        /// answers and an error or stop message is in the Tag, it is shown in a message box.
        /// </summary>
        private bool find_fp()
        {
            status_msg("Търсене...");
            Program.fp_serial = "";
            Application.DoEvents();

            if (find_check())
            {
                status_msg(portToolStripComboBox.Text + " - " + Program.fp_serial);
                return true;
            }

            // Starting at -1 gives one extra pass on the port already selected before the list is
            // walked from index 0.
            for (int i = -1; i < portToolStripComboBox.Items.Count && searching; i++)
            {
                if (i >= 0)
                {
                    portToolStripComboBox.SelectedIndex = i;
                }

                // Speeds are tried from the end of the list, so with the designer's items 115200
                // goes first and 9600 last.
                for (int j = speedToolStripComboBox.Items.Count - 1; j >= 0 && searching; j--)
                {
                    toolStripStatusLabel1.Tag = null;
                    speedToolStripComboBox.SelectedIndex = j;
                    // DoEvents keeps the form responsive and lets a second click of the search
                    // button clear searching while the loop runs.
                    Application.DoEvents();

                    if (find_check())
                    {
                        status_msg(portToolStripComboBox.Text + " - " + Program.fp_serial);
                        return true;
                    }

                    // Pause of 80 ms between attempts.
                    System.Threading.Thread.Sleep(80);
                }

                if (!searching)
                {
                    toolStripStatusLabel1.Tag = "Търсенето е прекратено.";
                }
            }

            // The Tag can be null after a cleared attempt, so it is normalised to an empty string
            // before ToString below.
            if (toolStripStatusLabel1.Tag == null)
            {
                toolStripStatusLabel1.Tag = "";
            }

            if (toolStripStatusLabel1.Tag.ToString().Trim().Length > 0)
            {
                MessageBox.Show(toolStripStatusLabel1.Tag.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return false;
        }

        /// <summary>
        /// Gives every slot a fresh route_info so routes that are absent from a new file don't keep
        /// data from the previous one.
        /// </summary>
        void reset_routes()
        {
            for (int i = 0; i < routes.Length; i++)
            {
                routes[i] = new route_info();
            }
        }
        
        /// <summary>
        /// Appends one tab-separated line per printed ticket to the log file; it does nothing when
        /// no log path is set.
        /// </summary>
        void add_log(int op, decimal total)
        {
            if (log_file.Length > 0)
            {
                using (StreamWriter w = new StreamWriter(log_file, true, Encoding.UTF8))
                {
                    DateTime d = ti.date;
                    int hh = 0;
                    int mm = 0;

                    // The hour text is split on ':' and added to ti.date; "14:35" adds 14 hours
                    // and 35 minutes, and parts that don't parse add zero.
                    string[] sa = ti.hour.Split(new char[] { ':' });
                    if (sa.Length > 0)
                    {
                        int.TryParse(sa[0], out hh);
                    }
                    if (sa.Length > 1)
                    {
                        int.TryParse(sa[1], out mm);
                    }
                    d = d.AddHours(hh).AddMinutes(mm);

                    // Fields are: write time, printer serial, operator, file name, route, from,
                    // to, departure, type, total, discount, "i_pay-payment", seat, ticket number.
                    // Amounts use the invariant culture, so the decimal separator is always '.'.
                    w.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\t{11}-{12}\t{13}\t{14}",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        Program.fp_serial, op,
                        Path.GetFileName(ti.file),
                        ti.route,
                        ti.station_from,
                        ti.station_to,
                        d.ToString("yyyy-MM-dd HH:mm:ss"),
                        ti.type,
                        total.ToString(CultureInfo.InvariantCulture),
                        ti.discount.ToString(CultureInfo.InvariantCulture),
                        ti.i_pay, ti.payment,
                        ti.seat,
                        ti.ticket_no);
                }
            }
        }

        /// <summary>
        /// Returns an empty string for a missing attribute, so the TryParse calls that use it fall
        /// back to 0 or false.
        /// </summary>
        private string _atr(XmlNode n, string attr)
        {
            if (n.Attributes[attr] != null)
            {
                return n.Attributes[attr].InnerText;
            }

            return "";
        }



        /// <summary>
        /// Parses the route file into route_info objects, rebuilds routes and the route list shown
        /// by ticket_sell, and records the file name. Routes whose id is missing or outside
        /// 1..Program.max_routes are skipped. When two routes share an id, the one later in the
        /// file overwrites the earlier.
        /// </summary>
        void load_all(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(file);

            XmlNodeList lst = doc.SelectNodes(
                string.Format("/{0}/{1}",
                    Program.xml_root, Program.xml_route));

            ArrayList list = new ArrayList();
            int max = 0;


            foreach (XmlNode item in lst)
            {
                route_info r = new route_info();


                int i;
                if (item.Attributes[Program.xml_id] != null && int.TryParse(_atr(item, Program.xml_id), out i) 
                    && i > 0 && i <= Program.max_routes)
                {
                    r._id = i;                    
                    r.name = _atr(item, Program.xml_name);

                    i = 0;

                    // Start times that parse as empty are skipped, and any beyond the capacity of
                    // r.time are dropped.
                    foreach (XmlNode itemt in item.SelectNodes(Program.xml_start))
                    {
                        hm_time ht = new hm_time(itemt.InnerText);
                        if (!ht.IsEmpty && i < r.time.Length)
                        {
                            r.time[i++] = ht;
                        }
                    }

                    // A missing station count leaves 0, and print is true only for the exact text
                    // "1".
                    int.TryParse(_atr(item, Program.xml_num_stations), out r.num_stations);
                    r.print = (_atr(item, Program.xml_print) == "1");


                // ticket_types
				    
                    foreach (XmlNode itemt in item.SelectNodes(Program.xml_ticket))
                    {
                        if (int.TryParse(_atr(itemt, Program.xml_id), out i) && i > 0 && i <= r.ti.Length)
                        {
                            r.ti[i - 1].type = _atr(itemt, Program.xml_name);

                            // The tax group is the first character of the attribute, defaulting to
                            // '1'; for "2" the group is '2'.
                            string sgrp = _atr(itemt, Program.xml_taxgrp);
                            if (sgrp.Length == 0)
                            {
                                sgrp = "1";
                            }
                            r.ti[i - 1].taxgrp = sgrp[0];
                            
                            // A missing or non-numeric flag gives 0, and a missing discount gives
                            // 0m.
                            byte.TryParse(_atr(itemt, Program.xml_flag), out r.ti[i - 1].flags);

                            decimal.TryParse(_atr(itemt, Program.xml_discount), NumberStyles.Any, CultureInfo.InvariantCulture,  out r.ti[i - 1].discount);
                        }
                    }

                // stations

                    foreach (XmlNode itemt in item.SelectNodes(Program.xml_station))
                    {
                        if (int.TryParse(_atr(itemt, Program.xml_id), out i) && i > 0 && i <= Program.max_stations)
                        {                            
                            station_info s = new station_info(_atr(itemt, Program.xml_name));

                            s.name_short = _atr(itemt, Program.xml_code);

                            s.time = new hm_time(_atr(itemt, Program.xml_offset));

                            s._id = i;

                            // Empty placeholders pad the list so that, when ids arrive in
                            // ascending order, station i lands at index i - 1; for ids 1, 2 and 5,
                            // indexes 2 and 3 get blank stations.
                            while (r.station.Count < i - 1)
                            {
                                r.station.Add(new station_info(""));
                            }

                            r.station.Add(s);
                        }
                    }

                // prices

                    foreach (XmlNode itemt in item.SelectNodes(Program.xml_price))
                    {
                        ticket_price p = new ticket_price();
                        
                        // Station numbers that don't parse become 0.
                        int.TryParse(_atr(itemt, Program.xml_station_1), out p.station_from);
                        int.TryParse(_atr(itemt, Program.xml_station_2), out p.station_to);

						foreach (XmlNode tick in itemt.SelectNodes(Program.xml_ticket_price))
						{
						    if (int.TryParse(_atr(tick, Program.xml_id), out i) && i > 0 && i <= r.ti.Length)
						    {
								// Prices are per ticket type, stored at type id minus one and
								// parsed with the invariant culture, so "3.50" reads as 3.50
								// everywhere.
								decimal.TryParse(tick.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out p.price[i - 1]);
						    }
						}


                        r.price.Add(p);
                    }

                    list.Add(r);
					if (max < r._id)
					{
	                    max = r._id;
					}
                }
            }

            // Clearing first means slots are blank unless this file defines that id.
            reset_routes();

            foreach (route_info ri in list)
            {
                routes[ri._id - 1] = ri;
            }

            ticket_sell.rt.Clear();

            // The list shows "id. name" for every route with a name or at least one station; this
            // is the format that the route text, FormMain_Shown and printing expect.
            for (int i = 0; i < routes.Length; i++)
            {
                string s = string.Format("{0}. {1}", routes[i]._id, routes[i].name);

                if (routes[i].name.Trim().Length > 0 || routes[i].station.Count > 0)
                {
                    ticket_sell.rt.Add(s);
                }
            }

            // The grid reads routes through this static, so it must be set before the Refresh
            // below.
            ticket_sell._routes = routes;

            ti.file = Path.GetFileName(file);

            propertyGrid1.Refresh();
        }

        /// <summary>
        /// Loads a file and, only if that worked, puts it first in the recent list and resets the
        /// ticket. Any failure is shown to the user.
        /// </summary>
        void _open(string file)
        {
            try
            {
                load_all(file);
                recent_add(file);
                ti.reset();
                propertyGrid1.Refresh();
            }
            catch (Exception e)
            {
                Err(e);
            }
        }


	    /// <summary>
	    /// Rebuilds the Open drop-down from the recent-file list in the registry; a read error
	    /// leaves the menu empty.
	    /// </summary>
	    private void _init_recent_list()
	    {
            openToolStripButton.DropDownItems.Clear();

	        try
	        {
	            object val = Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_file);
                if (val != null)
                {
                    string[] s = (string[])val;
                    int i = 1;
                    foreach (string item in s)
                    {
                        ToolStripMenuItem mi = new ToolStripMenuItem();
                        // Items are numbered from 1 with an accelerator, so the first reads "&1
                        // routes.bst" and Alt+1 opens it.
                        mi.Text = string.Format("&{0} {1}", i++, Path.GetFileName(item));
                        mi.ToolTipText = item;
                        mi.Tag = item;
                        mi.Click+=new EventHandler(mi_Click);
                        // Files that no longer exist are listed but disabled; FormMain_Shown
                        // relies on this to skip a missing first entry.
                        mi.Enabled = File.Exists(item);

                        openToolStripButton.DropDownItems.Add(mi);
                    }
                }

	        }
	        catch (Exception e)
	        {
	        }
	    }

        private void openToolStripButton_DropDownOpening(object sender, EventArgs e)
        {
            _init_recent_list();
        }

	    /// <summary>
	    /// Keeps the registry recent list ordered newest first without duplicates and at most
	    /// Program.max_recent long.
	    /// </summary>
	    private void recent_add(string file)
	    {
            try
            {
                ArrayList list = new ArrayList();

                object val = Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_file);
                if (val != null)
                {
                    list.AddRange((string[])val);
                }

                // An existing entry is removed before inserting at the front, so reopening a file
                // moves it to the top.
                int i = list.IndexOf(file);
                if (i != -1)
                {
                    list.RemoveAt(i);
                }
                list.Insert(0, file);

                // Drops entries past the limit from the end.
                while (list.Count > Program.max_recent)
                {
                    list.RemoveAt(Program.max_recent);
                }

                Program.WriteRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_file, (string[])list.ToArray(typeof(string)), RegistryValueKind.MultiString);

            }
	        catch (Exception _ex)
	        {
	        }
	    }


	    private void openToolStripButton_Click(object sender, EventArgs e)
		{
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
			    _open(openFileDialog1.FileName);
			}
		}

        private void mi_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = sender as ToolStripMenuItem;

            if (mi != null) 
            {
                if (mi.Tag != null)
                {
                    _open(mi.Tag.ToString());
                }
            }
        }

        private void propertyGrid1_Validating(object sender, CancelEventArgs e)
        {
        }

	    /// <summary>
	    /// Runs on a worker thread and only downloads; on any error Result stays null and the
	    /// completed handler does nothing.
	    /// </summary>
	    private void backgroundWorkerUpdate_DoWork(object sender, DoWorkEventArgs e)
	    {
	        try
	        {
	            using (WebClient cl = new WebClient())
	            {
                    cl.Encoding = Encoding.UTF8;
                    e.Result = cl.DownloadData(Program.url_update);
	            }
	        }
	        catch (Exception _ex)
	        {
	        }
	    }

	    /// <summary>
	    /// Runs back on the UI thread and reads the last_release node from the downloaded XML. It
	    /// offers an update only when that version is newer than Program.AppVersion and differs
	    /// from the version the user chose to skip.
	    /// </summary>
	    private void backgroundWorkerUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	    {
	        if (e.Result != null)
	        {
	            try
	            {
	                MemoryStream ms = new MemoryStream((byte[])e.Result);

	                XmlDocument doc = new XmlDocument();
	                doc.XmlResolver = null;
	                doc.Load(ms);

	                XmlNode nd = doc.SelectSingleNode("/tremol/fubus/last_release");

	                if (nd != null)
	                {
                        string s = "";
                        string v = _atr(nd, "version");

                        // Each part is padded to two digits to match AppVersion, so "1.4.10" gives
                        // "010410", which compares greater than "010407".
                        foreach (string p in v.Split(new char[] {'.'}))
                        {
                            s += p.PadLeft(2, '0');
                        }

                        if (s.CompareTo(Program.AppVersion) > 0)
                        {
                            object skip = Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_skip_update);
                            // A version saved under the skip key is not offered again, while any
                            // other newer version is.
                            if (skip == null || skip.ToString() != v)
                            {
                                using (FormUpdate frm = new FormUpdate())
                                {
                                    frm.Text = this.Text;
                                    frm.textBoxMessage.Text = string.Format("Налична е версия {0} на програмата, която е по-нова от текущата. Потвърдете обновяването.\r\n\r\n{1}", v, _atr(nd, "note"));
                                    frm.setup_file = nd.InnerText;
                                    frm.ver = v;
                                    // Confirming the update dialog closes the main form.
                                    if (frm.ShowDialog() == DialogResult.OK)
                                    {
                                        this.Close();
                                    }
                                }
                            }

                        }

	                }
	            }
	            catch (Exception _ex)
	            {
	            }
	        }
	    }

	    private void verToolStripStatusLabel_Click(object sender, EventArgs e)
	    {
	        try
	        {
	            Process.Start(new ProcessStartInfo("http://www.vendor.example") { WindowStyle = ProcessWindowStyle.Maximized });
	        }
	        catch (Exception _ex)
	        {
	            Err(_ex);
	        }
	    }

	    /// <summary>
	    /// Checks the selection, then prints count fiscal receipts on the printer, one per ticket.
	    /// After each ticket it logs, saves counters and moves to the next number and seat. Any
	    /// failure, including the first check that fails, stops the run and is shown to the user.
	    /// </summary>
	    private void printToolStripButton_Click(object sender, EventArgs e)
		{
            try
            {
                if (ti.i_route == 0)
                {
                    throw new Exception("Изберете линия.");
                }


                // Route and type indexes are 1-based, and 0 means nothing selected, hence the
                // minus one.
                ticket_info ti_exact = routes[ti.i_route - 1].ti[ti.i_type - 1];

                // Bit 8 of the type flags makes the type name print on the ticket; bit 4 lets the
                // departure hour be left empty.
                bool bShowTicketType = (ti_exact.flags & 8) != 0;
                bool bIgnoreDeparture = (ti_exact.flags & 4) != 0;

                // The quantity must parse and lie between 1 and 20; on failure the box is focused
                // and its text selected before the error.
                int count = 1;
                if (!int.TryParse(qtyToolStripComboBox.Text, out count) ||
                    count < 1 || count > 20)
                {
                    qtyToolStripComboBox.Focus();
                    qtyToolStripComboBox.SelectAll();

                    throw new Exception("Невалиден брой билети (1..20).");
                }

                if (ti.i_station_1 == 0 || ti.i_station_2 == 0)
                {
                    throw new Exception("Изберете начална и крайна спирка.");
                }

                // Station texts are "n. name"; skipping the dot and the space after it turns "5.
                // Sofia" into "Sofia".
                string st1 = ti.station_from.Substring(ti.station_from.IndexOf('.') + 2);
                string st2 = ti.station_to.Substring(ti.station_to.IndexOf('.') + 2);

                // ticket price
                if (ti.price == 0)
                {
                    throw new Exception("Няма дефинирана цена между избраните спирки.");
                }

                if (ti.hour.Trim().Length == 0 && !bIgnoreDeparture)
                {
                    throw new Exception("Не е въведен час на тръгване.");
                }

                if (ti.seat == null || ti.seat < 1)
                {
                    throw new Exception("Не е въведен номер на място.");
                }

                using (FP pr = new FP())
                {
                    init(pr);

                    // A ticket number of 1 is treated as unset and is read from the printer.
                    if (ti.ticket_no == 1)
                    {
                        ti.ticket_no = doc_no(pr);
                    }

                    if (MessageBox.Show(string.Format("Издаване на {0} {1} от {2} до {3}?",
                        count, count == 1 ? "билет" : "билета", st1, st2),
                        "Потвърждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                        == DialogResult.OK)
                    {
                        int op = 1;
                        // Operator and password default to 1 and "0" when the registry holds none.
                        string op_pass = "0";
                        printToolStripButton.Enabled = false;

                        object val_op = Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_oper);
                        if (val_op != null)
                        {
                            int.TryParse(val_op.ToString(), out op);
                        }
                        val_op = Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_pwd);
                        if (val_op != null)
                        {
                            op_pass = val_op.ToString();
                        }

                        Application.DoEvents();

                        pr.TerminateReceipt(false);

                        // Line width is read from the printer once and cached in the field, using
                        // the first value of GetDatabaseRange or 32 when none is returned.
                        if (line_width == 0)
                        {
                            int[] pl = pr.GetDatabaseRange();
                            if (pl == null)
                            {
                                line_width = 32;
                            }
                            else
                            {
                                line_width = pl[0];
                            }                            
                        }
                        pr.TextLineWidth = line_width;

                        for (int i = 0; i < count; i++)
                        {
                            // Checked on every pass because seat grows after each ticket; with 40
                            // seats, seat 39 and three tickets, two print and the third throws.
                            if (ti.num_seats > 0 && ti.seat > ti.num_seats)
                            {
                                throw new Exception(string.Format("Място № {0} надвишава общия брой места ({1}) в МПС. Въведете допустим номер или увеличете общия брой.", ti.seat, ti.num_seats));
                            }

                            pr.OpenFiscalReceipt(op, op_pass, false, false, true);


                            pr.PrintText("^Б^И^Л^Е^Т", FPTextAlign.Center);
                            pr.PrintText("^З^А  ^П^Ъ^Т^У^В^А^Н^Е", FPTextAlign.Center);
                            string _ticket_no = string.Format("{0:0000000000}", ti.ticket_no);

                            // Inserts a caret before every digit of the ten-digit number, so 42
                            // becomes "^0^0^0^0^0^0^0^0^4^2".
                            for (int j = _ticket_no.Length; j > 0; j--)
                            {
                                _ticket_no = _ticket_no.Insert(j - 1, "^");
                            }
                            pr.PrintText("^N^:  " + _ticket_no, FPTextAlign.Center);

							string line = string.Format(" {0} - {1}", st1, st2);
							pr.PrintText(line);

							string _s_hour = ti.hour;

							// An empty hour, allowed only by bit 4 of the flags, prints the
							// current time instead.
							if (_s_hour.Trim().Length == 0)
							{
							    _s_hour = DateTime.Now.ToString("HH:mm");
							}
							
							string extra = string.Format(" Място:{0}", ti.seat);

							line = string.Format(" Тръгване:{0} {1}", ti.date.ToString("dd.MM.yyyy"), _s_hour);
                            // Lines wider than 32 characters hold departure and seat together;
                            // narrower ones print them on two lines.
                            if (line_width > 32)
                            {
                                pr.PrintText(line + extra);
                            }
                            else
                            {
                                pr.PrintText(line);
                                pr.PrintText(extra);
                            }
                            
							string _route = ti.route;

							// Drops the "n. " or "nn. " prefix of the route text, so "3. Express"
							// and "12. Express" both print "Express".
							if (_route.Length > 3)
							{
							    if (_route[1] == '.')
							    {
							        _route = _route.Substring(3);
							    }
							    else if (_route[2] == '.')
							    {
							        _route = _route.Substring(4);
							    }
							}

							pr.PrintText(string.Format(" Линия: {0}", _route));

							if (bShowTicketType)
							{
							    pr.PrintText(ti_exact.type);
							}

                            // The discount is passed negated, so a positive discount lowers the
                            // price and a negative one raises it.
                            pr.SellItem("Превозна цена", ti_exact.taxgrp, ti.price, 1.0000m, -ti_exact.discount, true);

                            print_multiline(pr, "Словом: ", ti.price);

                            // The subtotal is the amount after discount, and its difference from
                            // the list price is printed in words as a reduction or a surcharge.
                            decimal total = pr.Subtotal(0, true, false, false);
                            
                            if (ti_exact.discount > 0)
                            {
                                print_multiline(pr, "Отстъпка: ", ti.price - total);
                            }

                            if (ti_exact.discount < 0)
                            {
                                print_multiline(pr, "Надбавка: ", total - ti.price);
                            }
                            
							pr.SendCommand(true, "5{0};0;\";1", ti.i_pay); // total

                            pr.CloseFiscalReceipt();

                            // Logged after the receipt is closed, so only issued tickets reach the
                            // log.
                            add_log(op, total);

                            Program.WriteRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_route, ti.route, RegistryValueKind.String);
                            Program.WriteRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_seats, ti.num_seats, RegistryValueKind.DWord);

                            // Number and seat advance even after the last ticket, so the grid
                            // shows the next values to sell.
                            ti.ticket_no++;
                            ti.seat++;
                            pr.SendCommand(true, "P{0:0000000000};{0:0000000000}", ti.ticket_no);

                            propertyGrid1.Refresh();

                            // The last seat and seat count are kept per route and departure hour,
                            // using Program.reg_last_seat as the key format.
                            string saveKey = string.Format(Program.reg_last_seat, ti.route, ti.i_hour);

                            Program.WriteRegistry(Registry.CurrentUser, saveKey, Program.reg_seat_no, ti.seat, RegistryValueKind.DWord);
                            Program.WriteRegistry(Registry.CurrentUser, saveKey, Program.reg_seats, ti.num_seats, RegistryValueKind.DWord);
                        }

                        // After the run, payment goes back to the first entry of ticket_sell.pay.
                        ti.payment = ticket_sell.pay[0].ToString();
                        propertyGrid1.Refresh();
                    }
                }
            }
            catch (Exception _ex)
            {
                Err(_ex);
            }
            finally
            {
                // Runs on every exit, so the button is usable again after errors, cancellation or
                // success.
                printToolStripButton.Enabled = true;
            }
		}

	    /// <summary>
	    /// Zero means not read yet; set on the first print and used for every later ticket and for
	    /// word wrapping.
	    /// </summary>
	    int line_width = 0;


	    /// <summary>
	    /// Prints an amount in words after a prefix, wrapping to the line width minus four, and
	    /// puts a leading space on each printed line.
	    /// </summary>
	    private void print_multiline(FP fp, string prefix, decimal number)
	    {
            // The amount is passed in hundredths as an unsigned number, so 12.50 becomes 1250.
            string words = NumberInWords.BG((ulong)(number * 100));
	        words = prefix + words[0].ToString().ToUpper() + words.Substring(1);
	        int max_len = line_width - 4;

            while(words.Length > max_len + 1)
            {
                int L = max_len;
                // The cut is at max_len characters, moved one further when that lands just before
                // a space; with width 32 pieces are 28 or 29 characters, and the leading spaces of
                // the remainder are trimmed.
                if(words[L] != ' ' && words[L+1] == ' ') L++;
				fp.PrintText(" " + words.Substring(0, L)); 
                words = words.Substring(L).TrimStart(new char[] { ' ' });
            }

            fp.PrintText(" " + words);
	    }

	    /// <summary>
	    /// Reads a ticket number from the printer; it stays 1 unless the reply has at least two
	    /// fields and the first two are equal.
	    /// </summary>
	    int doc_no(FP fp)
	    {
	        int id = 1;

            string[] arr = fp.SendCommandGetArray("p");

            if (arr.Length > 1 && arr[0] == arr[1])
            {
                int.TryParse(arr[0], out id);
                status_msg(portToolStripComboBox.Text);
            }

	        return id;
	    }

        /// <summary>
        /// On first show it opens the given file or the newest recent file that exists, and
        /// restores the saved route when it still names a loaded route. It then reads the ticket
        /// number and payment types from the printer and starts the update download. File and
        /// printer errors are handled separately, so either can fail alone.
        /// </summary>
        private void FormMain_Shown(object sender, EventArgs e)
        {
            try
            {
                if (Program.file_current.Length == 0)
                {
                    _init_recent_list();

                    // Only an enabled first entry is used, so a missing file is not opened
                    // automatically.
                    if (openToolStripButton.DropDownItems.Count > 0 &&
                        openToolStripButton.DropDownItems[0].Tag != null &&
                        openToolStripButton.DropDownItems[0].Enabled)
                    {
                        Program.file_current = openToolStripButton.DropDownItems[0].Tag.ToString();
                    }
                }

                if (Program.file_current.Length > 0)
                {
                    load_all(Program.file_current);

                    object v_def = Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_route);
                    if (v_def != null)
                    {
                        // The saved route is restored only if it matches the "id. name" text of a
                        // loaded route.
                        foreach (route_info r in routes)
                        {
                            if (v_def.ToString() == string.Format("{0}. {1}", r._id, r.name))
                            {
                                ti.route = v_def.ToString();

                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Path.GetFileName(Program.file_current), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            try
            {
                using (FP fp = new FP())
                {
                    int id = 1;

                    init(fp, true);
                        
                    id = doc_no(fp);

                    if (id != ti.ticket_no)
                    {
                        ti.ticket_no = id;
                        propertyGrid1.Refresh();
                    }

                    FP.PayTypes pt = fp.GetPayTypes();

                    // Entry 0 of the payment list is kept and the rest are replaced by the
                    // printer's names from index 1 on.
                    while (ticket_sell.pay.Count > 1)
                    {
                        ticket_sell.pay.RemoveAt(1);
                    }
                    for (int i = 1; i < pt.Names.Length; i++)
                    {
                        ticket_sell.pay.Add(pt.Names[i]);
                    }
                }
            }
            catch (Exception _ex)
            {
                // Only printer errors are reported, as an error code in the status bar; other
                // failures are left silent.
                if (_ex.GetType() == typeof(FPException))
                {
                    this.status_msg((FPLibError)(_ex as FPException).ErrorCode);
                }
            }

            // Started even when the file or the printer failed.
            backgroundWorkerUpdate.RunWorkerAsync();
        }

        /// <summary>
        /// A first click starts a search and clears the flag when it ends; a click during the
        /// search, handled through DoEvents, sets the flag false, which stops the running loop.
        /// </summary>
        private void findToolStripSplitButton_ButtonClick(object sender, EventArgs e)
        {
            searching = !searching;

            if (searching)
            {
                find_fp();
                searching = false;
            }
        }
	}
}
