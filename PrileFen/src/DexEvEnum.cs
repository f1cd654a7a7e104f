/*
 * Lists the event kinds that DexEvArgs carries; their numeric values follow declaration order from
 * zero.
 */
namespace PrileFen
{
    public enum DexEvEnum
    {
        HS1OK, HS2OK, SESSION_COMPLETE,
        RCV_BLOCK, SENT_BLOCK, DEX_DELAY, DEX_ERROR,
        DEX_ABORT, CALC_G85, SAVED_FILE, SYS_EXCEPTION,
        MODEM_EV, DATA_LINK_CONNECT, DATA_LINK_DISCONNECT,
        DATA_COMPRESSION, DEX_DEACTIVATED
    }
}
