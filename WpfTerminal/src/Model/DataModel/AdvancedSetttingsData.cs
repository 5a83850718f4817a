/*
 * Holds the numeric tuning values for the terminal's communication and display as a plain mutable
 * record. The constructor fills every field from its argument, and each property reads or writes
 * one field with no checks. Of these values, only MaxSerialAnswerTime is read elsewhere in this
 * code: SerialPortObject copies it into SerialPort.ReadTimeout each time a port object is built.
 */
namespace WpfTerminal.Model.DataModel
{
    public class AdvancedSetttingsData
    {
        /// <summary>
        /// Copied into SerialPort.ReadTimeout, which counts milliseconds, by the SerialPortObject
        /// constructor. A port that already exists keeps the value it got, so a change here reaches
        /// only ports created afterwards.
        /// </summary>
        private int _maxSerialAnswerTime;
        private int _repeatCommandRetry;
        private int _maxVisualizedLines;
        private int _delayBetweenRetry;
        private int _delayRetryComPortReconnect;
        private int _timeoutComPortReConnect;
        private int _timeoutBsRepeat;
        private int _timeoutBsIcon;

        public int MaxSerialAnswerTime
        {
            get
            {
                return _maxSerialAnswerTime;
            }
            set
            {
                _maxSerialAnswerTime = value;
            }
        }

        public int RepeatCommandRetry
        {
            get
            {
                return _repeatCommandRetry;
            }
            set
            {
                _repeatCommandRetry = value;
            }
        }

        public int MaxVisualizedLines
        {
            get
            {
                return _maxVisualizedLines;
            }
            set
            {
                _maxVisualizedLines = value;
            }
        }

        public int DelayBetweenRetry
        {
            get
            {
                return _delayBetweenRetry;
            }
            set
            {
                _delayBetweenRetry = value;
            }
        }

        public int DelayRetryComPortReconnect
        {
            get
            {
                return _delayRetryComPortReconnect;
            }
            set
            {
                _delayRetryComPortReconnect = value;
            }
        }

        public int TimeoutComPortReConnect
        {
            get
            {
                return _timeoutComPortReConnect;
            }
            set
            {
                _timeoutComPortReConnect = value;
            }
        }

        public int TimeoutBsRepeat
        {
            get
            {
                return _timeoutBsRepeat;
            }
            set
            {
                _timeoutBsRepeat = value;
            }
        }

        public int TimeoutBsIcon
        {
            get
            {
                return _timeoutBsIcon;
            }
            set
            {
                _timeoutBsIcon = value;
            }
        }

        /// <summary>
        /// Arguments map one-to-one onto fields in the order given. No range check is made, so zero
        /// or negative values are stored as passed, and any meaning they have is left to the code
        /// that reads them.
        /// </summary>
        public AdvancedSetttingsData(int maxSerialAnswerTime,
                                    int repeatCommandRetry,
                                    int maxVisualizedLines,
                                    int delayBetweenRetry,
                                    int delayRetryComPortReconnect,
                                    int timeoutComPortReConnect,
                                    int timeoutBsRepeat,
                                    int timeoutBsIcon)
        {
            _maxSerialAnswerTime = maxSerialAnswerTime;
            _repeatCommandRetry = repeatCommandRetry;
            _maxVisualizedLines = maxVisualizedLines;
            _delayBetweenRetry = delayBetweenRetry;
            _delayRetryComPortReconnect = delayRetryComPortReconnect;
            _timeoutComPortReConnect = timeoutComPortReConnect;
            _timeoutBsRepeat = timeoutBsRepeat;
            _timeoutBsIcon = timeoutBsIcon;
        }

    }
}
