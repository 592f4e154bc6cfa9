/*
 * Holds the data of the ticket being issued, edited through a PropertyGrid. The static lists feed
 * the converters' drop-downs and are refilled by the setters: choosing a route fills the stations
 * and ticket types, choosing the start station fills the departure times, and each change of
 * route, station or type looks the price up in that route's price table. Each selection is kept
 * both as display text and as an index parsed from its "N." prefix. Seat counters are read from
 * the registry per route and departure.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.Win32;

namespace bus_ticket
{   // класове, спомагателни за сдружаващият контрол PropertyGrid
    public class ticket_sell
    {   // клас, съдържащ данните за издаване на билет
        /// <summary>
        /// Route table indexed by i_route - 1; it has to be loaded before a route is chosen.
        /// </summary>
        public static route_info[] _routes;
        public static ArrayList rt = new ArrayList();
        public static ArrayList st1 = new ArrayList();
        public static ArrayList st2 = new ArrayList();
        public static ArrayList dt = new ArrayList();
        public static ArrayList tt = new ArrayList();
        public static ArrayList pay = new ArrayList();
        /// <summary>
        /// i_route, i_station_1, i_station_2, i_type and i_hour are 1-based, with 0 meaning no
        /// choice; i_pay is a 0-based index into pay.
        /// </summary>
        public int i_route, i_station_1, i_station_2, i_type, i_pay, i_hour;
        /// <summary>
        /// The digit prefixes make the grid's alphabetical category order come out as 1, 2, 3, 4.
        /// </summary>
        const string cat_3 = "3. Спирки";
        const string cat_4 = "4. Тръгване";
        const string cat_2 = "2. Данни за билета";
        const string cat_1 = "1. Общи";
        string route0, st1_0, st2_0, type0, pay0, hour0;

        private int decode(string value)
        {   // извлича индекса от избраната стойност
            int retVal = 0;
            string[] t;
            if (value != null)
            {
                // Reads the number before the first dot: "3. Centre" gives 3, while null, an empty
                // string or text without a leading number gives 0.
                t = value.Split('.');
                if (t.Length > 0 && !int.TryParse(t[0], out retVal))
                {
                    return 0;
                }
            }
            return retVal;
        }


        private void set_price()
        {
            decimal p = 0;
            // Looks for the entry that matches both stations, and takes price[i_type - 1] for the
            // ticket type; with no match, or with any index at 0, the price becomes 0.
            if (i_route > 0 && i_station_1 > 0 && i_station_2 > 0 && i_type > 0 && 
                _routes.Length >= i_route)
            {   // намираме цената на билета за тази спирка
                foreach (ticket_price tp in _routes[i_route - 1].price)
                {
                    if (tp.station_from == i_station_1 && tp.station_to == i_station_2 &&
                        tp.price.Length >= i_type)
                    {
                        p = tp.price[i_type - 1];
                        break;
                    }
                }   
            }
            if (price != p)
            {
                price = p;
            }
        }

        [DisplayName("Линия")]
        [TypeConverter(typeof(RouteConverter))]
        [Category(cat_1)]
        [Description("Автобусна линия с данни за спирки и билети.")]
        public string route
        {
            get
            {
                return route0;
            }
            set
            {
                route0 = value;
                // Only a different route index rebuilds the lists, so choosing the same route
                // again keeps the current stops and type.
                if (decode(value) != i_route)
                {
                    i_route = decode(value);
                    // The chain is assigned right to left through the setters, clearing type,
                    // departure time and stations, with their indices and the price, before the
                    // lists are rebuilt.
                    station_from = station_to = hour = type = "";
                    price = 0;
                    route_info _r = _routes[i_route - 1];
                    // попълваме листите
                    st1.Clear();
                    st2.Clear();
                    tt.Clear();
                    for (int i = 0; i < _r.station.Count; i++)
                    {
                        string s = ((station_info)_r.station[i]).name_long;
                        if (s.Length == 0) s = ((station_info)_r.station[i]).name_short;
                        // Station items are written as "_id. name", using the short name when the
                        // long one is empty; decode turns the _id back into an index that is used
                        // as a 1-based list position, so this holds only while each _id equals its
                        // position.
                        string it = String.Format("{0}. {1}", ((station_info)_r.station[i])._id, s);
                        st1.Add(it);
                        st2.Add(it);
                    }
                    for (int i = 0; i < _r.ti.Length; i++)
                    {
                        if (_r.ti[i].type.Trim().Length > 0)
                        {
                            // Ticket types keep their 1-based slot in ti, so empty slots leave
                            // gaps in the numbering and i_type - 1 still indexes ti.
                            string it = String.Format("{0}. {1}", i + 1, _r.ti[i].type);
                            tt.Add(it);
                        }
                    }
                    if (tt.Count > 0)
                    {
                        type = tt[0].ToString();
                    }
                    // With exactly two stops the only possible journey is preselected, from the
                    // first stop to the last.
                    if (st1.Count == 2)
                    {   // зареждаме първият и последен възможен билет
                        station_from = st1[0].ToString();
                        station_to = st2[1].ToString();
                    }
                    // i_hour is 0 here, because the station_from setter has cleared the hour.
                    restore_seat();
                }
            }
        }

        private void restore_seat()
        {
            // The route text and i_hour, joined by @, form the last part of the key; a missing,
            // non-numeric or negative value leaves num_seats or seat unchanged.
            string key = String.Format(Program.reg_last_seat, route0, i_hour);
            object ns = Program.ReadRegistry(Registry.CurrentUser, key, Program.reg_seats);
            int i;
            if (ns != null && int.TryParse(ns.ToString(), out i) && i >= 0)
            {
                num_seats = i;
            }
            ns = Program.ReadRegistry(Registry.CurrentUser, key, Program.reg_seat_no);
            if (ns != null && int.TryParse(ns.ToString(), out i) && i >= 0)
            {
                seat = i;
            }
        }

        [DisplayName("Файл")]
        [Category(cat_1)]
        [ReadOnly(true)]
        [Description("Име на текущо заредения файл, в който са описани автобусните линии.")]
        public string file
        {
            get;
            set;
        }

        [DisplayName("№ на билет")]
        [Category(cat_1)]
        [ReadOnly(true)]
        [Description("Номер, който ще бъде използван за следващия билет. Броячът се съхранява във фискалното устройство.")]
        public int ticket_no
        {
            get;
            set;
        }

        [DisplayName("От спирка")]
        [TypeConverter(typeof(StationFromConverter))]
        [Category(cat_3)]
        [Description("Начална спирка, от която билетът е валиден.")]
        public string station_from
        {   
            get
            {
                return st1_0;
            }
            set
            {
                st1_0 = value;
                i_station_1 = decode(value);
                dt.Clear();
                // Only a valid route and a station inside its list produce times; otherwise dt
                // stays empty.
                if (i_station_1 > 0 && i_route > 0 && i_route <= _routes.Length)
                {   // зареждаме възможните часове за тази спирка
                    route_info _r = _routes[i_route - 1];
                    if (i_station_1 <= _r.station.Count)
                    {
                        station_info st = (station_info)_r.station[i_station_1 - 1];
                        if (!st.time.IsEmpty && !_r.time[0].IsEmpty)
                        {
                            foreach (hm_time t in _r.time)
                            {
                                if (!t.IsEmpty)
                                {
                                    // Each departure of the route is shifted by this stop's
                                    // offset: 08:50 plus 25 minutes gives 09:15, and 23:40 plus 30
                                    // gives 00:10.
                                    dt.Add(t.AddMinutes(st.time.ToMinutes()));
                                }
                            }
                        }
                    }
                }
                set_price();
                // A new start station makes the chosen time invalid, so it is cleared, which also
                // sets i_hour to 0.
                hour = "";
            }
        }

        [DisplayName("До спирка")]
        [TypeConverter(typeof(StationToConverter))]
        [Category(cat_3)]
        [Description("Крайна спирка, до която билетът е валиден.")]
        public string station_to
        {
            get
            {
                return st2_0;
            }
            set
            {
                st2_0 = value;
                i_station_2 = decode(value);
                set_price();
            }
        }

        [DisplayName("Час")]
        [TypeConverter(typeof(TimeConverter))]
        [Category(cat_4)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Час на тръгване от начална спирка.")]
        public string hour
        {   
            get
            {
                return hour0;
            }
            set
            {
                hour0 = value;
                i_hour = 0;
                // i_hour becomes the 1-based position of the text in dt, or 0 for a typed time
                // that is not in the list.
                for (int i = 0; i < dt.Count; i++)
                {
                    if (dt[i].ToString() == hour0)
                    {
                        i_hour = i + 1;
                        break;
                    }
                }
                // Only a full HH:MM value reloads the seats; the empty string used for clearing
                // does not.
                if (hour0.Length >= 5)
                {   // зареждаме запомнени номера на места
                    restore_seat();
                }
            }
        }
        
        [DisplayName("Дата")]
        [Category(cat_4)]
        [Description("Дата на тръгване.")]
        public DateTime date
        {   get;
            set;
        }

        [DisplayName("Тип билет")]
        [TypeConverter(typeof(TypeConverter))]
        [Category(cat_2)]
        [Description("Определя цената и отстъпката на билета.")]
        public string type
        {   get
            {
                return type0;
            }
            set
            {
                type0 = value;
                i_type = decode(value);
                set_price();
                // ti[i_type - 1] matches the numbering that the route setter built into tt.
                if (i_route > 0 && i_type > 0)
                {
                    route_info _r = _routes[i_route - 1];
                    discount = _r.ti[i_type - 1].discount;
                }
                else
                {
                    discount = 0;
                }
            }
        }

        [DisplayName("Цена")]
        [Category(cat_2)]
        [ReadOnly(true)]
        [Description("Базова цена на билета без приспадната отстъпка.")]
        public decimal price
        {
            get;
            set;
        }

        [DisplayName("Отстъпка %")]
        [Category(cat_2)]
        [ReadOnly(true)]
        [Description("Отстъпка в проценти според типа на билета.")]
        public decimal discount
        { 
            get;
            set;
        }

        [DisplayName("Номер на място")]
        [Category(cat_2)]
        [Description("Място в автобуса. Поредният номер на място се помни отделно за всяка линия и час на тръгване.")]
        public int? seat
        {
            get;
            set;
        }

        [DisplayName("Вид плащане")]
        [TypeConverter(typeof(PayConverter))]
        [Category(cat_2)]
        [Description("Начин на плащане на билета.")]
        public string payment
        {
            get
            {
                return pay0;
            }
            set
            {
                pay0 = value;
                // Searches pay from the end down to index 1; a name with no match stops at 0, the
                // first payment type.
                i_pay = pay.Count - 1;
                while (i_pay > 0)
                {
                    if (pay[i_pay].ToString() == payment)
                    {
                        break;
                    }
                    i_pay--;
                }
            }
        }

        [DisplayName("Брой места в автобуса")]
        [Category(cat_1)]
        [Description("Максимален номер на билет, който може да бъде издаден.")]
        public int num_seats
        {
            get;
            set;
        }

        public void reset()
        {
            object br;
            date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            // Zeroed before route = "" so that decode("") equals i_route and the route setter does
            // not index _routes.
            i_route = i_pay = i_station_1 = i_station_2 = i_type = 0;
            route = "";
            station_from = station_to = "";
            type = "";
            seat = null;
            // num_seats is taken from the base registry key and keeps its previous value when the
            // entry is missing, non-numeric or negative.
            br = Program.ReadRegistry(Registry.CurrentUser, Program.reg_base, Program.reg_seats);
            int bri;
            if (br != null && int.TryParse(br.ToString(), out bri) && bri >= 0)
            {
                num_seats = bri;
            }
        }

        public ticket_sell()
        {   // конструктор
            reset();
            ticket_no = 1;
            // The payment names are appended to the static list shared by all instances, and then
            // the first one is selected.
            pay.Add("В брой"); pay.Add("Карта"); pay.Add("Чек"); pay.Add("Талон");
            payment = pay[0].ToString();
        }
    }
}
