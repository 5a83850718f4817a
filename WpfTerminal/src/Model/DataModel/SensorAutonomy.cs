/*
 * Describes one sensor's current draw by type name, current and numeric id. The constructor copies
 * the three values, and the properties expose them unchecked.
 */
using System;

namespace WpfTerminal.Model.DataModel
{
    public class SensorAutonomy
    {
        private string _type;
        private double _current;
        private int _id;

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
        public double Current
        {
            get { return _current; }
            set { _current = value; }
        }
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }


        public SensorAutonomy(string Type, double Current, int Id)
        {
            _type = Type;
            _current = Current;
            _id = Id;
        }




    }


}
