using System;

namespace bus_ticket
{
    /// <summary>
    /// Pairs display text with any value for list controls. ToString returns the display text,
    /// which is what a combo box shows.
    /// </summary>
    public class cb_list
    {
        private object _value;
        private string _display;

        public cb_list(string display, object value)
        {
            _value = value;
            _display = display;
        }

        public Object Value
        {
            get { return _value; }
        }

        public string Display
        {
            get { return _display; }
            set { _display = value; }
        }

        public override string ToString()
        {
            return Display;
        }
    }
}
