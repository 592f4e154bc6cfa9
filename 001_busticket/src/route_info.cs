using System;
using System.Collections;

namespace bus_ticket
{
	public class route_info
	{
		public int num_stations;
		public string name = "";
		public int _id;
		public bool print;

		public ticket_info[] ti = new ticket_info[8];
		public hm_time[] time = new hm_time[50];

		public ArrayList station = new ArrayList();
		public ArrayList price = new ArrayList();

		public route_info()
		{
			// Fill every slot so callers never meet a null entry.
			for (int i=0; i< ti.Length; i++) ti[i] = new ticket_info();
			for (int i=0; i< time.Length; i++) time[i] = new hm_time();
		}
	}

	public class ticket_info
	{
		public string type = String.Empty;
		public char taxgrp = '1';
		public byte flags;
		public decimal discount;

	}

	public class hm_time
	{
		public int hour = -1;
		public int min = -1;

		public hm_time()
		{}

		public hm_time(object init)
		{
			set(init);
		}

		// Format hours:minutes
		public override string ToString()
		{
			if (IsEmpty) return "";
			else return string.Format("{0:00}:{1:00}", hour, min);
		}

		public int ToMinutes()
		{
			// An empty time counts as 0 minutes; "6:20" gives 380.
			if (IsEmpty) return 0;
			else return hour*60 + min;
		}

		public bool IsEmpty
		{
			// Either field at -1 counts as no time set.
			get {return hour==-1 || min==-1;}
		}

		public void set (object val)
// Set time from string "6:20", "15" - hours only
{
			// Clear first so any early return or failed parse leaves the time empty.
			hour = min = -1;
			if (val==null || val.ToString().Length==0) return;

			string[] sl = val.ToString().Split(new char[] {':','.',';',','});
			if (sl.Length >=1) {
				// A bare hour like "15" parses with minutes set to 0; a non-number first part
				// leaves it empty.
				if (Int32.TryParse(sl[0], out hour)) min = 0;
				else return;
			}
			// A bad minutes part such as "6:x" empties the whole time, not just the minutes.
			if (sl.Length >=2) if (!Int32.TryParse(sl[1], out min)) hour = min = -1;
		}
	}
}
