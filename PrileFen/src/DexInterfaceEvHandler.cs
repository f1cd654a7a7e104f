/*
 * Signature for handlers of GotData events, which carry DexInterfaceEvArgs.
 */
namespace PrileFen
{
    public delegate void DexInterfaceEvHandler(object sender, DexInterfaceEvArgs e);
}
