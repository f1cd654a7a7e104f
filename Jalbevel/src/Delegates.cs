/*
 * Defines the handler signature for error events carrying clsDataEvArgs data.
 */
namespace Jalbevel
{
	public delegate void ErrorEvHandler(object obj, clsDataEvArgs e);
}
