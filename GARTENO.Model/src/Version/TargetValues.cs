/*
 * Build target values ordered 0 to 3, with Internal as the zero default.
 */
namespace GARTENO.Model.Version
{
    public enum TargetValues
    {
        Internal = 0,
        SystemTest = 1,
        FieldTest = 2,
        Release = 3
    }
}
