/*
 * Declares a callback that receives an option's key and value.
 */
namespace NDesk.Options
{

	public delegate void OptionAction<TKey, TValue>(TKey key, TValue value);
}
