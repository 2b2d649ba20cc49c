/*
 * States whether an option takes no value, an optional value or a required value.
 */
namespace NDesk.Options
{
	public enum OptionValueType
	{
		None,
		Optional,
		Required,
    }
}
