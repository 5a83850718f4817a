/*
 * Holds the firmware release text a device reports, filled from a reply whose first line starts
 * with "FR ". Any other reply leaves the text unchanged and returns false.
 */
using WpfTerminal.Helpers;
using System;

namespace WpfTerminal.Model.DataSourceModel
{
    class FirmwareReleaseData : SourceDataModelBase
    {
        private string _version;

        public string Version { get => _version; set => _version = value; }

        public FirmwareReleaseData()
        {
            _version = string.Empty;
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
                string typeFlag = "FR ";
                if (lines[0].Length > typeFlag.Length )
                {
                    header = lines[0].Substring(0, typeFlag.Length );
                }
                if (typeFlag  == header )
                {
                    if (lines[0].Length > typeFlag.Length)
                    {
                        // "FR" plus one character is three, the length of the flag, so this keeps
                        // everything after the flag and its space, inner spaces included.
                        _version = lines[0].Substring("FR".Length + 1);
                        result = true;
                    }
                }
            }
            return result;

        }

    }
}
