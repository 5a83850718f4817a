/*
 * Describes one battery option by type name, voltage and current. The constructor copies its three
 * arguments into fields, and the properties read and write them unchanged, with no unit conversion
 * or range check.
 */
using System;

namespace WpfTerminal.Model.DataModel
{
    public class Battery
    {
        private string _type;
        private double _voltage;
        private double _current;

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
        public double Voltage
        {
            get { return _voltage; }
            set { _voltage = value; }
        }
        public double Current
        {
            get { return _current; }
            set { _current = value; }
        }

        public Battery(string Type, double Voltage, double Current)
        {
            _type = Type;
            _voltage = Voltage;
            _current = Current;
        }

    }


}
