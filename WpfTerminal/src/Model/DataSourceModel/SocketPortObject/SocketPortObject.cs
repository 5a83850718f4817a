/*
 * Wraps a TcpClient as a DataSourceBase. The constructor sets socket options, Open connects and
 * keeps the network stream, and the read overrides pull text from that stream either line by line
 * or as whatever is waiting. Read failures come back as plain exceptions that carry only the
 * original message, and Close disposes the stream before closing the client.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using WpfTerminal.Model.DataModel;
using WpfTerminal.Constants;

namespace WpfTerminal.Model.DataSourceModel.SocketPortObject
{
    public class SocketPortObject : DataSourceBase
    {
        /// <summary>
        /// Null until Open connects, and null again after Close or a failed Open. While it is null,
        /// ReadLine and ReadExisting return an empty string, and Write throws
        /// NullReferenceException.
        /// </summary>
        Stream _stream;
        SocketPortSetupData _socketData;
        
        public SocketPortObject(SocketPortSetupData socketData) : base()
        {
            // Options are set before connecting. NoDelay sends short commands at once instead of
            // holding them back to join later writes.
            DataSourcePort = new TcpClient();
            ((TcpClient)DataSourcePort).ReceiveTimeout = CONSTANTS.MAXSOCKETANSWERTIME;
            ((TcpClient)DataSourcePort).SendTimeout = CONSTANTS.MAXWRITECHARTIME;
            ((TcpClient)DataSourcePort).ExclusiveAddressUse = true;
            ((TcpClient)DataSourcePort).NoDelay = true;
            ((TcpClient)DataSourcePort).ReceiveBufferSize = CONSTANTS.RXBUFFERSIZE;

            _socketData = socketData;
        }

        protected override bool Open()
        {
            try
            {
                // Int32.Parse of the port text and Connect both throw, on bad input or a refused
                // connection; the catch turns either into a false return.
                if (!IsOpen)
                {
                    ((TcpClient)DataSourcePort).Connect(_socketData.IPAddress, Int32.Parse(_socketData.IPPort));
                    _stream = ((TcpClient)DataSourcePort).GetStream();
                    IsOpen = true;
                }
            }
            catch
            {
                if (IsOpen)
                    IsOpen = false;

                if(_stream!= null)
                {
                    _stream.Flush();
                    _stream.Dispose();
                    _stream = null;
                }
            }

            return IsOpen;
        }

        protected override void Close()
        {
            base.Close();

            IsOpen = false;

            if (_stream != null)
            {
                _stream.Flush();
                _stream.Dispose();
                _stream = null;
            }

            ((TcpClient)DataSourcePort).Close();
        }

        protected override string ReadLine()
        {
            return SocketReadLine(_stream);
        }

        protected override string ReadExisting()
        {
            return SocketReadExisting(_stream);
        }

        string SocketReadLine(Stream stream)
        {
            string sRead = string.Empty;

            try
            {                

                if (stream != null)
                {
                    bool termination = false;
                    byte[] data = new byte[1];
                    // Bytes are read one at a time, and each becomes the char with the same code.
                    // A '\n' ends the line and is dropped, so "OK\r\n" yields "OK\r".
                    do
                    {
                        // Read returns 0 once the peer closes: a line cut short by that throws,
                        // as a timeout does.
                        while (stream.Read(data, 0, 1) > 0)
                        {
                            if (Convert.ToChar(data[0]) == '\n')
                            {
                                termination = true;
                                break;
                            }

                            sRead += Convert.ToChar(data[0]).ToString();
                        }
                        if (!termination) throw new IOException("connection closed");
                    } while (!termination);
                }
            }
            catch (Exception e)
            {
                // Rethrowing as a plain Exception keeps the message but not the type, so a timeout
                // and a closed connection look the same to the caller.
                throw new Exception(e.Message);
            }

            return sRead;
        }


        string SocketReadExisting(Stream stream)
        {
            string sRead = string.Empty;

            try
            {
                if (stream != null)
                {

                    int bytesToRead = 0;

                    // Available is checked again after each read, so bytes that arrive during
                    // reading are picked up. With nothing pending, the method returns an empty
                    // string at once instead of waiting.
                    while ((bytesToRead = ((TcpClient)DataSourcePort).Available) > 0)
                    {
                        byte[] data = new byte[bytesToRead];
                        stream.Read(data, 0, bytesToRead);

                        // Decoded with Encoding.Default, unlike the byte-to-char conversion in
                        // SocketReadLine.
                        sRead += Encoding.Default.GetString(data, 0, data.Length);
                    }
                }



            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

            return sRead;
        }



        protected override void Write(byte[] buffer, int offset, int count)
        {
            _stream.Write(buffer, offset, count);
        }


    }
}
