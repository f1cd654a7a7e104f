using System;

namespace Jalbevel
{
	/// <summary> Holds all the constants needed for org. record pointing inside the file </summary> 
	internal struct ConstantData
	{
		/// <summary>
		/// Control characters used by the boot protocol.
		/// </summary>
		public struct ControlCharacters
		{
			/// <summary>Start of Text</summary>
			public const byte STX = 2;

			/// <summary>End of Text</summary>
			public const byte ETX = 3;

			/// <summary>Acknowledge</summary>
			public const byte ACK = 6;

			/// <summary>Negative Acknowledge</summary>
			public const byte NAK = 21;

			/// <summary>Data Link Escape </summary>
			public const byte DLE = 16;

			/// <summary>Enquire</summary>
			public const byte ENQ = 5;

			/// <summary>(ESCAPE) in C language</summary>
			public const byte ESC = 27;

			/// <summary>Carriage Return</summary>
			public const byte CR = 13;

			/// <summary>LineFeed</summary>
			public const byte LF = 10;

			/// <summary>Synchronous Idle</summary>
			public const byte SYN = 22;

			/// <summary>Device Control 1(often the XON character)</summary>
			public const byte DC1 = 17;
		}
		
		/// <summary>
		/// Contours the bootload process records in SA HEX file.
		/// </summary>
		public enum RecordTypes
		{
			/// <summary>Disclaimer</summary>
			RECORD_DISCLAIMER = 0x21,
			/// <summary>Start of Communication</summary>
			RECORD_SOC = 0x30,
			/// <summary>Flash Row</summary>
			RECORD_FLASH_ROW = 0x31,
			/// <summary>Interrupt Vector Tables Row</summary>
			RECORD_IVT_ROW = 0x32,
			/// <summary>End of Communication</summary>
			RECORD_EOC = 0x33,
			// Set Baud
			RECORD_BAUD = 0x42
			,
			// Set SRAM
			RECORD_SFRAM_CHUNK = 0x46
			,
			// Hello Byte
			RECORD_HELLO = 0x48
			,
			// Reboot    
			RECORD_REBOOT = 0x52
			,
			/// <summary>
			/// Record type sent for a serial flash chunk. The values are byte codes that go on the
			/// wire, so changing one breaks agreement with the device side, and each must stay
			/// distinct from the others.
			/// </summary>
			RECORD_SFLASH_CHUNK = 0x53
		}

	} // end of internal struct ConstantData

} // end of namespace Jalbevel
