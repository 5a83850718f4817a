/*
 * Reads the first CRLF-separated line of a device reply and, when it starts with "SN " and has
 * more after it, stores the rest as the serial number and returns true.
 */
using System;
using WpfTerminal.Helpers;

namespace WpfTerminal.Model.DataSourceModel
{
    /// <summary>
    /// Decodes the "SN " reply, keeping the serial number untrimmed.
    /// </summary>
    class DeviceSerialNumberData : SourceDataModelBase
    {
        private string _serialNumber;

        public string SerialNumber { get => _serialNumber; set => _serialNumber = value; }

        public DeviceSerialNumberData()
        {
            _serialNumber = string.Empty;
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
            // lines[0] is the text before the first CRLF, or the whole reply when there is none.
            string[] lines = data.Split(new string[] { "\r\n" },
                StringSplitOptions.None);
            if(lines.Length >= 1)
            {
                string header = string.Empty;
                string typeFlag = "SN ";
                // A bare "SN " leaves header empty and so returns false, while "SN 12345\r\nOK"
                // yields "12345".
                if(lines[0].Length> typeFlag.Length )
                {
                    header = lines[0].Substring(0, typeFlag.Length );
                }
                if(typeFlag == header)
                {
                    if(lines[0].Length > typeFlag.Length)
                    {
                        // When decoding fails, the earlier serial number is left unchanged.
                        _serialNumber = lines[0].Substring(typeFlag.Length);
                        result = true;
                    }
                }
            }
            return result;

        }
    }
}
