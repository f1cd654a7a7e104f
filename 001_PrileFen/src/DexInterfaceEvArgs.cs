using System;

namespace PrileFen
{
    /// <summary>
    /// Received data may come as text, bytes or both; Length gives the valid byte count.
    /// </summary>
    public class DexInterfaceEvArgs : EventArgs
    {
        public string DataString;
        public byte[] DataArray;
        public int Length;
    }
}
