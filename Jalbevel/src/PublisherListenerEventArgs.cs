/*
 * Carries one event's payload as mutable properties: a type id, an integer, a formatted string, a
 * byte array, a byte list and a string list. Each property reads and writes its backing field
 * directly, with no checks.
 */
using System.Collections.Generic;


namespace Jalbevel
{
    public class PublisherListenerEventArgs
    {
        private int eventTypeID;
        private int eventIntData;
        private string eventString;
        private byte[] eventByteArray;
        /// <summary>
        /// Starts null, unlike the string list below, so a reader must test it before use unless
        /// the publisher assigned one.
        /// </summary>
        private List<byte> eventByteList = null;
        private List<string> eventStringList = new List<string>();


        public PublisherListenerEventArgs()
        {
            // Matches the default an int field already has, so EventID reads 0 until set.
            eventTypeID = 0;
        }


        public int EventID
        {
            get { return eventTypeID; }
            set { eventTypeID = value; }
        }

        public int EventIntData
        {
            get { return eventIntData; }
            set { eventIntData = value; }
        }

        public string EventFormattedData
        {
            get { return eventString; }
            set { eventString = value; }
        }

        public byte[] EventByteDataArray
        {
            get { return eventByteArray; }
            set { eventByteArray = value; }
        }

        public List<byte> EventByteDataList
        {
            get { return eventByteList; }
            set { eventByteList = value; }
        }

        public List<string> EventStringDataList
        {
            get { return eventStringList; }
            // Can replace the preallocated list, including with null.
            set { eventStringList = value; }
        }
    }
}
