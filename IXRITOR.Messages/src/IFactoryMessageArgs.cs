namespace IXRITOR.Messages
{
    /// <summary>
    /// Interface for message args factories
    /// </summary>
    public interface IFactoryMessageArgs
    {
        /// <summary>
        /// Creates a new <see cref="IMessageArgs"/> instance off a given missage model.
        /// </summary>
        IMessageArgs GetMessageArgs(IMessageModel msgModel);
        /// <summary>
        /// The key for replacing and removing factories; it must be unique among registered
        /// factories.
        /// </summary>
        string SystemName { get; }
    }
}
