using System;
using System.IO.Ports;

namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// Serial port wrapper for serial communication ports, supporting events on KDC connection changes and data transmission with the device.
    /// </summary>
    class KDCDeviceConnection : MarshalByRefObject, IKDCDeviceConnection, IDisposable
    {
        const int SERIALPORT_BAUD_RATE = 115200;
        const int SERIALPORT_DATABITS = 8;
        const int SERIALPORT_STOP_BITS = 1;
        const int SERIALPORT_PARITY = 0;
        const int SERIALPORT_WRITE_TIMEOUT = 500;
        const int SERIALPORT_READ_TIMEOUT = 1000;

        public bool DataProcessCompleted
        {
            get { return this._dataProcessCompleted; }
            set { this._dataProcessCompleted = value; }
        }

        /// <summary>
        /// Starts true so that the first OpenConnection builds the port. It is set back to true by
        /// every dispose.
        /// </summary>
        private volatile bool _isDisposed = true;
        private volatile bool _broadcast = false;
        private SerialPort _serialPort = null;
        /// <summary>
        /// The locks are static, so sends and receives are serialized across all instances, not
        /// just within one connection.
        /// </summary>
        private static object _portTxLock = new object();
        private static object _portRxLock = new object();
        private bool _dataProcessCompleted = true;

        public event DataReceivedEventHandler DataReceived;
        public event KDCConnectionChanged ConnectionChanged;

        public KDCDeviceConnection()
        {
            this._isDisposed = true;
        }

        ~KDCDeviceConnection()
        {
            this.Dispose();
        }

        /// <summary>
        /// Initialize the SerialPort with the comport and add the event handlers for DataReceived
        /// and PinChanged (ex. CTS, DTR, etc)      
        /// </summary>
        /// <param name="comPort">Name of the comport i.e COM3</param>
        private void InitializeSerialPortSettings(string comPort)
        {
            try
            {
                this._serialPort = new SerialPort(comPort);
                this._serialPort.BaudRate = SERIALPORT_BAUD_RATE;
                this._serialPort.DataBits = SERIALPORT_DATABITS;
                this._serialPort.StopBits = StopBits.One;
                this._serialPort.Parity = Parity.None;
                this._serialPort.WriteTimeout = SERIALPORT_WRITE_TIMEOUT;
                this._serialPort.ReadTimeout = SERIALPORT_READ_TIMEOUT;
                this._serialPort.DtrEnable = true;
                this._serialPort.DataReceived += new SerialDataReceivedEventHandler(this.SerialPortDataReceived);
                this._serialPort.PinChanged += new SerialPinChangedEventHandler(this.SerialPortPinChangeReceived);
            }
            catch (Exception)
            {
                // Leaves no port, so OpenConnection returns false.
                this._serialPort = null;
            }
        }

        public bool GetBroadcastFlag()
        {
            return this._broadcast;
        }

        public void SetBroadcastFlag(bool value)
        {
            this._broadcast = value;
        }

        /// <summary>
        /// Open the serial connection on the comPort provided.
        /// </summary>
        /// <param name="comPort">Name of the comport i.e COM3</param>
        /// <returns>True if successful</returns>
        public bool OpenConnection(string comPort)
        {
            bool b = false;
            // A new SerialPort is built only after a dispose. Otherwise the existing port object
            // is reopened.
            if (this._isDisposed == true)
            {
                this.InitializeSerialPortSettings(comPort);
                this._isDisposed = false;
            }

            try
            {
                if (this._serialPort != null)
                {
                    if (!this._serialPort.IsOpen) this._serialPort.Open();
                    // After a 500 ms wait, whatever arrived or was queued during opening is
                    // discarded.
                    System.Threading.Thread.Sleep(SERIALPORT_WRITE_TIMEOUT);
                    this._serialPort.DiscardInBuffer();
                    this._serialPort.DiscardOutBuffer();
                    b = this._serialPort.IsOpen;
                }
            }
            catch (Exception)
            {
                // On an open failure everything is torn down. ConnectionChanged is raised only if
                // the port had been open.
                this.Dispose();
                b = false;
            }

            return b;
        }

        /// <summary>
        /// Check for an open connection.
        /// </summary>
        /// <returns>True if connected</returns>
        public bool IsConnected()
        {
            bool b = false;
            try
            {
                if (this._serialPort != null) b = this._serialPort.IsOpen;
            }
            catch (Exception)
            {
                // A failure while checking the port tears the connection down and reports it as
                // not connected.
                this.Dispose();
            }

            return b;
        }

        /// <summary>
        /// Close the serial port connection
        /// </summary>
        public void CloseConnection()
        {
            this.Dispose();
        }

        /// <summary>
        /// Raise a connection status change event
        /// </summary>
        /// <param name="status"></param>
        public void SetConnectionStatus(int status)
        {
            // Passes any status to listeners, subject to the same broadcast rule as internal
            // changes.
            this.DeviceConnectionChanged(status);
        }

        /// <summary>
        /// Dispose the serial port resources
        /// </summary>
        public void Dispose()
        {
            // Used by CloseConnection and the finalizer. It reports a normal close, not a lost
            // connection.
            this.Dispose(false);
        }

        /// <summary>
        /// Dispose the serial port resources & raise event the the device has been disconnected.
        /// </summary>
        /// <param name="isConnectionLost">True if port communication is disrupted</param>
        private void Dispose(bool isConnectionLost)
        {
            try
            {
                if (this._serialPort != null)
                {
                    // The handlers are detached before closing so that receive or CTS events
                    // cannot run during teardown.
                    this._serialPort.DataReceived -= new SerialDataReceivedEventHandler(this.SerialPortDataReceived);
                    this._serialPort.PinChanged -= new SerialPinChangedEventHandler(this.SerialPortPinChangeReceived);
                    if (this._serialPort.IsOpen)
                    {
                        // Waits up to 2000 ms, in 500 ms steps (at most four sleeps), for queued
                        // output to drain before discarding the rest.
                        int wait = 2000;
                        while (this._serialPort.BytesToWrite > 0 && wait > 0)
                        {
                            System.Threading.Thread.Sleep(SERIALPORT_WRITE_TIMEOUT);
                            wait -= SERIALPORT_WRITE_TIMEOUT;
                        }
                        if (this._serialPort.BytesToWrite > 0) this._serialPort.DiscardOutBuffer();
                        this._serialPort.Dispose();
                        // The event below is raised only after this pause.
                        System.Threading.Thread.Sleep(SERIALPORT_READ_TIMEOUT); //add sleep to ensure port dispose worked

                        // Status is 0 for a normal close and 4 when the connection was lost. It is
                        // raised only if the port was open.
                        int kdcStatus = 0;
                        if (isConnectionLost) { kdcStatus = 4; }
                        DeviceConnectionChanged(kdcStatus);
                    }
                }
            }
            catch (Exception)
            {
                ;
            }
            // The port is reset even if teardown threw, so the next OpenConnection builds a fresh
            // port.
            this._serialPort = null;
            this._isDisposed = true;
        }

        /// <summary>
        /// Send data via serial port
        /// </summary>
        /// <param name="buffer">Array of Bytes to send</param>
        /// <param name="isLegacyCommand">send serial bytes individually - only used with first use command of 0XF0 or 0XF1</param>
        /// <returns>True if serial port write request was successful</returns>
        public bool Write(byte[] buffer, bool isLegacyCommand)
        {
            try
            {
                // Returns false rather than throwing when there is no port, the port is closed, or
                // the buffer is null or empty.
                if (this._serialPort == null) return false;
                if (!this.IsConnected()) return false;
                if (buffer == null) return false;
                if (buffer.Length < 1) return false;

                double timeout = 0;
                int bufferOffset = 0;
                int writeCnt = 0;
                int writeLength = 0;
                int byteCount = 0;
                int x = 0;
                byte[] serialBuffer = null;

                //copy to internal buffer
                byteCount = buffer.Length;
                // Data is sent in chunks of at most 128 bytes, so 300 bytes go out as 128, 128 and
                // 44.
                serialBuffer = new byte[128];

                //wait for pending output, then set the write timeout based on number of bytes to send
                int totalWait = this._serialPort.WriteTimeout;
                // Wait for the driver's output queue to empty in 10 ms steps, for no longer than
                // the current WriteTimeout. If bytes are still queued, the send fails without
                // writing anything.
                while (this._serialPort.BytesToWrite > 0)
                {
                    System.Threading.Thread.Sleep(10);
                    totalWait -= 10;
                    if (totalWait <= 0) { break; }
                }
                if (this._serialPort.BytesToWrite > 0) return false;
                // Integer arithmetic at 10 bits per byte (8 data bits plus start and stop bits) at
                // 115200 baud. For example, 300 bytes gives 3000000 / 115200 = 26 ms, so
                // WriteTimeout becomes 526 ms.
                timeout = (buffer.Length * 10 * 1000) / this._serialPort.BaudRate;
                // The new WriteTimeout stays on the port after this call, so the next call's wait
                // for pending output starts from it.
                this._serialPort.WriteTimeout = (int)timeout + SERIALPORT_WRITE_TIMEOUT;

                //lock the port
                lock (_portTxLock)
                {
                    while (byteCount > 0)
                    {
                        //set the write length
                        if (byteCount > 128) writeLength = 128;
                        else writeLength = byteCount;

                        //copy from the buffer to the serial buffer
                        Buffer.BlockCopy(buffer, bufferOffset, serialBuffer, 0, writeLength);

                        // Each chunk gets up to three attempts, and only a TimeoutException is
                        // retried. A retry rewrites the whole chunk from its start, so bytes that
                        // already went out may be sent again.
                        for (x = 0; x < 3; x++)
                        {
                            try
                            {
                                if (isLegacyCommand)
                                {
                                    //write to the device 1 byte at a time
                                    for (int i = 0; i < writeLength; i++)
                                    {
                                        // The 10 ms pause before every byte means a full 128-byte
                                        // legacy chunk takes at least 1.28 s.
                                        System.Threading.Thread.Sleep(10);
                                        this._serialPort.Write(serialBuffer, i, 1);
                                    }
                                }
                                else
                                {
                                    //write to the device
                                    this._serialPort.Write(serialBuffer, 0, writeLength);
                                }

                                break;
                                //successfull write
                            }
                            catch (TimeoutException) { writeCnt++; }
                            catch (Exception) { return false; }

                            //these two lines will allow for the write to break and fail
                            if (x == 2) return false;
                        }

                        //zero out the serial port buffer
                        for (int i = 0; i < writeLength; i++) serialBuffer[i] = 0x00;

                        //decrement the byte count & inc the index
                        bufferOffset += writeLength;
                        byteCount -= writeLength;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Update serial port data received event handler
        /// </summary>
        /// <param name="sender">SerialPort object</param>
        /// <param name="e">NOT USED</param>
        private void SerialPortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                lock (_portRxLock)
                {
                    SerialPort serialPort = (SerialPort)sender;
                    // Only the bytes available at this moment are read. When none are available,
                    // Read returns 0 and no event is raised.
                    int readCnt = serialPort.BytesToRead;
                    byte[] buffer = new byte[readCnt];
                    int read = serialPort.Read(buffer, 0, readCnt);

                    if (read > 0)
                    {
                        byte[] readBuffer = new byte[read];
                        for (int i = 0; i < read; i++)
                        {
                            readBuffer[i] = buffer[i];
                            buffer[i] = 0x00;
                        }

                        // The bytes are added to the shared buffer before listeners are notified,
                        // so handlers can read them from there. Both steps run inside the receive
                        // lock.
                        KDCRxBuffer.AddBuffer(readBuffer);
                        this.OnDataReceived();
                    }
                }
            }
            catch (Exception)
            {
                ; //allow thread to timeout
            }
        }

        /// <summary>
        /// Handle the CTS pin change event transitions
        /// </summary>
        /// <param name="sender">SerialPort object</param>
        /// <param name="e">Type of transition event (ex. CTS, DTR)</param>
        private void SerialPortPinChangeReceived(object sender, SerialPinChangedEventArgs e)
        {
            try
            {
                SerialPort serialPort = (SerialPort)sender;
                SerialPinChange pinChange = e.EventType;

                switch (pinChange)
                {
                    // Any CTS transition is treated as a lost connection. It tears the port down
                    // and reports status 4 if the port was open.
                    case SerialPinChange.CtsChanged:
                        this.Dispose(true);
                        break;
                }
            }
            catch (Exception)
            {
                ; //allow thread to timeout
            }
        }

        /// <summary>
        /// Raise event that device received serial port data.
        /// </summary>
        private void OnDataReceived()
        {
            try
            {
                if (this.DataReceived != null)
                {
                    DataReceivedEventHandler d = null;
                    Delegate[] l = null;
                    try { l = this.DataReceived.GetInvocationList(); }
                    catch (Exception) { throw; }
                    if (l != null)
                    {
                        // Handlers are called from the newest subscriber back to the oldest. With
                        // broadcast off, only the newest handler is called. A handler that throws
                        // is unsubscribed.
                        for (int i = l.Length - 1; i > -1; i--)
                        {
                            try
                            {
                                d = (DataReceivedEventHandler)l[i];
                                d();
                            }
                            catch (Exception)
                            {
                                this.DataReceived -= d;
                            }

                            // This break comes after the catch, so with broadcast off a throwing
                            // newest handler is removed and no other handler is called.
                            if (!this._broadcast) { break; }
                        }
                    }
                }
            }
            catch (Exception)
            {
                ;
            }
        }

        /// <summary>
        /// Raise event that device connection state has changed
        /// </summary>
        /// <param name="status">Connection status</param>
        private void DeviceConnectionChanged(int status)
        {
            try
            {
                if (this.ConnectionChanged != null)
                {
                    KDCConnectionChanged d = null;
                    Delegate[] l = null;
                    try { l = this.ConnectionChanged.GetInvocationList(); }
                    catch (Exception) { throw; }
                    if (l != null)
                    {
                        for (int i = l.Length - 1; i > -1; i--)
                        {
                            try
                            {
                                d = (KDCConnectionChanged)l[i];
                                d(status);
                            }
                            catch (Exception)
                            {
                                this.ConnectionChanged -= d;
                            }

                            if (!this._broadcast) { break; }
                        }
                    }
                }
            }
            catch (Exception)
            {
                ;
            }
        }
        #region overloads
        /// <summary>
        /// Returning null gives the remoted object no lease, so it stays alive for the life of the
        /// application domain.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
        #endregion
    }
}
