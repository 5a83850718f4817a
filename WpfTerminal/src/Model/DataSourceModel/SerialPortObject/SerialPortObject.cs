/*
 * Wraps a SerialPort as a DataSourceBase. The constructor builds and configures the port from
 * setup data, Open and Close attach and detach an error handler around opening and closing the
 * port, and reads and writes pass straight through to it. Reads turn any failure into an empty
 * string, while writes let failures reach the caller.
 */
using System;
using System.IO.Ports;
using System.Text;
using WpfTerminal.Model.DataModel;
using WpfTerminal.ViewModel;
using WpfTerminal.Constants;

namespace WpfTerminal.Model.DataSourceModel.SerialPortObject
{
     public class SerialPortObject : DataSourceBase
    {
        public SerialPortObject(SerialPortSetupData serialData) : base()
        {
            // Int32.Parse throws FormatException on non-numeric baud-rate or data-bit text. DTR is
            // enabled only for the exact text "TRUE", so "true" leaves it off. ReadTimeout is
            // copied once here, so later settings changes do not reach this port.
            DataSourcePort = new SerialPort(serialData.Port, Int32.Parse(serialData.Baudrate), serialData.GetParity(), Int32.Parse(serialData.Databit), serialData.GetStopBits());
            ((SerialPort)DataSourcePort).Handshake = serialData.GetFlowControl();
            ((SerialPort)DataSourcePort).DtrEnable = serialData.DTRSignal == "TRUE";
            ((SerialPort)DataSourcePort).Encoding = Encoding.ASCII;
            ((SerialPort)DataSourcePort).ReadTimeout = MainViewModel.configuration.AdvancedSettings.MaxSerialAnswerTime;
            ((SerialPort)DataSourcePort).WriteTimeout = CONSTANTS.MAXWRITECHARTIME;
            ((SerialPort)DataSourcePort).ReadBufferSize = CONSTANTS.RXBUFFERSIZE;
        }

        protected override bool Open()
        {
            try
            {
                // If the port is already open, the call returns true without adding the handler
                // again, so repeated calls keep one subscription.
                if (!IsOpen)
                {
                    ((SerialPort)DataSourcePort).ErrorReceived += new SerialErrorReceivedEventHandler(SerialPortObject_ErrorReceived);  //delegato
                    ((SerialPort)DataSourcePort).Open();
                    IsOpen = true;
                }
            }
            catch
            {
                // The handler comes off again, so a later Open adds it only once.
                ((SerialPort)DataSourcePort).ErrorReceived -= new SerialErrorReceivedEventHandler(SerialPortObject_ErrorReceived);
                if (IsOpen)
                    IsOpen = false;
            }

            return IsOpen;
        }

        protected override void Close()
        {
            try
            {
                // If this or a later step throws, the rest of the block is skipped and the catch
                // only clears IsOpen.
                base.Close();
                IsOpen = false;
                ((SerialPort)DataSourcePort).ErrorReceived -= new SerialErrorReceivedEventHandler(SerialPortObject_ErrorReceived); ;
                ((SerialPort)DataSourcePort).Close();
            }
            catch
            {
                IsOpen = false;
            }
        }

        /// <summary>
        /// Discards buffered input after a reported line error, holding _thisLock while it does so,
        /// and swallows any exception so none escapes the port's event thread.
        /// </summary>
        private void SerialPortObject_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            try
            {
                lock (_thisLock)
                {
                    (sender as SerialPort).ReadExisting();
                }
            }
            catch (Exception)
            {
            }
        }

        protected override string ReadLine()
        {
            try
            {
                // The catch maps a ReadTimeout timeout, or any other failure, to an empty string,
                // which is the same result as an empty line.
                return ((SerialPort)DataSourcePort).ReadLine();
            }
            catch
            {
                return string.Empty;
            }
        }

        protected override string ReadExisting()
        {

            try
            {
                // Returns what is already buffered without waiting; an empty string means either
                // no data or a failure.
                return ((SerialPort)DataSourcePort).ReadExisting();
            }
            catch
            {
                return string.Empty;
            }
        }

        protected override void Write(byte[] buffer, int offset, int count)
        {
            try
            {
                ((SerialPort)DataSourcePort).Write(buffer, offset, count);
            }
            catch
            {
                // As the socket's write does, so SendDeviceCommand reports the command as not sent.
                throw;
            }
        }


    }
}
