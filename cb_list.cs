namespace bus_ticket
{
    /// <summary>
    /// Pairs a display text with any value for combo-box items. Value is fixed at construction,
    /// while Display can be changed later.
    /// </summary>
    public class cb_list
    {   // Обект, за елемент от списъка с възможни линии, видове билети и печат
        object _value;
        string _display;

        public cb_list(string display, object value)
        {
            _value = value;
            _display = display;
        }

        public object Value
        {
            get
            {
                return _value;
            }
        }

        public string Display
        {
            get
            {
                return _display;
            }
            set
            {
                _display = value;
            }
        }

        public override string ToString()
        {   // подменяме виртуалната функция ToString, с цел използване на класа за елементи от комбо-списък
            // Combo boxes show ToString, so changing Display changes the text shown.
            return Display;
        }
    }
}
