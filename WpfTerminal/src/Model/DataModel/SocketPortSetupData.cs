/*
 * Holds the address and port a socket connection uses, both as strings.
 */
namespace WpfTerminal.Model.DataModel
{
    public class SocketPortSetupData
    {
        private string _ipPort;
        private string _ipAddress;

        public string IPPort
        {
            get
            {
                return _ipPort;
            }
            set
            {
                _ipPort = value;
            }
        }

        public string IPAddress
        {
            get
            {
                return _ipAddress;
            }
            set
            {
                _ipAddress = value;
            }
        }

        /// <summary>
        /// Arguments come as address then port, the reverse of field order. The port stays text
        /// here; SocketPortObject.Open parses it with Int32.Parse when it connects.
        /// </summary>
        public SocketPortSetupData(string ipAddress, string ipPort)
        {
            this._ipPort = ipPort;
            this._ipAddress = ipAddress;
        }


    }
}
