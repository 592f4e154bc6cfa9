using System;

namespace bus_ticket
{
    public class route_info
    {   // Клас, съхраняващ информация за налична автобусна линия
        public string name;
        public ticket_info[] ti;
        public hm_time[] time;
        public int num_stations;
        public System.Collections.ArrayList station, price;
        public int _id;
        public bool print;

        public route_info()
        {
            name = "";
            // Eight ticket types, the same count as ticket_price.price, and every slot is filled
            // so no entry is null.
            ti = new ticket_info[8];
            for (int i = 0; i < ti.Length; i++){
                ti[i] = new ticket_info();
            }
            // Program.max_time slots, each starting empty (-1:-1) until it is set.
            time = new hm_time[Program.max_time];
            for (int i = 0; i < time.Length; i++)
            {
                time[i] = new hm_time();
            }
            station = new System.Collections.ArrayList();
            price = new System.Collections.ArrayList();
        }
    }

    public class ticket_info
    {   // структура, съхраняваща информация за тип билет
        public string type;     // наименование на вид билет
        public byte flags;      // битова комбинация
        public decimal discount; // ако има декларирана намаляване на цената
        public char taxgrp;     // група ДДС

        public ticket_info()
        {
            type = string.Empty;
            taxgrp = '1';
        }
    }

    public class hm_time
    {   // Вспомагателен клас, съхраняващ часове и минути (0..23 : 0..59)
        public int hour, min;

        public hm_time()
        {
            // A value of -1 in either field marks the time as empty.
            hour = min = -1;
        }

        public hm_time(object init)
        {
            set(init);
        }


        public override string ToString()
        {
            if (IsEmpty)
            {
                return "";
            }
            return string.Format("{0:00}:{1:00}", hour, min);
        }

        // връща новият час, формиран от сумата от текущия час и аргумента
        public string AddMinutes(int add_min)
        {
            // Carries minutes into hours and wraps past midnight. For example, 23:50 plus 20 gives
            // 70 minutes and hour 24, which becomes "00:10".
            int mi = min + add_min;
            int hr = hour;
            if (mi >= 60)
            {
                hr += mi / 60;
                mi %= 60;
            }
            if (hr > 23)
            {
                hr %= 24;
            }
            return string.Format("{0:00}:{1:00}", hr, mi);
        }

        // връща часа в минути
        public int ToMinutes()
        {
            // An empty time counts as 0, the same as 00:00.
            if (IsEmpty)
            {
                return 0;
            }
            // For example, 07:30 gives 450.
            return (hour * 60 + min);
        }

        public bool IsEmpty
        {   // Логически признак за това, че обекта е празен и не може да се използва
            get
            {
                return (hour == -1 || min == -1);
            }
        }

        public void set(object val)
        {   // прочитаме аргумент, като низ с формат час:минути, за определяне време
            // Reset first so that any failed parse leaves the object empty.
            hour = min = -1;
            if (val != null && val.ToString().Length > 0)
            {
                // Accepts ':', '.', ';' or ',' as the separator. "7" gives 07:00 and "7.30" gives
                // 07:30.
                string[] u = val.ToString().Split(':', '.', ';', ',');
                if (u.Length > 0)
                {
                    if (int.TryParse(u[0], out hour))
                    {   // допълваме до часове
                        min = 0;
                    }
                    else
                    {
                        // TryParse has set hour to 0 here, but min is still -1, so IsEmpty stays
                        // true.
                        return;
                    }
                }
                if (u.Length > 1 && !int.TryParse(u[1], out min))
                {
                    hour = min = -1;
                }
            }
        }
    }

    class station_info
    {   // структура, съхраняващо информация за спирка на автобуса
        public int _id;
        public string name_long, name_short;
        public hm_time time;

        public station_info(string name)
        {
            name_long = name;
            name_short = "";
            time = new hm_time();
        }
    }

    class ticket_price
    {   // структура, съхраняващо спирки и цени за съответните видове билети
        public int station_from, station_to;
        public decimal[] price;

        public ticket_price()
        {
            price = new decimal[8];
        }
    }
}
