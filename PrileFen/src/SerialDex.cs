/*
 * Wraps a serial port as a DexInterface, turning its received bytes, carrier-detect changes and
 * three one-shot timers into the GotData, DataLink and TimeOut events. CreateSerialDex builds the
 * port and timers, and Open must be called before Send does anything. The port's receive and
 * pin-change callbacks and the timers' Elapsed callbacks raise the events, so subscribers run on
 * threads other than the caller's. Changing Port or DataRate closes an open port, so Open has to
 * be called again afterwards.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Timers;

namespace PrileFen
{
    public class SerialDex : DexInterface, IDisposable
    {
        /// <summary>
        /// Generates an event when new serial data is recieved, passes the data along with the event.
        /// </summary>
        public event DexInterfaceEvHandler GotData;

        /// <summary>
        /// Generates an event when a timer expires.
        /// </summary>
        public event DexInterfaceTmrEvHandler TimeOut;

        /// <summary>
        /// Generates an event when a data link is established, or dropped
        /// </summary>
        public event DexInterfaceDataLinkEvHandler DataLink;

        /// <summary>
        /// One-shot timers whose intervals come from enuTimeOuts. Each is armed by its StartTmr
        /// method and reports through TimeOut.
        /// </summary>
        System.Timers.Timer m_TmrA;
        System.Timers.Timer m_TmrB;
        System.Timers.Timer m_TmrO;

        System.IO.Ports.SerialPort sdPort;
        /// <summary>
        /// Set only after every resource has been disposed, so a second Dispose call does nothing.
        /// </summary>
        bool m_blDisposed;

        string m_Port;
        int m_DataRate;


        /// <summary>
        /// Opens the port at 9600 baud with DTR and RTS raised, and wires up the handlers. Any
        /// SystemException is swallowed, which can leave sdPort or the timers unassigned.
        /// </summary>
        private void CreateSerialDex(string sPort)
        {
            m_DataRate = 9600;
            m_Port = sPort;
            try
            {
                sdPort = new System.IO.Ports.SerialPort(sPort, m_DataRate);
                // Reads through SerialPort.Read(char[]) decode incoming bytes with this encoding.
                sdPort.Encoding = System.Text.Encoding.GetEncoding(28591);
                sdPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(sdPort_DataReceived);
                sdPort.PinChanged += new SerialPinChangedEventHandler(sdPort_PinChanged);
                sdPort.DtrEnable = true;
                sdPort.RtsEnable = true;

                m_TmrA = new System.Timers.Timer();
                m_TmrA.Enabled = false;
                // With AutoReset false, each timer fires once per Start.
                m_TmrA.AutoReset = false;
                m_TmrA.Interval = (uint)enuTimeOuts.TMR_A;
                m_TmrA.Elapsed += new System.Timers.ElapsedEventHandler(tmrA_Elapsed);

                m_TmrB = new System.Timers.Timer();
                m_TmrB.Enabled = false;
                m_TmrB.AutoReset = false;
                m_TmrB.Interval = (uint)enuTimeOuts.TMR_B;
                m_TmrB.Elapsed += new System.Timers.ElapsedEventHandler(tmrB_Elapsed);

                m_TmrO = new System.Timers.Timer();
                m_TmrO.Enabled = false;
                m_TmrO.AutoReset = false;
                m_TmrO.Interval = (uint)enuTimeOuts.TMR_O;
                m_TmrO.Elapsed += new System.Timers.ElapsedEventHandler(tmrO_Elapsed);
            }
            catch (System.SystemException) { }
        }

        public SerialDex(string sPort)
        {
            try
            {
                CreateSerialDex(sPort);
            }
            catch (System.SystemException) { }
        }

        /// <summary>
        /// When blHwHs is true, RTS/CTS hardware flow control is used instead of none. Unlike the
        /// single-argument constructor, this one does not catch exceptions.
        /// </summary>
        public SerialDex(string sPort, bool blHwHs)
        {
            CreateSerialDex(sPort);
            if (blHwHs)
            {
                sdPort.Handshake = Handshake.RequestToSend;
            }    
        }

        ~SerialDex()
        {
            Dispose(false);
        }

        public bool IsOpen 
        {
            get
            {
                return sdPort.IsOpen;
            }
        }

        /// <summary>
        /// Writes only while the port is open, and a write failure is swallowed. Each character is
        /// cast to a byte, so only its low 8 bits are sent: "A1" goes out as 0x41 0x31. An empty
        /// string writes zero bytes.
        /// </summary>
        public void Send(string sData)
        {
            try
            {
                if (sdPort.IsOpen)
                {
                    byte[] buff = new byte[sData.Length];
                    for (int i = 0; i < sData.Length; i++)
                    {
                        buff[i] = (byte)sData[i];
                    }
                    sdPort.Write(buff, 0, buff.Length);
                }
            }
            catch (System.SystemException) { }
        }

        /// <summary>
        /// Discards any unread input before closing, and does nothing if the port is already
        /// closed.
        /// </summary>
        public void Close()
        {
            try
            {
                if (sdPort.IsOpen)
                {
                    sdPort.ReadExisting();
                    sdPort.Close();
                }
            }
            catch (System.SystemException) { }
        }

        /// <summary>
        /// Returns true if the port is open on return, including when it was open already. Returns
        /// false if opening throws a SystemException.
        /// </summary>
        public bool Open()
        {
            bool blOpen = false;
            try
            {
                if (!sdPort.IsOpen)
                { 
                    sdPort.Open();
                }
                blOpen = sdPort.IsOpen;
            }
            catch (System.SystemException) { }
            return blOpen;
        }

        /// <summary>
        /// Stopping before starting restarts the full interval, so calling this again pushes the
        /// timeout back rather than keeping the earlier deadline.
        /// </summary>
        public void StartTmrA()
        {
            m_TmrA.Stop();
            m_TmrA.Start();
        }

        public void StartTmrB()
        {
            m_TmrB.Stop();
            m_TmrB.Start();
        }

        public void StartTmrO()
        {
            m_TmrO.Stop();
            m_TmrO.Start();
        }

        public void StopTmrA()
        {
            m_TmrA.Stop();
        }

        public void StopTmrB()
        {
            m_TmrB.Stop();
        }

        public void StopTmrO()
        {
            m_TmrO.Stop();
        }

        #region Implement IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// All work happens only when blDisposing is true, so a call from the finalizer with false
        /// releases nothing. If a Dispose call throws, m_blDisposed stays false and a later call
        /// tries again.
        /// </summary>
        protected virtual void Dispose(bool blDisposing)
        {
            try
            {
                if (!this.m_blDisposed)
                {
                    if (blDisposing)
                    {
                        if (sdPort.IsOpen)
                        {
                            sdPort.Close();
                        }
                        sdPort.Dispose();
                        m_TmrA.Dispose();
                        m_TmrB.Dispose();
                        m_TmrO.Dispose();
                        this.m_blDisposed = true;
                    }
                }
            }
            catch (System.SystemException) { }
        }
        #endregion //Implement IDisposable

        /// <summary>
        /// Reacts only to carrier-detect changes. The current CDHolding state picks CONNECTED or
        /// DISCONNECTED, and other pin changes are ignored.
        /// </summary>
        private void sdPort_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            try
            {
                if (e.EventType == SerialPinChange.CDChanged)
                {
                    if (DataLink != null)
                    {
                        if (sdPort.CDHolding)
                            DataLink(this, new DexInterfaceDataLinkArgs(enuDataLinkStates.CONNECTED));
                        else
                            DataLink(this, new DexInterfaceDataLinkArgs(enuDataLinkStates.DISCONNECTED));
                    }
                }
            }
            catch (System.SystemException) { }
        }

        /// <summary>
        /// Runs on a thread owned by the SerialPort. The buffer is sized from BytesToRead and read
        /// in one call, and the characters are passed to GotData even when nobody is subscribed to
        /// the event.
        /// </summary>
        void sdPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                char[] rcvDat = new char[sdPort.BytesToRead];
                sdPort.Read(rcvDat, 0, rcvDat.Length);

                if (GotData != null)
                {
                    GotData(this, new DexInterfaceEvArgs(rcvDat));
                }
            }
            catch (System.SystemException) { }
        }

        /// <summary>
        /// Stopping here keeps the timer idle until StartTmrA is called again. The enuTimers value
        /// tells a shared TimeOut handler which timer expired.
        /// </summary>
        void tmrA_Elapsed(object sender, ElapsedEventArgs e)
        {
            m_TmrA.Stop();
            if (TimeOut != null)
            {
                TimeOut(this, new DexInfterfaceTmrArgs(enuTimers.TMR_A, "Response TimeOut"));
            }
        }

        void tmrB_Elapsed(object sender, ElapsedEventArgs e)
        {
            m_TmrB.Stop();
            if (TimeOut != null)
            {
                TimeOut(this, new DexInfterfaceTmrArgs(enuTimers.TMR_B, "Inter Char TimeOut"));
            }
        }

        void tmrO_Elapsed(object sender, ElapsedEventArgs e)
        {
            m_TmrO.Stop();
            if (TimeOut != null)
            {
                TimeOut(this, new DexInfterfaceTmrArgs(enuTimers.TMR_O, "Session TimeOut"));
            }
        }

        public string Port
        {
            get { return m_Port; }
            // Closes an open port first, because the port name cannot be changed while the port is
            // open. The port is not reopened.
            set
            {
                m_Port = value;
                if (sdPort.IsOpen)
                { 
                    sdPort.Close();
                }
                sdPort.PortName = m_Port; 
            }
         }
  
        public int DataRate
        {
            get { return m_DataRate; }
            // Like Port, this closes an open port and leaves it closed. The new rate applies from
            // the next Open.
            set
            {
                m_DataRate = value;
                if (sdPort.IsOpen)
                { 
                    sdPort.Close();
                }
                sdPort.BaudRate = m_DataRate;
            }
        }
     }
}
