using Xunit;

namespace GARTENO.Tests
{
    /// <summary>
    /// The message bus and the model singletons are process-wide: test classes that use them run
    /// one after another in this collection.
    /// </summary>
    [CollectionDefinition("Bus")]
    public class BusCollection
    {
    }
}
