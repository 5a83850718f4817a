/*
 * Holds one serial-port configuration as strings and turns parity, flow control and stop bits into
 * System.IO.Ports enums on request. Each Get method matches the exact upper-case spelling stored
 * here and falls back to a default for anything else, including null, so an unexpected setting
 * gives a default instead of an exception.
 */
namespace WpfTerminal.Model.DataModel
{
    public class SerialPortSetupData
    {

        private string _port;
        private string _baudrate;
        private string _databit;
        private string _stopbit;
        private string _parity;
        private string _flowcontrol;
        private string _dtrSignal;


        public string Port { get => _port; set => _port = value; }
        /// <summary>
        /// Baudrate and Databit have no converter in this class and stay strings.
        /// </summary>
        public string Baudrate { get => _baudrate; set => _baudrate = value; }
        public string Databit { get => _databit; set => _databit = value; }
        public string Stopbit { get => _stopbit; set => _stopbit = value; }
        public string Parity { get => _parity; set => _parity = value; }
        public string Flowcontrol { get => _flowcontrol; set => _flowcontrol = value; }
        public string DTRSignal { get => _dtrSignal; set => _dtrSignal = value; }
        /// <summary>
        /// Values are stored as given, with no check that they are among the spellings the Get
        /// methods accept.
        /// </summary>
        public SerialPortSetupData(string port, string baudrate, string databit, string stopbit, string parity, string flowcontrol, string dtrSignal)
        {
            _port = port;
            _baudrate = baudrate;
            _databit = databit;
            _stopbit = stopbit;
            _parity = parity;
            _flowcontrol = flowcontrol;
            _dtrSignal = dtrSignal;
        }

        public System.IO.Ports.Parity GetParity()
        {
            System.IO.Ports.Parity parity = System.IO.Ports.Parity.None;
            // Matching is case-sensitive, so "even" or any unlisted word gives None.
            switch (_parity)
            {
                case "NONE":
                    parity = System.IO.Ports.Parity.None;
                    break;
                case "EVEN":
                    parity = System.IO.Ports.Parity.Even;
                    break;
                case "ODD":
                    parity = System.IO.Ports.Parity.Odd;
                    break;
            }
            return parity;
        }

        public System.IO.Ports.Handshake GetFlowControl()
        {
            System.IO.Ports.Handshake flowControl = System.IO.Ports.Handshake.None;
            switch (_flowcontrol)
            {
                case "NONE":
                    flowControl = System.IO.Ports.Handshake.None;
                    break;
                // "HW" maps to RTS/CTS hardware handshaking and "SW" to XON/XOFF software
                // handshaking. Any other string leaves None.
                case "HW":
                    flowControl = System.IO.Ports.Handshake.RequestToSend;
                    break;
                case "SW":
                    flowControl = System.IO.Ports.Handshake.XOnXOff;
                    break;
            }
            return flowControl;
        }

        public System.IO.Ports.StopBits GetStopBits()
        {
            System.IO.Ports.StopBits stopbit = System.IO.Ports.StopBits.One;
            // Only "1" and "2" are recognised, so a value like "1.5" falls back to One.
            switch (_stopbit)
            {
                case "1":
                    stopbit = System.IO.Ports.StopBits.One;
                    break;
                case "2":
                    stopbit = System.IO.Ports.StopBits.Two;
                    break;
            }
            return stopbit;
        }
    }
}
