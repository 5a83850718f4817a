/*
 * Reduces a time-type choice to one flag that says whether probe time is UTC.
 */
using System;
using System.Windows;

namespace WpfTerminal.Model.DataModel
{
    public class ProbeSetTimeData
    {
        private bool _isUtcTime;
        public bool IsUtcTime
        {
            get
            {
                return _isUtcTime;
            }
            set
            {
                _isUtcTime = value;
            }
        }

        /// <summary>
        /// The match ignores case: "utc" or "Utc" give true, and any other text gives false. A null
        /// argument throws NullReferenceException from ToUpper.
        /// </summary>
        public ProbeSetTimeData( string typeOfTime)
        {
            _isUtcTime = (typeOfTime.ToUpper() == "UTC");
        }


    }
}
