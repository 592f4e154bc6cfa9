/*
 * Supplies the drop-down lists that a PropertyGrid shows for ticket_sell properties. Each
 * converter returns the current contents of one static list in ticket_sell, read again on every
 * call, so lists that the ticket_sell setters refill show up the next time a list opens. Only
 * TimeConverter lets the user type a value that is not on its list; the others accept listed
 * values only.
 */
using System.ComponentModel;

namespace bus_ticket
{   // класове, спомагателни за сдружаващият контрол PropertyGrid
    public class TimeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the grid show a drop-down for the property.
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // False lets the user type a departure time that is not in dt; the hour setter then
            // leaves i_hour at 0.
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {   // поставяме листа с последните времена на тръгване
            // dt holds HH:MM strings built by the station_from setter; ToArray copies them at the
            // moment of this call.
            return new StandardValuesCollection(ticket_sell.dt.ToArray(typeof(string)) as string[]);
        }
    }

    public class StationFromConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // True restricts input to the listed stations, whose "N. name" form the decode step in
            // ticket_sell relies on.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(ticket_sell.st1.ToArray(typeof(string)) as string[]);
        }
    }

    public class StationToConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(ticket_sell.st2.ToArray(typeof(string)) as string[]);
        }
    }

    public class RouteConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Entries in rt must start with the 1-based route number and a dot, because
            // ticket_sell decodes them into i_route.
            return new StandardValuesCollection(ticket_sell.rt.ToArray(typeof(string)) as string[]);
        }
    }

     /// <summary>
     /// Inside bus_ticket this class takes the name TypeConverter, so typeof(TypeConverter) on
     /// ticket_sell.type resolves to it and lists the ticket types in tt.
     /// </summary>
     public class TypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(ticket_sell.tt.ToArray(typeof(string)) as string[]);
        }
    }

     public class PayConverter : StringConverter
     {
         public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
         {
             return true;
         }

         public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
         {
             return true;
         }

         public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
         {
             // pay holds the payment names that the ticket_sell constructor adds.
             return new StandardValuesCollection(ticket_sell.pay.ToArray(typeof(string)) as string[]);
         }
     }
}
