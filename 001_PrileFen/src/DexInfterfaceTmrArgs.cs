using System;

namespace PrileFen
{
    /// <summary>
    /// Timer identifies which protocol timer expired.
    /// </summary>
    public class DexInfterfaceTmrArgs : EventArgs
    {
        public enuTimers Timer;
    }
}
