/*
 * Holds one battery status reading and fills it from a device reply whose first line starts with
 * "BS " followed by twelve space-separated numbers. DecodingData writes all the fields in one
 * pass, in a fixed order, and then derives StateOfHealth from the full and design capacities.
 * Every property is a plain getter and setter with no validation or change notification. A reply
 * that does not start with the flag leaves the previous values in place and returns false.
 */
using System;

namespace WpfTerminal.Model.DataSourceModel
{
    class BatterySmartData : SourceDataModelBase
    {
        /// <summary>
        /// Although marked mV, DecodingData stores this after dividing the device value by 1000.
        /// </summary>
        private double _voltage; // mV
        private double _temperature; // degree C
        private int _designCapacity;
        private int _remainCapacity;
        private int _fullCapacity;
        private int _stateOfCharge;
        /// <summary>
        /// Not sent by the device; DecodingData computes it from FullCapacity and DesignCapacity
        /// and caps it at 100.
        /// </summary>
        private int _stateOfHealth;
        private int _actualCurrent;
        private int _cTDCurrent;
        private int _sensorsStartTime;
        private int _cTDAnaFreq;
        private int _cTDWarmUp;

        //Battery Application Type
        private int _batSocLimit;


        public double Voltage
        {
            get
            {
                return _voltage;
            }

            set
            {
                _voltage = value;
            }
        }

        public double Temperature
        {
            get
            {
                return _temperature;
            }

            set
            {
                _temperature = value;
            }
        }

        public int DesignCapacity
        {
            get
            {
                return _designCapacity;
            }

            set
            {
                _designCapacity = value;
            }
        }

        public int RemainCapacity
        {
            get
            {
                return _remainCapacity;
            }

            set
            {
                _remainCapacity = value;
            }
        }

        public int FullCapacity
        {
            get
            {
                return _fullCapacity;
            }

            set
            {
                _fullCapacity = value;
            }
        }

        public int StateOfCharge
        {
            get
            {
                return _stateOfCharge;
            }

            set
            {
                _stateOfCharge = value;
            }
        }

        public int StateOfHealth
        {
            get
            {
                return _stateOfHealth;
            }

            set
            {
                _stateOfHealth = value;
            }
        }

        public int ActualCurrent
        {
            get
            {
                return _actualCurrent;
            }

            set
            {
                _actualCurrent = value;
            }
        }

        public int CTDCurrent
        {
            get
            {
                return _cTDCurrent;
            }

            set
            {
                _cTDCurrent = value;
            }
        }

        public int SensorsStartTime
        {
            get
            {
                return _sensorsStartTime;
            }

            set
            {
                _sensorsStartTime = value;
            }
        }

        public int CTDAnaFreq
        {
            get
            {
                return _cTDAnaFreq;
            }

            set
            {
                _cTDAnaFreq = value;
            }
        }

        public int CTDWarmUp
        {
            get
            {
                return _cTDWarmUp;
            }

            set
            {
                _cTDWarmUp = value;
            }
        }

        public int BatSocLimit
        {
            get
            {
                return _batSocLimit;
            }

            set
            {
                _batSocLimit = value;
            }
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
            // Only the first line of the reply is examined, and any later lines are ignored. The
            // header must be longer than the three-character flag, so a line of just "BS " gives
            // an empty header and false.
            string[] lines = data.Split(new string[] { "\r\n" },
                StringSplitOptions.None);
            if (lines.Length >= 1)
            {
                string header = string.Empty;
                string typeFlag = "BS ";
                if (lines[0].Length > typeFlag.Length)
                {
                    header = lines[0].Substring(0, typeFlag.Length);
                }
                if (typeFlag == header)
                {
                    if (lines[0].Length > typeFlag.Length)
                    {
                        // The text after the flag is trimmed of outer spaces and split on single
                        // spaces without dropping empty entries. The fields must therefore be
                        // separated by exactly one space, or the positions read below shift. At
                        // least twelve fields are expected.
                        string[] items = lines[0].Substring(typeFlag.Length)
                                   .Trim(new char[] { ' ' }).Split(new string[] { " " },
                                   StringSplitOptions.None);
                       
                        // The device value is divided by 1000, so a field of 3700 is stored as
                        // 3.7. This conversion and the integer ones use the current culture, while
                        // the temperature is read with the invariant culture.
                        _voltage = Convert.ToDouble (items[0]) / 1000;
                        _temperature = Convert.ToDouble(items[1], System.Globalization.CultureInfo.InvariantCulture);
                        _designCapacity = Convert.ToInt32(items[2]);
                        _remainCapacity = Convert.ToInt32(items[3]);
                        _fullCapacity = Convert.ToInt32(items[4]);
                        _stateOfCharge = Convert.ToInt32(items[5]);
                        _actualCurrent = Convert.ToInt32(items[6]);
                        _cTDCurrent = Convert.ToInt32(items[7]);
                        _sensorsStartTime = Convert.ToInt32(items[8]);
                        _cTDAnaFreq = Convert.ToInt32(items[9]);
                        _cTDWarmUp = Convert.ToInt32(items[10]);
                        _batSocLimit = Convert.ToInt32(items[11]);
                        // Computed through the properties after the fields were set. Example: full
                        // 1800 and design 2000 give 90, while full 2100 gives 105, which the next
                        // line caps to 100.
                        float percentage = (float)FullCapacity / (float)DesignCapacity * 100;
                        // The int cast truncates the float, so 89.9 becomes 89.
                        _stateOfHealth = (int)percentage > 100 ? 100 : (int)percentage; //soh should not be greater then 100%
                        result = true;
                    }
                }
            }
            return result;
        }


    }
}
