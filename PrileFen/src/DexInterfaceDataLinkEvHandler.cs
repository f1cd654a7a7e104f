/*
 * Signature for handlers of DataLink events, which carry DexInterfaceDataLinkArgs.
 */
namespace PrileFen
{
    public delegate void DexInterfaceDataLinkEvHandler(object sender, DexInterfaceDataLinkArgs e);
}
