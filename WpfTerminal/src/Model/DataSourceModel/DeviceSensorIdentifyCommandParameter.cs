using System.Collections.Generic;

namespace WpfTerminal.Model.DataSourceModel
{
    /// <summary>
    /// Wraps the sensor code dictionary. The same dictionary object is shared, not copied.
    /// </summary>
    public class DeviceSensorIdentifyCommandParameter
    {
        // Source IDs and counts of sensors on probe
        // for the device interface
        // the key is the SourceId and
        // the value is a multi-element string array
        // with value[1] the translated description
        // and value[2] a 2-letter code to identify the instrument
        private Dictionary<int, List<string>> _sensorCodeDictionary;

        public Dictionary<int, List<string>> SensorCodeDictionary
        {
            get { return _sensorCodeDictionary; }
            set { _sensorCodeDictionary = value; }
        }

        public DeviceSensorIdentifyCommandParameter(Dictionary<int, List<string>> sensorCodeDictionary)
        {
            _sensorCodeDictionary = sensorCodeDictionary;
        }
    }
}
