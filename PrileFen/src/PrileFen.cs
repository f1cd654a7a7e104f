/*
 * Defines event argument types for received characters, timer notices and data link state changes.
 * It also holds a shared table of control characters for framing messages and a value type for
 * cash sales totals. The two-character strings pair DLE with a second control character, while the
 * byte fields hold the single codes for comparing raw received bytes.
 */
using System;

namespace PrileFen
{
    public class DexInterfaceEvArgs : System.EventArgs
    {
        /// <summary>
        /// Keeps the caller's array reference, not a copy, so later changes the sender makes to
        /// that array are visible to handlers through Msg.
        /// </summary>
        private char[] m_RxData;

        public DexInterfaceEvArgs(char[] NewData)
        {
            m_RxData = NewData;
        }

        public char[] Msg
        {
            get
            {
                return m_RxData;
            }
            set
            {
                m_RxData = value;
            }
        }
    }

    public class DexInfterfaceTmrArgs : System.EventArgs
    {
        private string m_TmrMsg;
        /// <summary>
        /// Tells handlers which timer fired, so one argument type can serve any timer in enuTimers,
        /// with msg carrying the accompanying text.
        /// </summary>
        private enuTimers m_WhichTmr;

        public DexInfterfaceTmrArgs(enuTimers WhichTmr, string tmrMsg)
        {
            m_WhichTmr = WhichTmr;
            m_TmrMsg = tmrMsg;
        }

        public enuTimers t
        {
            get
            {
                return m_WhichTmr;
            }
            set
            {
                m_WhichTmr = value;
            }
        }

        public string msg
        {
            get
            {
                return m_TmrMsg;
            }
            set
            {
                m_TmrMsg = value;
            }
        }
    }

    public class DexInterfaceDataLinkArgs
    {
        private enuDataLinkStates m_State;

        public DexInterfaceDataLinkArgs(enuDataLinkStates WhichState)
        {
            m_State = WhichState;
        }

        public enuDataLinkStates State
        {
            get { return m_State; }
            set { }
        }
    }

    /// <summary>
    /// The string fields suit building or searching text frames; the byte fields below hold the
    /// same codes for checks on single raw bytes.
    /// </summary>
    public static class clsDexCommChar
    {
        public static string sENQ = Convert.ToChar(5).ToString();
        public static string sDLE = Convert.ToChar(16).ToString();
        /// <summary>
        /// Two characters: DLE followed by a semicolon, whose code 59 also appears alone as bWack.
        /// </summary>
        public static string sWACK = sDLE + ";";
        public static string sEOT = Convert.ToChar(4).ToString();
        public static string sNAK = Convert.ToChar(0x15).ToString();
        public static string sDLE_SOH = Convert.ToChar(16).ToString() + Convert.ToChar(1).ToString();
        public static string sDLE_STX = Convert.ToChar(16).ToString() + Convert.ToChar(2).ToString();
        public static string sDLE_ETB = Convert.ToChar(16).ToString() + Convert.ToChar(0x17).ToString();
        public static string sDLE_ETX = Convert.ToChar(16).ToString() + Convert.ToChar(3).ToString();
        public static string sDLE_SYN = Convert.ToChar(16).ToString() + Convert.ToChar(0x16).ToString();
        public static string sDLE_0 = Convert.ToChar(16).ToString() + "0";
        public static string sDLE_1 = Convert.ToChar(16).ToString() + "1";
        /// <summary>
        /// Carriage return then line feed, codes 13 and 10.
        /// </summary>
        public static string sCrLf = Convert.ToChar(13).ToString() + Convert.ToChar(10).ToString();

        public static byte bDle = Convert.ToByte(16);
        public static byte bEnq = Convert.ToByte(5);
        public static byte bSoh = Convert.ToByte(1);
        public static byte bStx = Convert.ToByte(2);
        public static byte bEtb = Convert.ToByte(23);
        public static byte bEtx = Convert.ToByte(3);
        public static byte bEot = Convert.ToByte(4);
        public static byte bNak = Convert.ToByte(21);
        /// <summary>
        /// Holds only the second character of sWACK, so a full WACK on the wire is bDle followed by
        /// this byte.
        /// </summary>
        public static byte bWack = Convert.ToByte(59);
        public static byte bSyn = Convert.ToByte(22);
    }
    /// <summary>
    /// Being a struct, each copy is independent and a default instance has all four totals at zero.
    /// </summary>
    public struct Ca2Data
    {
        /// <summary>
        /// Amounts are Decimal while the matching quantities are int, each kept as a reset and a
        /// non-reset pair.
        /// </summary>
        private Decimal m_NonResetCashSales;

        public Decimal NonResetCashSales
        {
            get { return m_NonResetCashSales; }
            set { m_NonResetCashSales = value; }
        }

        private Decimal m_ResetCashSales;

        public Decimal ResetCashSales
        {
            get { return m_ResetCashSales; }
            set { m_ResetCashSales = value; }
        }

        private int m_NonResetCashQty;

        public int NonResetCashQty
        {
            get { return m_NonResetCashQty; }
            set { m_NonResetCashQty = value; }
        }

        private int m_ResetCashQty;

        public int ResetCashQty
        {
            get { return m_ResetCashQty; }
            set { m_ResetCashQty = value; }
        }

    }
}
