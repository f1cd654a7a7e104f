/*
 * Runs the master side of a DEX/UCS read over one SerialDex link at a time. Start opens the port
 * and sends ENQ. From then on the link's GotData and TimeOut events drive everything under m_Lock,
 * and Receive routes each incoming character by m_BlockState to the first-handshake parser, the
 * block parser, or the ENQ and EOT waits. m_ConvState steps from HS1 through HS2 to BLOCK_XFER.
 * End runs on completion, abort or timeout and clears m_Link, so late events from the old link are
 * dropped; progress, blocks and the outcome go out through DexEv.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;

namespace PrileFen
{
    /// <summary>
    /// DEX/UCS master: reads a machine's audit over a SerialDex link. Events are raised on the
    /// transport's threads.
    /// </summary>
    public class Dex : Component
    {
        /// <summary>
        /// Every raise happens while m_Lock is held, on the thread that called Abort or delivered
        /// the link event.
        /// </summary>
        public event DexEvHandler DexEv;

        /// <summary>
        /// Together with m_sCmd, these make the text of the master's handshake block built by
        /// Hs1Block.
        /// </summary>
        const string sCommId = "0000000000";
        const string sRevLevel = "R00L06";

        /// <summary>
        /// Read only by Start, so a change takes effect at the next session.
        /// </summary>
        string m_Port = "COM1";
        int m_BlockCount;
        SerialDex m_Link;
        string m_sCmd;
        /// <summary>
        /// Partial two-character handshake response; emptied at Start and after each complete pair.
        /// </summary>
        string m_sRsp = "";
        /// <summary>
        /// Chooses the acknowledgement for the next good block; set true when an ENQ is answered,
        /// then flipped on each good block.
        /// </summary>
        bool m_blAck1;
        /// <summary>
        /// True when the char after the closing DLE was ETX; any other terminator means more blocks
        /// follow.
        /// </summary>
        bool m_blLastBlock;
        /// <summary>
        /// CRC sent with the block, assembled low byte first.
        /// </summary>
        int m_iCrc;
        /// <summary>
        /// Block text plus its terminator, which is exactly the span the CRC covers.
        /// </summary>
        StringBuilder m_sbBlock = new StringBuilder();
        /// <summary>
        /// Set to HS1 by Start, HS2 after the first handshake and BLOCK_XFER after the second.
        /// </summary>
        enuConvStates m_ConvState;
        /// <summary>
        /// Tells Receive which parser or wait the next incoming character belongs to.
        /// </summary>
        enuBlockState m_BlockState;
        /// <summary>
        /// Position inside a block being received; every Send resets it to BEG_DLE.
        /// </summary>
        enuDexBlockState m_RxState;
        /// <summary>
        /// Serialises Start, Abort and both link event handlers.
        /// </summary>
        readonly object m_Lock = new object();

        public string Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }

        /// <summary>
        /// Data blocks received this session.
        /// </summary>
        public int BlockCount
        {
            get { return m_BlockCount; }
        }

        /// <summary>
        /// Starts a session; only "R" (read) is known. False when the port won't open or a
        /// session runs.
        /// </summary>
        public bool Start(string sCmd)
        {
            lock (m_Lock)
            {
                // Only one session at a time: a live m_Link means one is running.
                if (sCmd != "R" || m_Link != null)
                {
                    return false;
                }
                // Built on a local, so a failed open leaves m_Link null and a later Start can try
                // again.
                SerialDex link = new SerialDex(m_Port);
                if (!link.Open())
                {
                    link.Dispose();
                    return false;
                }
                // The handlers take m_Lock, so they cannot run until Start has set m_Link and
                // returned.
                link.GotData += new DexInterfaceEvHandler(Link_GotData);
                link.TimeOut += new DexInterfaceTmrEvHandler(Link_TimeOut);
                m_Link = link;
                m_sCmd = sCmd;
                m_BlockCount = 0;
                m_sRsp = "";
                m_ConvState = enuConvStates.HS1;
                Send(clsDexCommChar.sENQ, enuBlockState.WAIT_FOR_DLE0);
                // Timer O is restarted on every arrival, and if it fires the session ends with an
                // abort.
                m_Link.StartTmrO();
                return true;
            }
        }

        public void Abort()
        {
            lock (m_Lock)
            {
                if (m_Link != null)
                {
                    End(DexEvEnum.DEX_ABORT, "Abort");
                }
            }
        }

        /// <summary>
        /// CRC-16 (reflected, polynomial 0xA001, start 0) of the chars' low bytes.
        /// </summary>
        static int Crc16(string sData)
        {
            // Worked example: a single char with low byte 0x01 sets iCrc to 1, and the eight
            // shift-and-xor rounds give 0xC0C1; an empty string gives 0.
            int iCrc = 0;
            foreach (char c in sData)
            {
                // The cast keeps only the low 8 bits, so char 0x0141 counts as 0x41.
                iCrc ^= (byte)c;
                for (int i = 0; i < 8; i++)
                {
                    iCrc = ((iCrc & 1) != 0) ? (iCrc >> 1) ^ 0xA001 : iCrc >> 1;
                }
            }
            return iCrc;
        }

        string Hs1Block()
        {
            string sText = sCommId + m_sCmd + sRevLevel;
            // The CRC covers the text and the ETX byte but not the DLE SOH lead-in, the same span
            // ReceiveBlock checks on incoming blocks; it goes out low byte, then high byte.
            int iCrc = Crc16(sText + (char)clsDexCommChar.bEtx);
            return clsDexCommChar.sDLE_SOH + sText + clsDexCommChar.sDLE_ETX + (char)(iCrc & 0xFF) + (char)(iCrc >> 8);
        }

        void Send(string sData, enuBlockState NextState)
        {
            m_BlockState = NextState;
            // A half-received block is dropped by every send, such as after a NAK or timeout.
            m_RxState = enuDexBlockState.BEG_DLE;
            m_Link.Send(sData);
            // Timer A runs from each send until data arrives; if it fires, the session ends.
            m_Link.StartTmrA();
        }

        void RaiseDexEv(DexEvEnum Ev, string sData)
        {
            DexEvHandler handler = DexEv;
            if (handler != null)
            {
                handler(this, new DexEvArgs(Ev, sData));
            }
        }

        /// <summary>
        /// Stops the timers, closes the link (EOT first on an abort) and reports the end.
        /// </summary>
        void End(DexEvEnum Ev, string sWhy)
        {
            SerialDex link = m_Link;
            // Cleared first, so Link_GotData's loop stops at the next char and both handlers drop
            // later events from this link.
            m_Link = null;
            link.GotData -= new DexInterfaceEvHandler(Link_GotData);
            link.TimeOut -= new DexInterfaceTmrEvHandler(Link_TimeOut);
            link.StopTmrA();
            link.StopTmrB();
            link.StopTmrO();
            // EOT goes out only on an abort, not on SESSION_COMPLETE.
            if (Ev == DexEvEnum.DEX_ABORT)
            {
                link.Send(clsDexCommChar.sEOT);
            }
            // The port is closed off the transport's own thread.
            ThreadPool.QueueUserWorkItem(delegate { link.Dispose(); });
            RaiseDexEv(Ev, sWhy);
        }

        void Link_TimeOut(object sender, DexInfterfaceTmrArgs e)
        {
            lock (m_Lock)
            {
                // Events from a link that has already ended are ignored.
                if (sender != m_Link)
                {
                    return;
                }
                // Timer B only runs while a block is arriving; any other timer ends the session
                // with the timer's message.
                if (e.t == enuTimers.TMR_B)
                {
                    // A block broke off: ask for it again.
                    Send(clsDexCommChar.sNAK, enuBlockState.GET_BLOCK);
                }
                else
                {
                    End(DexEvEnum.DEX_ABORT, e.msg);
                }
            }
        }

        void Link_GotData(object sender, DexInterfaceEvArgs e)
        {
            lock (m_Lock)
            {
                if (sender != m_Link)
                {
                    return;
                }
                // Data arrived, so the reply wait on timer A is over and the idle timer O starts
                // again.
                m_Link.StopTmrA();
                m_Link.StartTmrO();
                foreach (char c in e.Msg)
                {
                    // A character can end the session (an EOT abort or completion); the rest of
                    // the message is then dropped.
                    if (m_Link == null)
                    {
                        break;
                    }
                    Receive(c);
                }
            }
        }

        void Receive(char c)
        {
            string sChar = c.ToString();
            // An out-of-turn EOT aborts, except while waiting for EOT or inside a block already
            // started, where it counts as block text.
            if (sChar == clsDexCommChar.sEOT && m_BlockState != enuBlockState.WAIT_FOR_EOT
                && (m_BlockState != enuBlockState.GET_BLOCK || m_RxState == enuDexBlockState.BEG_DLE))
            {
                End(DexEvEnum.DEX_ABORT, "EOT");
                return;
            }
            switch (m_BlockState)
            {
                case enuBlockState.WAIT_FOR_DLE0:
                case enuBlockState.WAIT_FOR_DLE1:
                    ReceiveResponse(sChar);
                    break;

                // Characters other than ENQ are ignored until a timer ends the wait.
                case enuBlockState.WAIT_FOR_ENQ:
                    if (sChar == clsDexCommChar.sENQ)
                    {
                        // After DLE0 answers the ENQ, the first block gets DLE1, the next DLE0,
                        // and so on.
                        m_blAck1 = true;
                        Send(clsDexCommChar.sDLE_0, enuBlockState.GET_BLOCK);
                    }
                    break;

                case enuBlockState.GET_BLOCK:
                    ReceiveBlock(c);
                    break;

                case enuBlockState.WAIT_FOR_EOT:
                    if (sChar != clsDexCommChar.sEOT)
                    {
                        break;
                    }
                    // EOT after the machine's handshake block opens block transfer; EOT after the
                    // last data block ends the session normally.
                    if (m_ConvState == enuConvStates.HS2)
                    {
                        m_ConvState = enuConvStates.BLOCK_XFER;
                        m_BlockState = enuBlockState.WAIT_FOR_ENQ;
                        m_Link.StartTmrA();
                        RaiseDexEv(DexEvEnum.HS2OK, "");
                    }
                    else
                    {
                        End(DexEvEnum.SESSION_COMPLETE, "");
                    }
                    break;
            }
        }

        /// <summary>
        /// First handshake: the machine's answers to ENQ and to the master's block.
        /// </summary>
        void ReceiveResponse(string sChar)
        {
            // A NAK to the master's block resends that block.
            if (sChar == clsDexCommChar.sNAK && m_BlockState == enuBlockState.WAIT_FOR_DLE1)
            {
                Send(Hs1Block(), enuBlockState.WAIT_FOR_DLE1);
                return;
            }
            // A DLE starts a new two-char response and drops any partial one; other chars are
            // appended.
            m_sRsp = (sChar == clsDexCommChar.sDLE) ? sChar : m_sRsp + sChar;
            if (m_sRsp.Length < 2)
            {
                return;
            }
            string sRsp = m_sRsp;
            m_sRsp = "";
            // WACK resends ENQ and keeps the same wait; a pair that matches no case is dropped and
            // the wait goes on.
            if (sRsp == clsDexCommChar.sWACK)
            {
                RaiseDexEv(DexEvEnum.DEX_DELAY, "");
                Send(clsDexCommChar.sENQ, m_BlockState);
            }
            else if (sRsp == clsDexCommChar.sDLE_0 && m_BlockState == enuBlockState.WAIT_FOR_DLE0)
            {
                Send(Hs1Block(), enuBlockState.WAIT_FOR_DLE1);
            }
            else if (sRsp == clsDexCommChar.sDLE_1 && m_BlockState == enuBlockState.WAIT_FOR_DLE1)
            {
                // Once the machine accepts the handshake, the master's EOT hands over the line,
                // and it waits for the machine's ENQ.
                m_ConvState = enuConvStates.HS2;
                Send(clsDexCommChar.sEOT, enuBlockState.WAIT_FOR_ENQ);
                RaiseDexEv(DexEvEnum.HS1OK, "");
            }
        }

        /// <summary>
        /// A block from the machine: DLE SOH or STX, text, DLE ETB or ETX, CRC low and high.
        /// </summary>
        void ReceiveBlock(char c)
        {
            string sChar = c.ToString();
            // Restarted with every block character, so a stall mid-block fires timer B and brings
            // the NAK in Link_TimeOut.
            m_Link.StartTmrB();
            switch (m_RxState)
            {
                case enuDexBlockState.BEG_DLE:
                    if (sChar == clsDexCommChar.sDLE)
                    {
                        m_RxState = enuDexBlockState.SOH_STX;
                    }
                    break;

                case enuDexBlockState.SOH_STX:
                    // SOH or STX is not kept; any other char drops back to hunting for DLE.
                    m_sbBlock.Length = 0;
                    m_RxState = (c == clsDexCommChar.bSoh || c == clsDexCommChar.bStx) ? enuDexBlockState.END_DLE : enuDexBlockState.BEG_DLE;
                    break;

                case enuDexBlockState.END_DLE:
                    // The first DLE ends the text, and the char after it is taken as the
                    // terminator.
                    if (sChar == clsDexCommChar.sDLE)
                    {
                        m_RxState = enuDexBlockState.ETB_ETX;
                    }
                    else
                    {
                        m_sbBlock.Append(c);
                    }
                    break;

                case enuDexBlockState.ETB_ETX:
                    m_blLastBlock = (c == clsDexCommChar.bEtx);
                    // Kept in the buffer because the CRC covers it.
                    m_sbBlock.Append(c);
                    m_RxState = enuDexBlockState.CRC1;
                    break;

                case enuDexBlockState.CRC1:
                    m_iCrc = (byte)c;
                    m_RxState = enuDexBlockState.CRC2;
                    break;

                case enuDexBlockState.CRC2:
                    m_Link.StopTmrB();
                    // Example: CRC bytes 0x34 then 0x12 give 0x1234.
                    m_iCrc |= (byte)c << 8;
                    BlockDone();
                    break;
            }
        }

        void BlockDone()
        {
            string sBlock = m_sbBlock.ToString();
            // A bad CRC is NAKed and m_blAck1 is not flipped, so the resent block gets the same
            // acknowledgement.
            if (Crc16(sBlock) != m_iCrc)
            {
                Send(clsDexCommChar.sNAK, enuBlockState.GET_BLOCK);
                RaiseDexEv(DexEvEnum.DEX_ERROR, "CRC");
                return;
            }
            string sAck = m_blAck1 ? clsDexCommChar.sDLE_1 : clsDexCommChar.sDLE_0;
            m_blAck1 = !m_blAck1;
            // In HS2 the block is the machine's handshake, so it is acknowledged but neither
            // counted nor reported.
            if (m_ConvState == enuConvStates.HS2)
            {
                Send(sAck, enuBlockState.WAIT_FOR_EOT);
                return;
            }
            m_BlockCount++;
            Send(sAck, m_blLastBlock ? enuBlockState.WAIT_FOR_EOT : enuBlockState.GET_BLOCK);
            // Reported without its terminator: text plus ETX gives just the text.
            RaiseDexEv(DexEvEnum.RCV_BLOCK, sBlock.Substring(0, sBlock.Length - 1));
        }
    }
}
