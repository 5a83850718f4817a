/*
 * Holds the data format text a device reports and fills it from a reply whose first line starts
 * with "DF ". Any other reply leaves the stored text unchanged and returns false.
 */
using WpfTerminal.Helpers;
using System;

namespace WpfTerminal.Model.DataSourceModel
{
    class DeviceDataFormatData : SourceDataModelBase
    {
        private string _dataFormat;

        public string DataFormat { get => _dataFormat; set => _dataFormat = value; }

        public DeviceDataFormatData()
        {
            _dataFormat = string.Empty;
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
            string[] lines = data.Split(new string[] { "\r\n" },
                StringSplitOptions.None);
            if (lines.Length >= 1)
            {
                string header = string.Empty;
                string typeFlag = "DF ";
                if (lines[0].Length > typeFlag.Length)
                {
                    header = lines[0].Substring(0, typeFlag.Length);
                }
                if (typeFlag == header)
                {
                    if (lines[0].Length > typeFlag.Length)
                    {
                        // Everything after the three-character flag is kept as is, spaces
                        // included. A first line of exactly "DF " fails the length test above.
                        _dataFormat = lines[0].Substring(typeFlag.Length);
                        result = true;
                    }
                }
            }
            return result;

        }
    }
}
