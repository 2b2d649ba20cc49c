/*
 * Serialization open modes. Default is an alias of Read, so both are 0.
 */
namespace GARTENO.Model.Serialization
{
    public enum FileOpenMode
    {
        Read = 0,
        Write = 1,
        Default = Read
    }
}
