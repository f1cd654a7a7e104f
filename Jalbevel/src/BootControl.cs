/*
 * Reads a firmware file, splits it into checksummed records and sends them to a bootloader on a
 * background thread: a hello record, then each record with retries on NAK, then a reboot record.
 * Replies come back through OnNotification, which stores the event ID in iReply and signals
 * replyEvent; SendAndWait blocks on that signal. Progress and results go to listeners through
 * Notify, which goes silent once Dispose sets bStop. Dispose wakes any waiting send, waits briefly
 * for the worker, then disposes the message and port objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;


namespace Jalbevel
{
    /// <summary>
    /// Sends a firmware file to the bootloader through BootMessage and BootCom on a worker thread
    /// of its own, and reports to its listeners as the 600-range OnBootControlEventTypes.
    /// </summary>
    class BootControl : IEventListener, IEventPublisher, IDisposable
    {
        /// <summary>
        /// Listener handlers are called synchronously on the thread that calls Notify; during
        /// programming that is mostly the worker thread, not the UI thread.
        /// </summary>
        private delegate void MyBootControlEventHandler(IEventPublisher publisher, PublisherListenerEventArgs args);
        private event MyBootControlEventHandler BootControlEvent;

        /// <summary>
        /// How long a record may wait for its reply, in milliseconds; BUSY starts the wait again.
        /// </summary>
        const int ReplyTimeOut = 3000;
        /// <summary>
        /// Counts sends, including the first: NAK, NAK, NAK gives three sends and then failure.
        /// Only NAK causes a resend; a timeout (0) or any other reply ends the loop at once.
        /// </summary>
        const int MaxTries = 3;

        BootCom myBootCom;
        BootMessage myBootMessage;
        Thread worker;
        /// <summary>
        /// OnNotification sets this and SendAndWait waits on it, so exactly one waiting send is
        /// released per stored reply.
        /// </summary>
        AutoResetEvent replyEvent = new AutoResetEvent(false);
        int iReply;
        /// <summary>
        /// Volatile because Dispose writes it from another thread while the worker loop and Notify
        /// read it.
        /// </summary>
        volatile bool bStop;

        /// <summary>
        /// Returns at once; the outcome arrives only as events, such as NoPortAvailable,
        /// FileException, ProgramDonePass or ProgramDoneFail.
        /// </summary>
        public void StartProgramming(string sPort, string sFileName)
        {
            worker = new Thread(delegate() { Program(sPort, sFileName); });
            worker.IsBackground = true;
            worker.Start();
        }

        private void Program(string sPort, string sFileName)
        {
            try
            {
                // Any exception from the BootCom constructor is reported as NoPortAvailable, and
                // myBootCom stays null.
                myBootCom = new BootCom(this, sPort);
            }
            catch (Exception)
            {
                Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.NoPortAvailable, null, 0);
                return;
            }
            try
            {
                // Registering before NotifyPort lets OnNotification forward BootCom's PortOpen
                // event to this class's listeners.
                myBootCom.RegisterListener(this);
                myBootCom.NotifyPort();

                List<List<byte>> records;
                try
                {
                    // Read and split errors, including InvalidDataException from SplitRecords,
                    // land in the inner catch, so listeners get FileException with the message,
                    // not ProgramDoneFail. FileOpen and FileByteCount are already sent before a
                    // bad record is found.
                    byte[] file = File.ReadAllBytes(sFileName);
                    Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.FileOpen, sFileName, 0);
                    Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.FileByteCount, null, file.Length);
                    records = SplitRecords(file);
                }
                catch (SystemException e)
                {
                    Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.FileException, e.Message, 0);
                    return;
                }

                myBootMessage = new BootMessage(myBootCom);
                myBootMessage.RegisterListener(this);
                myBootMessage.BuildRecordMessage((byte)ConstantData.RecordTypes.RECORD_HELLO, 0);
                // The hello must be answered with ReceivedRecordSuccess; an ACK here counts as
                // failure.
                if (SendAndWait(null) != (int)PublisherListenerPrivateEvents.OnBootMessageEventTypes.ReceivedRecordSuccess)
                {
                    Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.RecordCmdFail, null, 0);
                    Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.ProgramDoneFail, null, 0);
                    return;
                }
                Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.RecordCmdSuccess, null, 0);
                // BootMessage empties the port buffers right after the hello reply.
                Thread.Sleep(200);

                // Counts whole record bytes, header and checksum included, but skips disclaimer
                // records. For a file with a 10-byte disclaimer and two 20-byte records,
                // FileByteCount is 50 and progress reports 20, then 40.
                int iSent = 0;
                foreach (List<byte> record in records)
                {
                    int iTry = 0;
                    int iRtn;
                    do
                    {
                        iRtn = SendAndWait(record);
                    }
                    while (iRtn == (int)PublisherListenerPrivateEvents.OnBootMessageEventTypes.ReceivedChar_NAK && ++iTry < MaxTries);
                    // A failed record sends ProgramDoneFail alone, without RecordCmdFail.
                    if (iRtn != (int)PublisherListenerPrivateEvents.OnBootMessageEventTypes.ReceivedChar_ACK)
                    {
                        Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.ProgramDoneFail, null, 0);
                        return;
                    }
                    iSent += record.Count;
                    Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.ProgramInProgress, null, iSent);
                }

                myBootMessage.BuildRecordMessage((byte)ConstantData.RecordTypes.RECORD_REBOOT, 0);
                if (SendAndWait(null) == (int)PublisherListenerPrivateEvents.OnBootMessageEventTypes.ReceivedChar_ACK)
                {
                    Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.DexRebootSuccess, null, 0);
                    Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.ProgramDonePass, null, 0);
                }
                else
                {
                    Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.DexRebootFailed, null, 0);
                    Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.ProgramDoneFail, null, 0);
                }
            }
            catch (SystemException)
            {
                Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.ProgramDoneFail, null, 0);
            }
        }

        /// <summary>
        /// Sends the built message (record null) or the record, and returns the BootMessage reply
        /// event, or 0 when none came in time.
        /// </summary>
        private int SendAndWait(List<byte> record)
        {
            // Clears any stale signal from an earlier reply so the wait below only sees a reply to
            // this send.
            replyEvent.Reset();
            if (record == null)
            {
                myBootMessage.SendBootMessage();
            }
            else
            {
                myBootMessage.SendBootMessage(record);
            }
            // Each wait lasts up to 3000 ms, and a DC1 reply starts a new wait. For example, DC1
            // at 2.5 s and ACK at 4 s returns ACK. A timeout returns 0, and so does a wake-up
            // caused by Dispose, because bStop is checked after WaitOne.
            while (replyEvent.WaitOne(ReplyTimeOut) && !bStop)
            {
                // 400 BUSY: the bootloader asks for more time.
                if (iReply != (int)PublisherListenerPrivateEvents.OnBootMessageEventTypes.ReceivedChar_DC1)
                {
                    return iReply;
                }
            }
            return 0;
        }

        /// <summary>
        /// Splits the file into records: '&gt;', type, count low, count high, count - 1 data bytes,
        /// checksum; all bytes of a record add up to 0xFF. Disclaimer records are left out.
        /// </summary>
        private static List<List<byte>> SplitRecords(byte[] file)
        {
            List<List<byte>> records = new List<List<byte>>();
            List<byte> bytes = new List<byte>(file);
            int i = 0;
            while (i < bytes.Count)
            {
                // The length is 4 plus a little-endian 16-bit count. Bytes '>', type, 0x03, 0x00
                // give 7 bytes: 4 header bytes, 2 data bytes and a checksum. Fewer than 4 bytes
                // left gives 0.
                int iLength = (i + 4 <= bytes.Count) ? 4 + (bytes[i + 2] | (bytes[i + 3] << 8)) : 0;
                byte Sum = 0;
                // Sum stays 0, and the record is rejected, unless it starts with '>', has a
                // nonzero count and fits in the file. Byte addition wraps modulo 256.
                if (bytes[i] == '>' && iLength > 4 && i + iLength <= bytes.Count)
                {
                    foreach (byte b in bytes.GetRange(i, iLength))
                    {
                        Sum += b;
                    }
                }
                if (Sum != 0xFF)
                {
                    // The message gives the record's starting offset. An empty file yields no
                    // records, so programming goes straight to the reboot record.
                    throw new InvalidDataException(String.Format("Bad record at byte {0}", i));
                }
                // Disclaimer records are still checked and stepped over; they are just not sent.
                if (bytes[i + 1] != (byte)ConstantData.RecordTypes.RECORD_DISCLAIMER)
                {
                    records.Add(bytes.GetRange(i, iLength));
                }
                i += iLength;
            }
            return records;
        }

        private void Notify(PublisherListenerPublicEvents.OnBootControlEventTypes eventType, string sData, int iData)
        {
            PublisherListenerEventArgs args = new PublisherListenerEventArgs();
            args.EventID = (int)eventType;
            args.EventFormattedData = sData;
            args.EventIntData = iData;
            // Once Dispose has set bStop, events passed through here no longer reach listeners.
            if (!bStop)
            {
                NotifyListeners(args);
            }
        }

        //IEventPublisher stuff
        public void RegisterListener(IEventListener listener)
        {
            BootControlEvent += new MyBootControlEventHandler(listener.OnNotification);
        }
        public void UnRegisterListener(IEventListener listener)
        {
            BootControlEvent -= new MyBootControlEventHandler(listener.OnNotification);
        }
        public void NotifyListeners(PublisherListenerEventArgs args)
        {
            if (BootControlEvent != null) BootControlEvent(this, args);
        }
        //End IEventPublisher stuff

        //IEventListener: BootCom's port event and BootMessage's replies
        public void OnNotification(IEventPublisher publisher, PublisherListenerEventArgs args)
        {
            if (args.EventID == (int)PublisherListenerPrivateEvents.GeneralEvents.PortOpen)
            {
                Notify(PublisherListenerPublicEvents.OnBootControlEventTypes.PortOpen, args.EventFormattedData, 0);
            }
            else if (args.EventID >= (int)PublisherListenerPrivateEvents.OnBootMessageEventTypes.ReceivedChar_DC1 && args.EventID <= (int)PublisherListenerPrivateEvents.OnBootMessageEventTypes.ReceivedRecordFailed)
            {
                // iReply is stored before Set so the woken sender reads the new value.
                iReply = args.EventID;
                replyEvent.Set();
            }
        }

        //### IDisposable Members ###
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting bStop and then the event makes a blocked SendAndWait return 0 promptly.
                // The Join is skipped when Dispose runs on the worker itself, for example from a
                // listener's handler, since a thread cannot wait for itself.
                bStop = true;
                replyEvent.Set();
                if (worker != null && worker != Thread.CurrentThread)
                {
                    worker.Join(ReplyTimeOut);
                }
                if (myBootMessage != null)
                {
                    myBootMessage.Dispose();
                }
                if (myBootCom != null)
                {
                    myBootCom.Dispose();
                }
            }
        }

        /// <summary>
        /// Dispose(false) does nothing here; cleanup happens only through an explicit Dispose.
        /// </summary>
        ~BootControl()
        {
            Dispose(false);
        }
        //### End IDisposable Members ###
    }
}
