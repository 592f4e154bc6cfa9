/*
 * Plain data holders with no logic: a seat between two station numbers, a chosen route with its
 * date and seat list, and three decimal amounts.
 */
using System;

namespace bus_ticket
{
	class seat
	{
		public int id;
		public int station_from;
		public int station_to;
	}

	public class selected_route
	{
		public int route;
		public int start_time;
		/// <summary>
		/// Defaults to the local time at creation unless assigned.
		/// </summary>
		public DateTime start_date = DateTime.Now;
		public System.Collections.ArrayList seat_map = new System.Collections.ArrayList();
	}

	public class RecalculateValues
	{
		public decimal current_value { get; set; }
		public decimal new_value { get; set; }
		public decimal rounded { get; set; }
	}
}
