/*
 * Describes a column bound to a data field by its name.
 */
namespace GARTENO.UI.Controls
{
    interface IFieldColumn
    {
        string FieldName { get; set; }
    }
}
