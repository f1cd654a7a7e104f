/*
 * Signature for subscribers that receive a DexEvArgs event along with its sender.
 */
namespace PrileFen
{
    public delegate void DexEvHandler(object sender, DexEvArgs e);
}
