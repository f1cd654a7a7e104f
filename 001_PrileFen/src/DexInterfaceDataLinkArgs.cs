using System;

namespace PrileFen
{
    /// <summary>
    /// State reports whether the underlying link just connected or disconnected.
    /// </summary>
    public class DexInterfaceDataLinkArgs : EventArgs
    {
        public enuDataLinkStates State;
    }
}
