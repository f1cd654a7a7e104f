namespace Jalbevel
{
#region Private Platform Commm Messages
	/// <summary>
	/// Holds all PRIVATE announcement types for PublisherListenerEventArgs sent by events inside this namesapce
	/// </summary>
	internal static class PublisherListenerPrivateEvents
	{
		/// <summary>
		///  General Notification Events that can occur at any time
		/// </summary>
		public enum GeneralEvents
		{
			/// <summary>
			/// No Event has occurred.
			/// </summary>
			NoEvent = 0,

			/// <summary>
			/// Port (serial port) has been successfully open
			/// </summary>
			PortOpen = 1,

			/// <summary>
			/// Port has been closed.
			/// </summary>
			PortClosed = 2,
		}
        
        /// <summary>
        /// Subset of BootCom event types. Sent to listeners when some basic event ocurred at low-level
        /// </summary>
		public enum OnBootComEventTypes
		{
			/// <summary>
			/// Kept in the 200 range so these codes never collide with the BootMessage (400) or
			/// BootControl (600) codes carried in the same event args.
			/// </summary>
			ReceivedChar_DC1 = 200,
			ReceivedChar_ACK = 201,
			ReceivedChar_NAK = 202,
			ReceivedRecordSuccess = 203,
			ReceivedRecordFailed = 204
		}
        /// <summary>
        /// Subset of BootMessage event types. Sent to listeners when some basic event ocurred at low-level
        /// </summary>
		public enum OnBootMessageEventTypes
		{
			/// <summary>
			/// Same event names as the BootCom set, offset to 400 so a listener can tell which
			/// layer raised them.
			/// </summary>
			ReceivedChar_DC1 = 400,
			ReceivedChar_ACK = 401,
			ReceivedChar_NAK = 402,
			ReceivedRecordSuccess = 403,
			ReceivedRecordFailed = 404
		}

	}
#endregion // Private Platform Commm
}
