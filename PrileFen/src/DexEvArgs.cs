/*
 * Event data that pairs a DexEvEnum kind with a text payload. The one-argument and parameterless
 * constructors set DexData to an empty string, and the parameterless one sets the kind to HS1OK.
 * Both properties can be changed after construction.
 */
using System;

namespace PrileFen
{
    public class DexEvArgs : EventArgs
    {
        private string m_DexData;
        private DexEvEnum m_DexEv;

        public DexEvArgs(DexEvEnum Ev)
        {
            m_DexData = "";
            m_DexEv = Ev;
        }

        public DexEvArgs(DexEvEnum Ev, string Msg)
        {
            m_DexData = Msg;
            m_DexEv = Ev;
        }

        public DexEvArgs()
        {
            m_DexData = "";
            m_DexEv = DexEvEnum.HS1OK;
        }

        public DexEvEnum DexEv
        {
            get { return m_DexEv; }
            set { m_DexEv = value; }
        }

        public string DexData
        {
            get { return m_DexData; }
            set { m_DexData = value; }
        }
    }
}
