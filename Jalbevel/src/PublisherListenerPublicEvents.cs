namespace Jalbevel
{
    /// <summary>
    /// Holds all public announcement types for PublisherListenerEventArgs
    /// </summary>
	public static class PublisherListenerPublicEvents
	{
        /// <summary>
        /// General Notification Events that can occur at any time
        /// </summary>
		public enum GeneralEvents
		{
			 /// <summary>
			 /// No Event has occurred.
			 /// </summary>
			 NoEvent = 0
		}

        /// <summary>
        /// Subset of BootControl event types. Sent to listeners when some basic event occured at low-level
        /// </summary>
		public enum OnBootControlEventTypes
		{
			/// <summary>
			/// Public codes start at 600, clear of the private 200 and 400 ranges, so listeners can
			/// tell them apart.
			/// </summary>
			NoPortAvailable = 600,
			PortOpen = 601,

			FileOpen = 602,
			FileException = 603,
			FileByteCount = 604,

			/// <summary>
			/// Reboot outcome reported as a success and failure pair.
			/// </summary>
			DexRebootSuccess = 605,
			DexRebootFailed = 606,

			ProgramInProgress = 607,
			/// <summary>
			/// Pass and fail end a programming run that ProgramInProgress opened.
			/// </summary>
			ProgramDonePass = 608,
			ProgramDoneFail = 609,

			RecordCmdSuccess = 610,
			RecordCmdFail = 611
		}
	}
}
