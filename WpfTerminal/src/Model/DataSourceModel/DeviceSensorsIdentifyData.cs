/*
 * Keeps the list of sensors a device reports, taken from a reply whose first line starts with "SS
 * ". DecodingData and DecodingDataTelemetryTest parse that reply in the same way, but each
 * replaces a different list, so the regular list and the telemetry test list can differ. Both
 * lists start empty, and the tokens are kept as strings without parsing. A reply that does not
 * match leaves the previous list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WpfTerminal.Model.DataSourceModel
{
    /// <summary>
    /// 用于保存传感器信息
    /// </summary>
    public class DeviceSensorsIdentifyData : SourceDataModelBase
    {
        
        /// <summary>
        /// Command parameter
        /// </summary>
        private DeviceSensorIdentifyCommandParameter _commandParameter;

        /// <summary>
        /// 用于保存设备链接的传感器列表
        /// </summary>
        private List<string> _deviceSensorList;

        /// <summary>
        /// 用于保存设备链接的传感器列表in Telemetry Test
        /// 传感器可能在Reconfigure Test中更新了，所以
        /// 需要特定的保存和处理方法
        /// </summary>
        private List<string> _deviceSensorListTelemetryTest;

        public List<string> DeviceSensorList { get => _deviceSensorList; set => _deviceSensorList = value; }
        public List<string> DeviceSensorListTelemetryTest { get => _deviceSensorListTelemetryTest; set => _deviceSensorListTelemetryTest = value; }

        /// <summary>
        /// Constructor requiring sensor code dictionary
        /// </summary>
        /// <param name="commandParameter"></param>
        public DeviceSensorsIdentifyData(DeviceSensorIdentifyCommandParameter commandParameter)
        {
            _deviceSensorList = new List<string>();
            _deviceSensorListTelemetryTest = new List<string>();

            // Save parameter for Raw data processing
            _commandParameter = commandParameter;
        }

        /// <summary>
        /// 对设备传过来的数据进行解码
        /// 解码成功返回true
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool DecodingData(string data)
        {
            bool result = false;
            // Only the first line is examined. Everything after the flag is split on spaces with
            // empty pieces dropped, so repeated spaces create no blank entries. Example: "SS 1  5
            // 12" gives the list 1, 5, 12.
            string[] lines = data.Split(new string[] { "\r\n" },
                StringSplitOptions.None);
            if (lines.Length >= 1)
            {
                string header = string.Empty ;
                string typeFlag = "SS ";
                if (lines[0].Length > typeFlag.Length )
                {
                    header = lines[0].Substring(0, typeFlag.Length );
                }
                if (typeFlag  == header )
                {
                    if(lines[0].Length > typeFlag.Length)
                    {
                        string text = lines[0].Substring(typeFlag.Length);
                         // A new list replaces the old one rather than being added to it, so any
                         // held reference to the previous list keeps its old contents.
                         _deviceSensorList = text.Split(new string[] { " " },
                        StringSplitOptions.RemoveEmptyEntries).ToList();
                        result = true;
                    }
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same parsing as DecodingData. A first line of exactly "SS ", or one without the
        /// flag, returns false.
        /// </summary>
        public bool DecodingDataTelemetryTest(string data)
        {
            bool result = false;
            string[] lines = data.Split(new string[] { "\r\n" },
                StringSplitOptions.None);
            if (lines.Length >= 1)
            {
                string header = string.Empty;
                string typeFlag = "SS ";
                if (lines[0].Length > typeFlag.Length )
                {
                    header = lines[0].Substring(0, typeFlag.Length );
                }
                if (typeFlag  == header )
                {
                    if (lines[0].Length > typeFlag.Length)
                    {
                        string text = lines[0].Substring(typeFlag.Length);
                        // Writes only the telemetry test list and leaves DeviceSensorList as it
                        // was.
                        _deviceSensorListTelemetryTest = text.Split(new string[] { " " },
                            StringSplitOptions.RemoveEmptyEntries).ToList();
                        result = true;
                    }

                }
                else
                {
                    result = false;
                }
            }
            return result;


        }
    }
}
