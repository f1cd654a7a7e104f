/*
 * Builds command records for the boot host, sends them through a BootCom, and relays that
 * BootCom's events to its own listeners under BootMessage event IDs. BuildRecordMessage fills
 * sendList and notes whether a record reply is expected, and SendBootMessage then sets the BootCom
 * receive mode to match before writing, so the two are called in that order. Incoming ACK, NAK,
 * DC1 and record events are translated one to one, and after a good record the BootCom is returned
 * to ACK mode. Disposing removes the subscription to the BootCom.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;


namespace Jalbevel
{
    class BootMessage : IEventListener, IEventPublisher, IDisposable
    {
        private delegate void MyBootMessageEventHandler(IEventPublisher publisher, PublisherListenerEventArgs args);
        private event MyBootMessageEventHandler BootMessageEvent;
        
        /// <summary>
        /// Holds the last record built, which stays until the next BuildRecordMessage so it can be
        /// sent again.
        /// </summary>
        List<byte> sendList;
        /// <summary>
        /// True only after an 'H' record is built; it tells SendBootMessage which reply mode to
        /// set.
        /// </summary>
        bool bRecordExpected;
        BootCom myBootCom;

         /// <summary>
         /// Subscribes to the BootCom at once, so events can arrive as soon as construction ends;
         /// Dispose removes the subscription.
         /// </summary>
         public BootMessage(BootCom myBootCom)
        {
            sendList = new List<byte>();
            this.myBootCom = myBootCom;  
            this.myBootCom.RegisterListener(this);
            
        }

        /// <summary>
        /// Builds '&gt;', type, count low, count high, optional parameter, checksum. The count
        /// covers the bytes after it, including the checksum, and the checksum is the bitwise NOT
        /// of the byte sum of everything before it. 'H' and 'R' carry no data (count 1) and 'B'
        /// carries the parameter (count 2). Example for 'H': 0x3E+0x48+0x01+0x00 = 0x87, so the
        /// checksum is 0x78. An unknown type leaves sendList unchanged and bRecordExpected false.
        /// </summary>
        public void BuildRecordMessage(byte recordtype, byte parameter)
        {
            bRecordExpected = false;
            byte Sum;
            byte b;
            switch (recordtype)
            {
                case (byte)'H':
                         sendList.Clear();
                         Sum=0;
                         b=(byte)'>';
                         sendList.Add(b);
                         Sum += b;
                         b = (byte)'H';
                         sendList.Add(b);
                         Sum += b;
                         b = 0x01;
                         sendList.Add(b);
                         Sum += b;
                         b = 0x00;
                         sendList.Add(b);
                         Sum += b;
                         Sum=(byte)~Sum;
                         b = Sum;
                         sendList.Add(b);
                         // Only 'H' waits for a record reply; the other records wait for a status
                         // character.
                         bRecordExpected = true;
                         break;
                case (byte)'R' :
                         sendList.Clear();
                         Sum=0;
                         b=(byte)'>';
                         sendList.Add(b);
                         Sum+=b;
                         b=(byte)'R';
                         sendList.Add(b);
                         Sum+=b;
                         b=0x01;
                         sendList.Add(b);
                         Sum+=b;
                         b=0x00;
                         sendList.Add(b);
                         Sum+=b;
                         Sum=(byte)~Sum;
                         b=Sum;
                         sendList.Add(b);
                         break;
                case (byte)'B' :
                         sendList.Clear();
                         Sum=0;
                         b=(byte)'>';
                         sendList.Add(b);
                         Sum+=b;
                         b=(byte)'B';
                         sendList.Add(b);
                         Sum+=b;
                         b=0x02;
                         sendList.Add(b);
                         Sum+=b;
                         b=0x00;
                         sendList.Add(b);
                         Sum+=b;
                         b=parameter;
                         sendList.Add(b);
                         Sum+=b;
                         Sum=(byte)~Sum;
                         b=Sum;
                         sendList.Add(b);
                         break;
            }
        }
        public void SendBootMessage()
        {
            // Resetting before the write drops stale input and selects the reply mode before the
            // host can answer.
            myBootCom.ResetSerialComHost(bRecordExpected);
            myBootCom.WriteBytes(sendList);
        }
        /// <summary>
        /// Writes the given bytes without resetting the BootCom, so the current receive mode and
        /// any buffered input are kept.
        /// </summary>
        public void SendBootMessage(List<byte> sendlist)
        {
            myBootCom.WriteBytes(sendlist);
        }
        

       //IEventPublisher stuff
        public void RegisterListener(IEventListener listener)
        {
            BootMessageEvent += new MyBootMessageEventHandler(listener.OnNotification);
            Console.WriteLine(listener.ToString() + " registered");
        }
        public void UnRegisterListener(IEventListener listener)
        {
            BootMessageEvent -= new MyBootMessageEventHandler(listener.OnNotification);
            Console.WriteLine(listener.ToString() + " unregistered");
        }
        public void NotifyListeners(PublisherListenerEventArgs args)
        {
            if (BootMessageEvent != null) BootMessageEvent(this, args);
        }
        //End IEventPublisher stuff

        //IEventListener 
        public void OnNotification(IEventPublisher publisher, PublisherListenerEventArgs args)
        {
            BootComEvents(publisher, args);
        }
        //### End IEventListener Members ###
        
        //### IDisposable Members ###
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Setting myBootCom to null makes a second Dispose do nothing, and the finalizer path
            // does no cleanup.
            if (disposing && myBootCom != null)
            {
                myBootCom.UnRegisterListener(this);
                myBootCom = null;
                Console.WriteLine("BootMessage disposed");
            }
        }

        ~BootMessage()
        {
            Dispose(false);
        }
        //### End IDisposable Members ###

        private void BootComEvents(IEventPublisher publisher, PublisherListenerEventArgs args)
        {
            PublisherListenerEventArgs p_args = new PublisherListenerEventArgs();
            switch(args.EventID)
            {
                case (int)PublisherListenerPrivateEvents.OnBootComEventTypes.ReceivedChar_ACK:
                    p_args.EventID = (int)PublisherListenerPrivateEvents.OnBootMessageEventTypes.ReceivedChar_ACK;
                    NotifyListeners(p_args);
                    break;
                case (int)PublisherListenerPrivateEvents.OnBootComEventTypes.ReceivedChar_DC1: // BUSY
                    p_args.EventID = (int)PublisherListenerPrivateEvents.OnBootMessageEventTypes.ReceivedChar_DC1;
                    NotifyListeners(p_args);
                    break;
                case (int)PublisherListenerPrivateEvents.OnBootComEventTypes.ReceivedChar_NAK:
                    p_args.EventID = (int)PublisherListenerPrivateEvents.OnBootMessageEventTypes.ReceivedChar_NAK;
                    NotifyListeners(p_args);
                    break;
                case (int)PublisherListenerPrivateEvents.OnBootComEventTypes.ReceivedRecordSuccess:
                    p_args.EventID = (int)PublisherListenerPrivateEvents.OnBootMessageEventTypes.ReceivedRecordSuccess;
                    p_args.EventByteDataList = args.EventByteDataList;
                    NotifyListeners(p_args);
                    // Runs after this object's listeners have returned. It clears the port buffers
                    // and the record list they were given, and puts the BootCom back into ACK mode
                    // for the next reply.
                    myBootCom.ResetSerialComHost(false);
                    break;
                case (int)PublisherListenerPrivateEvents.OnBootComEventTypes.ReceivedRecordFailed:
                    p_args.EventID = (int)PublisherListenerPrivateEvents.OnBootMessageEventTypes.ReceivedRecordFailed;
                    p_args.EventByteDataList = args.EventByteDataList;
                    NotifyListeners(p_args);
                    break;
                // Any other event ID is dropped and not relayed.
                default:
                    break;
            }
        }
    }
}
