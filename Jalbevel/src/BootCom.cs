/*
 * Owns one serial port at 57600 baud, 8 data bits, no parity and one stop bit, writes raw bytes or
 * text to it, and turns incoming bytes into events for registered listeners. A constructor opens
 * either a named port or the first port in the sorted list of names that opens, then subscribes
 * the receive handler. Received bytes are read in one of two modes chosen by ResetSerialComHost:
 * single status characters (ACK, NAK, DC1) or framed records checked by checksum. Both modes share
 * recordInList and the two state fields, which ResetSerialComHost resets together with the port
 * buffers before each exchange.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO.Ports;


namespace Jalbevel
{
    class BootCom: IEventPublisher, IDisposable
    {
        private delegate void MyBootComEventHandler(IEventPublisher publisher, PublisherListenerEventArgs args);

        /// <summary>
        /// Raised through NotifyListeners, where each registered listener's OnNotification has been
        /// added as a handler.
        /// </summary>
        private event MyBootComEventHandler BootComEvent;
        private string portName;


        /// <summary>
        /// Bytes of the record being assembled, from the leading '&gt;' through the checksum; the
        /// same list is reused for every record.
        /// </summary>
        private List<byte> recordInList;
        /// <summary>
        /// Bytes still to read in the current record, loaded from the two count bytes (low byte
        /// first); the count includes the checksum.
        /// </summary>
        private UInt16 uirecordBytesRemaining;
        private SerialPort sp;

        /// <summary>
        /// Record bytes arrive in this order: '&gt;', type, count low, count high, data, checksum.
        /// </summary>
        enum RecordState{ START= 0, TYPE= 1, COUNT1= 2, COUNT2= 3, DATA= 4, CHECKSUM= 5}
        /// <summary>
        /// ACK mode expects single status characters, and RECORD mode expects a framed record.
        /// </summary>
        enum ResponseState{ACK= 0, RECORD= 1}
        
        private RecordState recordState;
        private ResponseState responseState;

        public BootCom(object sender)
        {
            bool Starterror = false;
            String[] ComList = SerialPort.GetPortNames();

            ArrayList StringList = new ArrayList();

            foreach (String S in ComList)
            {
                StringList.Add(S.ToUpper());
            }
            // The default ArrayList sort compares whole strings, so for example "COM10" is tried
            // before "COM2".
            StringList.Sort();

            // Stops at the first port that opens, and a failure on one name moves on to the next,
            // so only a failure on the last name tried leaves Starterror set. With no port names
            // the loop never runs and no exception is thrown.
            foreach (string s in StringList)
            {
                try
                {
                    sp = new SerialPort(s, 57600, Parity.None, 8, StopBits.One);
                    sp.NewLine = "\r";
                    sp.Encoding = Encoding.GetEncoding(20127); // 7 bit Ascii

                    sp.Open();
                    // The handler is attached only after Open succeeds, so a failed attempt leaves
                    // no subscription behind.
                    sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);
                    portName = s;
                    responseState = ResponseState.ACK;
                    recordState = RecordState.START;
                    recordInList = new List<byte>();
                    Starterror = false;
                    break;
                }
                catch (InvalidOperationException) { Starterror = true; }
                catch (ArgumentOutOfRangeException) { Starterror = true; }
                catch (ArgumentException) { Starterror = true; }
                catch (System.IO.IOException) { Starterror = true; }
                catch (UnauthorizedAccessException) { Starterror = true; }
            }
            // Each of the caught failure types becomes the same plain Exception, so callers cannot
            // tell which one happened.
            if (Starterror == true) throw new Exception("no port available");

        }
        /// <summary>
        /// Opens only the given port, with the same settings as the scanning constructor, and
        /// reports any open failure as "no port available".
        /// </summary>
        public BootCom(object sender, string mycom)
        {
            bool Starterror = false;
            try
            {
                sp = new SerialPort(mycom, 57600, Parity.None, 8, StopBits.One);
                sp.NewLine = "\r";
                sp.Encoding = Encoding.GetEncoding(20127); // 7 bit Ascii

                sp.Open();
                sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);
                portName = mycom;
                responseState = ResponseState.ACK;
                recordState = RecordState.START;
                recordInList = new List<byte>();
            }
            catch (InvalidOperationException) { Starterror = true; }
            catch (ArgumentOutOfRangeException) { Starterror = true; }
            catch (ArgumentException) { Starterror = true; }
            catch (System.IO.IOException) { Starterror = true; }
            catch (UnauthorizedAccessException) { Starterror = true; }
            if (Starterror == true) throw new Exception("no port available");

        }



        public String PortName
        {
            get
            {
                return portName;
            }
        }
        /// <summary>
        /// Removing with a new delegate works because delegates compare equal by target and method.
        /// Pair this with RegisterSerialComHost: the constructor already subscribes, so registering
        /// without a prior removal adds a second subscription and every receive event runs the
        /// parser twice.
        /// </summary>
        public void UnRegisterSerialComHost()
        {
            sp.DataReceived -= new SerialDataReceivedEventHandler(sp_DataReceived);

        }
        public void RegisterSerialComHost()
        {
            sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);
        }
        /// <summary>
        /// Discards unread input before closing and ignores any SystemException from either call,
        /// so closing a closed or lost port does not throw.
        /// </summary>
        public void ClosePort()
        {
            try
            {
                if (sp.IsOpen)sp.DiscardInBuffer();
                sp.Close();
            }
            catch (SystemException){}
        }
        /// <summary>
        /// Reopens the same port object with its existing settings, and reports open failures as
        /// "no port available".
        /// </summary>
        public void OpenPort()
        {
            bool Starterror = false;
            try
            {
                if (!sp.IsOpen)sp.Open();
            }
            catch (InvalidOperationException) { Starterror = true; }
            catch (ArgumentOutOfRangeException) { Starterror = true; }
            catch (ArgumentException) { Starterror = true; }
            catch (System.IO.IOException) { Starterror = true; }
            catch (UnauthorizedAccessException) { Starterror = true; }
            if (Starterror == true) throw new Exception("no port available");
        }

        public bool IsOpen()
        {
            return sp.IsOpen;
        }

        /// <summary>
        /// Announces the port's name only while it is open; when the port is closed no event is
        /// sent.
        /// </summary>
        public void NotifyPort()
        {
            PublisherListenerEventArgs args = new PublisherListenerEventArgs();
            if (sp.IsOpen)
            {
                args.EventID = (int)PublisherListenerPrivateEvents.GeneralEvents.PortOpen;
                args.EventFormattedData = sp.PortName;
                NotifyListeners(args);
            }
        }
        /// <summary>
        /// Sends the bytes as they are, with no text encoding, and does not catch exceptions from
        /// the port.
        /// </summary>
        public void WriteBytes(List<byte> bytelist)
        {
            Byte[] WriteBuffer = bytelist.ToArray();
            sp.Write(WriteBuffer, 0, WriteBuffer.Length);
        }
        public void WriteChar(char c)
        {
            try
            {
                sp.Write(c.ToString());
            }
            catch (InvalidOperationException)
            {
                throw new Exception("failed");
            }
        }
        public void WriteString(string s)
        {
            try
            {
                sp.Write(s);
            }
            catch (InvalidOperationException)
            {
                throw new Exception("failed");
            }
        }
        /// <summary>
        /// Appends NewLine, which both constructors set to a carriage return.
        /// </summary>
        public void WriteLineString(string s)
        { 
            try
            {
                sp.WriteLine(s);
            }
            catch (InvalidOperationException)
            {
                throw new Exception("failed");
            }
        }
        /// <summary>
        /// Call this before each exchange. It drops stale bytes from both port buffers and any
        /// half-built record, and sets the receive mode to RECORD when a record reply is expected
        /// and to ACK otherwise.
        /// </summary>
        public void ResetSerialComHost(bool bRecordExpected)
        {
            sp.DiscardInBuffer();
            sp.DiscardOutBuffer();
            recordInList.Clear();
            responseState = (bRecordExpected)?ResponseState.RECORD:ResponseState.ACK;  
            recordState = RecordState.START;
        }
        // IEventPublisher stuff
        public void RegisterListener(IEventListener listener)
        {
            BootComEvent += new MyBootComEventHandler(listener.OnNotification);
            Console.WriteLine(listener.ToString() + " registered");
        }
        public void UnRegisterListener(IEventListener listener)
        {
            BootComEvent -= new MyBootComEventHandler(listener.OnNotification);
            Console.WriteLine(listener.ToString() + " unregistered");
        }
        public void NotifyListeners(PublisherListenerEventArgs args)
        {
            // Listeners run synchronously on the calling thread; for receive events this is the
            // serial port's event thread, not the UI thread.
            if (BootComEvent != null) BootComEvent(this, args); 
        }
        //end IEventPublisher stuff


//### IDisposable Members ###
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path closes the port, and the finalizer path touches no
        /// managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
           if(disposing)
            {
                sp.Close();
                sp.Dispose();
                Console.WriteLine("BootCom disposed - sp closed");
            }
        }

        ~BootCom()
        {
            Dispose(false);
        }

//### End IDisposable Members ###

        //this event handler deals with the responses from the Boot Host
        private void sp_DataReceived(object sender, SerialDataReceivedEventArgs e)
        { 
            byte b;

            PublisherListenerEventArgs args = new PublisherListenerEventArgs();
            // Bytes that arrive after the port has been closed are ignored.
            if(!sp.IsOpen)
                return;
            try
            {
                //this state only looks for ACK or NAK or BUSY
                if (responseState == ResponseState.ACK) while (sp.BytesToRead > 0)
                {
                    // ACK mode reads every status byte buffered. An unknown byte discards
                    // everything buffered.
                    b = (byte)sp.ReadByte();
                    switch (b)
                    {
                        case ConstantData.ControlCharacters.ACK:
                            args.EventID = (int)PublisherListenerPrivateEvents.OnBootComEventTypes.ReceivedChar_ACK;
                            NotifyListeners(args);
                            break;
                        case ConstantData.ControlCharacters.NAK:
                            args.EventID = (int)PublisherListenerPrivateEvents.OnBootComEventTypes.ReceivedChar_NAK;
                            NotifyListeners(args);
                            break;
                        case ConstantData.ControlCharacters.DC1: // BUSY
                            args.EventID = (int)PublisherListenerPrivateEvents.OnBootComEventTypes.ReceivedChar_DC1;
                            NotifyListeners(args);
                            break;
                        default:
                            sp.DiscardInBuffer();
                            break;
                    }
                }
                else while (sp.BytesToRead > 0)
                {
                    // we look for a record, a '>' followed by a byte count of the record
                    b = (byte)sp.ReadByte();
                    // Each byte advances one state. Example: count bytes 0x02, 0x00 move COUNT2 to
                    // DATA, one data byte drops the counter to 1 and moves to CHECKSUM, so the
                    // whole record is '>', type, 0x02, 0x00, data, checksum, six bytes in all.
                    switch (recordState)
                    {
                        case RecordState.START:
                            // Bytes before a '>' are skipped, so the parser resynchronises on the
                            // next record start.
                            if (b == '>')
                            {
                                recordInList.Clear();
                                recordInList.Add(b);
                                recordState = RecordState.TYPE;
                            }
                            break;
                        case RecordState.TYPE:
                            recordInList.Add(b);
                            recordState = RecordState.COUNT1;
                            break;
                        case RecordState.COUNT1:
                            recordInList.Add(b);
                            uirecordBytesRemaining = b;
                            uirecordBytesRemaining &= 0xFF;
                            recordState = RecordState.COUNT2;
                            break;
                        case RecordState.COUNT2:
                            recordInList.Add(b);
                            // Adds the high count byte. Example: 0x10 then 0x01 give 0x0110, which
                            // is 272 bytes after the count, the last of them being the checksum.
                            uirecordBytesRemaining |= (UInt16)(b<<8);
                            // A count of 1 is the checksum alone.
                            recordState = (uirecordBytesRemaining == 1) ? RecordState.CHECKSUM : RecordState.DATA;
                            break;
                        case RecordState.DATA:
                            recordInList.Add(b);
                            if (--uirecordBytesRemaining == 1) 
                                recordState = RecordState.CHECKSUM;
                            break;
                        case RecordState.CHECKSUM:
                            recordInList.Add(b);
                            if (bverifyCheckSum())
                            {
                                args.EventID = (int)PublisherListenerPrivateEvents.OnBootComEventTypes.ReceivedRecordSuccess;
                                // Listeners get this same list object, which is cleared right
                                // after they return, so they must copy what they need during the
                                // call.
                                args.EventByteDataList = recordInList;
                                NotifyListeners(args);
                            }
                            else
                            {
                                args.EventID = (int)PublisherListenerPrivateEvents.OnBootComEventTypes.ReceivedRecordFailed;
                            }
                            recordInList.Clear();
                            recordState = RecordState.START;
                            break;
                    }
                }
            }
            catch (SystemException err)
            {
                // A read failure is logged to the console and ends this pass over the buffered
                // input.
                Console.WriteLine("SerialComHost data receive error {0}{1}", err.Message, err.StackTrace);
            }
        }
        /// <summary>
        /// Adds every byte of the record, including '&gt;' and the checksum, into a byte that wraps
        /// modulo 256. A valid record totals 0xFF because the sender's checksum is the bitwise NOT
        /// of the sum of the bytes before it. Example: '&gt;' 'H' 0x01 0x00 sum to 0x87, the
        /// checksum is 0x78, and the total is 0xFF.
        /// </summary>
        private bool bverifyCheckSum()
        {
            Byte Sum = 0x00;
            foreach (Byte b in recordInList)
            {
                Sum += b;
            }
            if (Sum == 0xFF)
                return true;
            return false;
        }
    }
}
