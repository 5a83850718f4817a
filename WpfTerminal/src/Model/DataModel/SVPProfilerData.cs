/*
 * Holds the settings for building an SVP profile from a cast: where to write it, which cast to
 * use, the pressure range and step, the profiling directions, the output formats and position
 * text. The constructor sets every field from its arguments, and the properties read and write
 * them with no checks, so every rule about these values lives in the code that reads them.
 */
using System.Windows;

namespace WpfTerminal.Model.DataModel
{
    public class SVPProfilerData
    {

        private string _targetFolder;
        private string _castName;

        /// <summary>
        /// Start, stop and step are stored as three independent doubles. Nothing here checks that
        /// start is below stop or that the step is above zero, so a step of 0 is kept as is.
        /// </summary>
        private double _pressureStart;
        private double _pressureStop;
        private double _pressureStep;

        /// <summary>
        /// Upward and downward profiling are separate flags, so both, one or neither can be true at
        /// once.
        /// </summary>
        private bool _upwardProfiling;
        /// <summary>
        /// The two format flags are likewise independent and may both be true or both be false.
        /// </summary>
        private bool _svpFormat;
        private bool _asvpFormat;

        /// <summary>
        /// Position values are kept as text exactly as entered; nothing here parses them into
        /// numbers or checks their range.
        /// </summary>
        private string _latitude;
        private string _longitude;
        private string _radii;

        /// <summary>
        /// The only constructor always assigns this field, so the true set here is replaced by the
        /// DownwardProfiling argument.
        /// </summary>
        private bool _downwardProfiling = true;

        public string TargetFolder
        {
            get
            {
                return _targetFolder;
            }
            set
            {
                _targetFolder = value;
            }
        }

        public string CastName
        {
            get
            {
                return _castName;
            }
            set
            {
                _castName = value;
            }
        }

        public double PressureStart
        {
            get
            {
                return _pressureStart;
            }
            set
            {
                _pressureStart = value;
            }
        }

        public double PressureStop
        {
            get
            {
                return _pressureStop;
            }
            set
            {
                _pressureStop = value;
            }
        }

        public double PressureStep
        {
            get
            {
                return _pressureStep;
            }
            set
            {
                _pressureStep = value;
            }
        }

        public bool UpwardProfiling
        {
            get
            {
                return _upwardProfiling;
            }
            set
            {
                _upwardProfiling = value;
            }
        }

        public bool DownwardProfiling
        {
            get
            {
                return _downwardProfiling;
            }
            set
            {
                _downwardProfiling = value;
            }
        }

        public bool SVPFormat
        {
            get
            {
                return _svpFormat;
            }
            set
            {
                _svpFormat = value;
            }
        }

        public bool AsvpFormat
        {
            get
            {
                return _asvpFormat;
            }
            set
            {
                _asvpFormat = value;
            }
        }

        public string Latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                _latitude = value;
            }
        }

        public string Longitude
        {
            get
            {
                return _longitude;
            }
            set
            {
                _longitude = value;
            }
        }

        public string Radii
        {
            get
            {
                return _radii;
            }
            set
            {
                _radii = value;
            }
        }

        /// <summary>
        /// Arguments are taken in field order and stored one-to-one. The four bool parameters sit
        /// side by side, so a positional call that swaps two of them still compiles and stores each
        /// in the other's field.
        /// </summary>
        public SVPProfilerData(string targetFolder, string castName, double PressureStart, double PressureStop, double PressureStep, bool UpwardProfiling, bool DownwardProfiling, bool SVPFormat, bool AsvpFormat, string Latitude, string Longitude, string Radii)
        {
            this._targetFolder = targetFolder;
            this._castName = castName;
            this._pressureStart = PressureStart;
            this._pressureStop = PressureStop;
            this._pressureStep = PressureStep;
            this._upwardProfiling = UpwardProfiling;
            this._downwardProfiling = DownwardProfiling;
            this._svpFormat = SVPFormat;
            this._asvpFormat = AsvpFormat;
            this._latitude = Latitude;
            this._longitude = Longitude;
            this._radii = Radii;
        }


    }
}
