/*
 * Declares two state enumerations for block-level processing; each member's value follows its
 * declaration order, starting at zero.
 */
namespace PrileFen
{
    public enum enuDexBlockState
    {
        BEG_DLE,
        SOH_STX,
        END_DLE,
        ETB_ETX,
        CRC1,
        CRC2
    };

    enum enuBlockState
    {
        WAIT_FOR_ENQ,
        WAIT_FOR_RESPONSE,
        GET_BLOCK,
        WAIT_FOR_DLE0,
        WAIT_FOR_DLE1,
        WAIT_FOR_EOT
    };
}
