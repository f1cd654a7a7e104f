/*
 * Declares conversation, repeat and modem-command state sets; only enuRepeat_States is public.
 */
namespace PrileFen
{
    enum enuConvStates { HS1, HS2, BLOCK_XFER };
    public enum enuRepeat_States
    {
        READ_TARGET,
        CFG_TARGET,
        READ_DLC,
        CFG_DLC,
        LAST_STATE
    };
    enum enuModemCmdStates { ENTER_CMD_MODE, SEND_INIT_STRING, DIAL, ANSWER, HANG_UP, HANG_UP_OK };
}
