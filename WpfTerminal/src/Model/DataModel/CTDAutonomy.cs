/*
 * Holds one CTD model's figures for autonomy and transfer: run and standby values, sample rate, a
 * parameters file name and high-speed download data. The constructor copies each argument into its
 * field, and the properties give unchecked read and write access.
 */
using System;
using WpfTerminal.Helpers;

namespace WpfTerminal.Model.DataModel
{
    public class CTDAutonomy
    {
        private string _type;
        private double _run;
        private double _standby;
        private int _sampleRate;
        private string _unattendedCastType;

        private string _parametersFileName;

        private bool _highSpeedDownloadSupported;
        /// <summary>
        /// Kept as the raw string given; it is not parsed or compared here.
        /// </summary>
        private string _hSMinFWVer;
        private int _maxBaudarteSupported;


        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
        public double Run
        {
            get { return _run; }
            set { _run = value; }
        }
        public double Standby
        {
            get { return _standby; }
            set { _standby = value; }
        }
        public int SampleRate
        {
            get { return _sampleRate; }
            set { _sampleRate = value; }
        }

        public string UnattendedCastType
        {
            get { return _unattendedCastType; }
            set { _unattendedCastType = value; }
        }

        public string ParametersFileName
        {
            get { return _parametersFileName; }
            set { _parametersFileName = value; }
        }

        public bool HighSpeedDownloadSupported
        {
            get { return _highSpeedDownloadSupported; }
            set { _highSpeedDownloadSupported = value; }
        }
        public string HSMinFWVer
        {
            get { return _hSMinFWVer; }
            set { _hSMinFWVer = value; }
        }
        public int MaxBaudarteSupported
        {
            get { return _maxBaudarteSupported; }
            set { _maxBaudarteSupported = value; }
        }


        /// <summary>
        /// Parameter order differs from field order: UnattendedCastType comes last, after
        /// MaxBaudarteSupported, although it is stored fifth, so positional callers must put it at
        /// the end. Swapping it with ParametersFileName would still compile, since both are
        /// strings, and would store each in the other's field.
        /// </summary>
        public CTDAutonomy(string Type, double Run, double Standby, int SampleRate, string ParametersFileName, bool HighSpeedDownloadSupported, string HSMinFWVer, int MaxBaudarteSupported, string UnattendedCastType)
        {
            _type = Type;
            _run = Run;
            _standby = Standby;
            _sampleRate = SampleRate;
            _unattendedCastType = UnattendedCastType;

            _parametersFileName = ParametersFileName;

            _highSpeedDownloadSupported = HighSpeedDownloadSupported;
            _hSMinFWVer = HSMinFWVer;
            _maxBaudarteSupported = MaxBaudarteSupported;
        }




    }


}
