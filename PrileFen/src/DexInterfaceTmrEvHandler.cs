/*
 * Signature for handlers of TimeOut events, which carry DexInfterfaceTmrArgs.
 */
namespace PrileFen
{
    public delegate void DexInterfaceTmrEvHandler(object sender, DexInfterfaceTmrArgs e);
}
