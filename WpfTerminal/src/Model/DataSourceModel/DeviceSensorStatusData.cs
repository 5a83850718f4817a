/*
 * Decodes a sensor list reply, whose first line starts with "SS " followed by source IDs, into the
 * file headers for a downloaded cast. In one pass it builds three headers from each ID found in
 * the parameter's dictionary with at least a title and a unit: a tab-separated title row, a
 * tab-separated unit row and a comma-separated CSV row. Unless the cast name or folder is the
 * LIVECHART marker, it then writes either a .csv or a .txt header file. When a profiler view model
 * is present, it also writes .svp and .asvp files whose date and time come from the probe reply
 * through the two converters.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WpfTerminal.Model.DataSourceModel
{
    public class DeviceSensorStatusData : SourceDataModelBase
    {
        /// <summary>
        /// where to find the sensor codes for Raw format data
        /// </summary>
        private DeviceSensorStatusCommandParameter _commandParameter;

        /// <summary>
        /// Only a reference is stored and its properties are read on each decode, so later changes
        /// to the parameter affect later decodes.
        /// </summary>
        public DeviceSensorStatusData(DeviceSensorStatusCommandParameter commandParameter)
        {
            // Store the command parameters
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
            string[] lines = data.Split(new string[] { "\r\n" },
                StringSplitOptions.None);
            if (lines.Length >= 1)
            {
                string header = string.Empty;
                string typeFlag = "SS ";
                if (lines[0].Length > typeFlag.Length)
                {
                    header = lines[0].Substring(0, typeFlag.Length);
                }
                if (typeFlag == header)
                {
                    if (lines[0].Length > typeFlag.Length)
                    {
                        string[] items = lines[0].Substring(typeFlag.Length)
                            .Split(new string[] { " " },
                        StringSplitOptions.RemoveEmptyEntries);
                        // Any nonempty list after the flag leads to a true result, even when none
                        // of its IDs are in the dictionary; the files then get only the date and
                        // time columns.
                        if (items.Length > 0)
                        {
                            // The headers always start with the date and time columns, and the
                            // sensor columns follow in the order the device listed the IDs.
                            string titleText = "Date\tTime\t",
                                unitText = "[D-M-Y]\t[h:m:s]\t",
                                csvText = "Datetime[D-M-Y h:m:s],";
                            for (int i = 0; i < items.Length; i++)
                            {
                                string item = items[i];
                                int sourceID;
                                // Tokens that are not integers are skipped, and so are IDs missing
                                // from the dictionary.
                                if (int.TryParse(item, out sourceID) && _commandParameter != null)
                                {
                                    // Lookup in the _commandParameter._sensorCodeDictionary
                                    List<string> outList = null;
                                    if (_commandParameter.SensorCodeDictionary.TryGetValue(sourceID, out outList))
                                    {
                                        // Only save entries that have Code
                                        if (outList.Count > 1)
                                        {
                                            // Example: IDs "1 2", with 1 mapped to Pres and [dbar]
                                            // and 2 mapped to a one-element list, give the title
                                            // row Date, Time, Pres and the unit row [D-M-Y],
                                            // [h:m:s], [dbar]. They give the CSV row
                                            // Datetime[D-M-Y h:m:s],Pres[dbar], and each row ends
                                            // in a trailing separator.
                                            titleText += outList[0] + "\t";
                                            unitText += outList[1] + "\t";
                                            csvText += outList[0] + outList[1] + ",";
                                        }
                                    }
                                }
                            }

                            if (_commandParameter.CastName != "LIVECHART" && _commandParameter.TargetFolder != "LIVECHART")
                            {
                                string castName = _commandParameter.CastName;
                                string targetFolder = _commandParameter.TargetFolder;
                                string castIndex = _commandParameter.CastIndex;
                                // The index is appended to the name with no separator, so folder
                                // out, name CAST and index 7 give out\CAST7 before the extension.
                                string filePath = targetFolder + "\\" +
                                castName + castIndex;
                                if (_commandParameter.CsvType)
                                {
                                    // Just write the header to .csv DataSet file
                                    filePath += ".csv";
                                    // Passing false to StreamWriter truncates any existing file,
                                    // and Encoding.UTF8 makes the file begin with a byte-order
                                    // mark. Only the header line is written here.
                                    using (System.IO.StreamWriter w = new System.IO.StreamWriter(
                                        filePath, false, System.Text.Encoding.UTF8))
                                    {
                                        w.WriteLine(csvText);
                                    }
                                }
                                else
                                {
                                    // Just write the header to .txt DataSet file
                                    filePath += ".txt";
                                    using (System.IO.StreamWriter w = new System.IO.StreamWriter(
                                        filePath, false, System.Text.Encoding.UTF8))
                                    {
                                        w.WriteLine(titleText);
                                        //In RAW data mode, only the titles of the sensors
                                        //come out when the command is sent
                                        //so don't write out the UNIT_LINE in Raw data mode
                                        if (!_commandParameter.RawDataFormat)
                                        {
                                            w.WriteLine(unitText);
                                        }
                                    }
                                }
                                // The SVP and ASVP files are independent of each other and of the
                                // CSV flag, so one decode can write up to three files.
                                if (_commandParameter.SVPProfilerViewModel != null)
                                {
                                    if (_commandParameter.SVPProfilerViewModel.SVPFormat)
                                    {
                                        // Create a .SVP extraction file
                                        using (System.IO.StreamWriter w = new System.IO.StreamWriter(
                                        targetFolder + "\\" +
                                        castName + castIndex + ".svp", false, System.Text.Encoding.UTF8))
                                        {
                                            // The third line joins the converted year, day of year
                                            // and time with the view model's latitude and
                                            // longitude, separated by single spaces.
                                            w.WriteLine("[SVP_VERSION_2.0]");
                                            w.WriteLine(castName + castIndex + ".svp");
                                            w.WriteLine
                                            (
                                                SVPGetConvertedDateTime(_commandParameter.SVPPRobeReply) + " " +
                                                _commandParameter.SVPProfilerViewModel.Latitude + " " +
                                                _commandParameter.SVPProfilerViewModel.Longitude
                                            );
                                        }
                                    }
                                    if (_commandParameter.SVPProfilerViewModel.AsvpFormat)
                                    {
                                        // Create a .ASVP extraction file
                                        using (System.IO.StreamWriter w = new System.IO.StreamWriter(
                                            targetFolder + "\\" +
                                            castName + castIndex + ".asvp", false, System.Text.Encoding.UTF8))
                                        {
                                            // The ASVP header is a single line holding the serial
                                            // number, the date and time as yyyyMMddHHmm, latitude,
                                            // longitude, the view model's Radii value and the data
                                            // set count.
                                            w.WriteLine(
                                                "( SoundVelocity 1.01 " +
                                                _commandParameter.DeviceSerialNumber + " " +
                                               AsvpGetConvertedDatetime(_commandParameter.SVPPRobeReply) + " " +
                                               _commandParameter.SVPProfilerViewModel.Latitude + " " +
                                               _commandParameter.SVPProfilerViewModel.Longitude + " " +
                                                _commandParameter.SVPProfilerViewModel.Radii +
                                                " JALDABEX PN " + _commandParameter.DataSetCount + " )");
                                        }
                                    }
                                }
                            }
                            result = true;
                        }
                    }
                }
            }
            return result;
        }    

        /// <summary>
        /// Returns the cast date and time as year, zero-padded day of year and time, for the SVP
        /// header. The last '-' of a dd-MM-yyyy date sits five characters after the start of the
        /// date, so subtracting 5 from its position finds where the date begins.
        /// </summary>
        private string SVPGetConvertedDateTime(string probeReply)
        {
            int startingPoint = 0;
            string date = string.Empty;
            string time = string.Empty;
            string yearDay = string.Empty;
            startingPoint = probeReply.LastIndexOf("-") - 5;
            // If there is no '-' or it sits too near the start, the result is an empty string.
            // Text that is not "dd-MM-yyyy HH:mm:ss" makes DateTime.ParseExact throw.
            if (startingPoint >= 0)
            {
                // The probe writes the date as dd-MM-yyyy whatever the machine's regional settings,
                // so it is read with that fixed format.
                DateTime replyDateTime = DateTime.ParseExact(probeReply.Substring(startingPoint).Trim(new char[] { '\r', '\n' }), "dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                // D3 pads the day of year to three digits, so the 32nd day prints as 032 and the
                // result takes the form yyyy-DDD HH:mm:ss.
                yearDay = string.Format("{0:yyyy}-{1:D3}", replyDateTime, replyDateTime.DayOfYear);
                time = replyDateTime.ToString("HH:mm:ss");
                date = yearDay + " " + time;
            }
            return date;
        }

        /// <summary>
        /// Finds the date the same way as SVPGetConvertedDateTime but returns yyyyMMddHHmm,
        /// dropping the seconds. A reply with no '-' far enough from the start gives an empty
        /// string.
        /// </summary>
        private string AsvpGetConvertedDatetime(string probeReply)
        {
            int startingPoint = 0;
            string date = string.Empty;
            startingPoint = probeReply.LastIndexOf("-") - 5;
            if (startingPoint >= 0)
            {
                date = probeReply.Substring(startingPoint);
                date = date.Trim(new char[] { '\r', '\n' });
                date = DateTime.ParseExact(date, "dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyyMMddHHmm");
            }
            return date;
        }
    }
}
