/*
 * Describes one sensor that a conditional cast can use, by numeric code, name and unit. The
 * constructor copies the three values, and the properties expose them unchecked.
 */
namespace WpfTerminal.Model.DataModel
{
    public class ConditionalCastSensor
    {
        private int _code;
        private string _name;
        private string _unit;

        public int Code
        {
            get { return _code; }
            set { _code = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        public ConditionalCastSensor(int Code, string Name, string Unit)
        {
            _code = Code;
            _name = Name;
            _unit = Unit;
        }




    }


}
