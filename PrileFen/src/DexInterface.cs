/*
 * Defines timer identifiers, their timeout values, connection types and link states. It also
 * declares the internal transport contract, which raises data, timeout and link events and exposes
 * open, close, send and timer start and stop calls.
 */
using System;

namespace PrileFen
{
    public enum enuTimers
    {
        TMR_A, TMR_B, TMR_C, TMR_D, TMR_O
    };

    /// <summary>
    /// Timeout values are stored as uint. The first five names match enuTimers, the remaining
    /// entries are extra delays, and TMR_C is zero.
    /// </summary>
    internal enum enuTimeOuts : uint
    {
        TMR_A = 1200,
        TMR_B = 250,
        TMR_C = 0,
        TMR_D = 2000,
        TMR_O = 10000,
        DLE_SYN = 1000,
        PHASE_CHANGE_DLY = 100,
        MODEM_TO = 60000,
        RSP_DELAY = 20
    }

    public enum enuConnType { DIRECT, DIRECT_IR, MODEM, TCP_IP };

    public enum enuDataLinkStates { CONNECTED, DISCONNECTED };

    internal interface DexInterface : IDisposable
    {
        event DexInterfaceEvHandler GotData;
        event DexInterfaceTmrEvHandler TimeOut;
        event DexInterfaceDataLinkEvHandler DataLink;

        bool IsOpen { get; }
        string Port { get; set; }
        int DataRate { get; set; }

        void Send(string sData);
        void Close();
        bool Open();
        void StartTmrA();
        void StartTmrB();
        void StartTmrO();
        void StopTmrA();
        void StopTmrB();
        void StopTmrO();
    }
}
