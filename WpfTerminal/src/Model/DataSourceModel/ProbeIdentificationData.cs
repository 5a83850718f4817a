/*
 * Holds the device type and hardware revision, filled from an identification reply with at least
 * the required number of non-empty lines, of which the first two start with fixed labels. Each
 * value is the rest of its line after the label.
 */
using WpfTerminal.Helpers;
using System;
using WpfTerminal.Constants;

namespace WpfTerminal.Model.DataSourceModel
{
    class ProbeIdentificationData: SourceDataModelBase
    {
        private string _deviceType;
        private string _deviceHwRevision;

        public string DeviceType { get => _deviceType; set => _deviceType = value; }
        public string DeviceHwRevision { get => _deviceHwRevision; set => _deviceHwRevision = value; }

        public ProbeIdentificationData()
        {
            _deviceType = string.Empty;
            _deviceHwRevision = string.Empty;
        }

        /// <summary>
        /// 对设备传过来的数据进行解码
        /// 解码成功返回true
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool DecodingData (string data)
        {
            bool result = false;
            string [] dataLines = data.Split(new string[] { "\r\n" },
                StringSplitOptions.RemoveEmptyEntries);
            // Empty lines are dropped before counting, so blank lines between the two labelled
            // lines do not shift them.
            if(dataLines.Length >= CONSTANTS.PROBEIDENTIFYCOMMANDREPLYLINES)
            {
                string line1Text = string.Empty;
                // Each line must be strictly longer than its label. A line holding only the label
                // leaves the compared text empty, and the decode fails.
                if(dataLines[0].Length > "OCEAN SEVEN: ".Length)
                {
                    line1Text = dataLines[0].Substring(0, "OCEAN SEVEN: ".Length);
                }
                string line2Text = string.Empty;
                if(dataLines[1].Length > "Revision: ".Length)
                {
                    line2Text = dataLines[1].Substring(0, "Revision: ".Length);
                }
                if( "OCEAN SEVEN: " ==  line1Text
                    && "Revision: " == line2Text )
                {
                    // Replace removes any carriage return left in the value.
                    _deviceType = dataLines[0].Substring(dataLines[0].IndexOf("OCEAN SEVEN: ") + 
                            "OCEAN SEVEN: ".Length).Replace("\r", "");
                    _deviceHwRevision = dataLines[1].Substring(dataLines[1].IndexOf("Revision: ") + 
                        "Revision: ".Length).Replace("\r", "");
                    result = true;
                }

            }
            return result;
        }
    }
}
