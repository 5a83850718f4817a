/*
 * Holds every setting for an unattended cast as one flat mutable record. It has a UTC flag, groups
 * of fields named for the timed, linear, burst and rosette modes, and unprefixed values for
 * pressure step, measuring time, trigger and monitoring timeout. The constructor derives the UTC
 * flag from a text argument and copies the other nineteen arguments into fields, and the
 * properties read and write them with no checks.
 */
using System;
using WpfTerminal.Helpers;

namespace WpfTerminal.Model.DataModel
{
    public class UnattendedCastData
    {

        /// <summary>
        /// Derived once in the constructor from the type-of-time text. The text itself is not kept,
        /// so this flag is all that remains of it.
        /// </summary>
        private bool _isUtcTime;

        /// <summary>
        /// Start times and intervals, here and in the burst group, are kept as unparsed strings; no
        /// format is checked here.
        /// </summary>
        private string _timedStartTime;
        private string _timedTimeInterval;
        private int _timedNumSamples;
        private int _timedNumAcquisitions;
        private bool _timedSwitchOff;
        private int _linearNumSamples;
        /// <summary>
        /// Stored as given; nothing ensures a step above zero, so 0 or a negative value is kept
        /// unchanged.
        /// </summary>
        private double _pressureStep;
        private double _measureForSec;
        private double _trigger;
        private string _monitoringTimeout;
        private string _burstStartTime;
        private string _burstTimeInterval;
        private int _burstNumCycles;
        private int _burstNumSamples;
        /// <summary>
        /// A string, unlike the numeric rosette fields below it, so whatever text is passed is
        /// stored without conversion.
        /// </summary>
        private string _rosetteTimeFactor;
        /// <summary>
        /// The bottle count and the bottle-fire value are separate ints that are not checked
        /// against each other, so a RosetteBottleFire of 5 with a RosetteNumBottles of 3 is stored
        /// as is.
        /// </summary>
        private int _rosetteNumBottles;
        private int _rosetteBottleFire;
        private double _rosetteReverseDepth;
        private double _rosetteDepthStep;


        public bool IsUtcTime
        {
            get { return _isUtcTime; }
            set { _isUtcTime = value; }
        }

        public string TimedStartTime
        {
            get { return _timedStartTime; }
            set { _timedStartTime = value; }
        }
        public string TimedTimeInterval
        {
            get { return _timedTimeInterval; }
            set { _timedTimeInterval = value; }
        }

        public int TimedNumSamples
        {
            get { return _timedNumSamples; }
            set { _timedNumSamples = value; }
        }

        public int TimedNumAcquisitions
        {
            get { return _timedNumAcquisitions; }
            set { _timedNumAcquisitions = value; }
        }


        public bool TimedSwitchOff
        {
            get { return _timedSwitchOff; }
            set { _timedSwitchOff = value; }
        }


        public int LinearNumSamples
        {
            get { return _linearNumSamples; }
            set { _linearNumSamples = value; }
        }


        public Double PressureStep
        {
            get { return _pressureStep; }
            set { _pressureStep = value; }
        }


        public double MeasureForSec
        {
            get { return _measureForSec; }
            set { _measureForSec = value; }
        }
        public double Trigger
        {
            get { return _trigger; }
            set { _trigger = value; }
        }


        public string MonitoringTimeout
        {
            get { return _monitoringTimeout; }
            set { _monitoringTimeout = value; }
        }


        public string BurstStartTime
        {
            get { return _burstStartTime; }
            set { _burstStartTime = value; }
        }


        public string BurstTimeInterval
        {
            get { return _burstTimeInterval; }
            set { _burstTimeInterval = value; }
        }

        public int BurstNumCycles
        {
            get { return _burstNumCycles; }
            set { _burstNumCycles = value; }
        }

        public int BurstNumSamples
        {
            get { return _burstNumSamples; }
            set { _burstNumSamples = value; }
        }

        public string RosetteTimeFactor
        {
            get { return _rosetteTimeFactor; }
            set { _rosetteTimeFactor = value; }
        }

        public int RosetteNumBottles
        {
            get { return _rosetteNumBottles; }
            set { _rosetteNumBottles = value; }
        }


        public int RosetteBottleFire
        {
            get { return _rosetteBottleFire; }
            set { _rosetteBottleFire = value; }
        }


        public double RosetteReverseDepth
        {
            get { return _rosetteReverseDepth; }
            set { _rosetteReverseDepth = value; }
        }


        public double RosetteDepthStep
        {
            get { return _rosetteDepthStep; }
            set { _rosetteDepthStep = value; }
        }


        /// <summary>
        /// Parameters follow field order, with typeOfTime first in place of IsUtcTime. Many
        /// neighbouring parameters share a type, as in the runs of ints and strings, so a
        /// positional call that swaps two of them compiles and stores each in the other's field.
        /// </summary>
        public UnattendedCastData(string typeOfTime, string TimedStartTime, string TimedTimeInterval, int TimedNumSamples, int TimedNumAcquisitions, bool TimedSwitchOff, int LinearNumSamples, double PressureStep,
                                    double MeasureForSec, double Trigger, string MonitoringTimeout, string BurstStartTime, string BurstTimeInterval, int BurstNumCycles, int BurstNumSamples, string RosetteTimeFactor, int RosetteNumBottles,
                                    int RosetteBottleFire, double RosetteReverseDepth, double RosetteDepthStep)
        {
            // The match ignores case: "UTC" or "utc" give true, while "Local" or an empty string
            // give false. A null typeOfTime throws NullReferenceException before any other field
            // is set.
            _isUtcTime = ((typeOfTime.ToUpper() == "UTC"));

            _timedStartTime = TimedStartTime;
            _timedTimeInterval = TimedTimeInterval;
            _timedNumSamples = TimedNumSamples;
            _timedNumAcquisitions = TimedNumAcquisitions;
            _timedSwitchOff = TimedSwitchOff;
            _linearNumSamples = LinearNumSamples;
            _pressureStep = PressureStep;
            _measureForSec = MeasureForSec;
            _trigger = Trigger;
            _monitoringTimeout = MonitoringTimeout;
            _burstStartTime = BurstStartTime;
            _burstTimeInterval = BurstTimeInterval;
            _burstNumCycles = BurstNumCycles;
            _burstNumSamples = BurstNumSamples;
            _rosetteTimeFactor = RosetteTimeFactor;
            _rosetteNumBottles = RosetteNumBottles;
            _rosetteBottleFire = RosetteBottleFire;
            _rosetteReverseDepth = RosetteReverseDepth;
            _rosetteDepthStep = RosetteDepthStep;
        }
    }
}
