namespace IXRITOR.Messages
{
    /// <summary>
    /// Base message args - should be used your own message args are not required or the BaseMessageArgs does not need to be extended to include additional data
    /// </summary>
    public class BaseMessageArgs : IMessageArgs
    {
        /// <summary>
        /// Wraps the message model as is; used by the default factory when no custom factory
        /// returns args for a message.
        /// </summary>
        public BaseMessageArgs(IMessageModel msgModel)
        {
            Message = msgModel;
        }

        /// <summary>
        /// Message payload
        /// </summary>
        public IMessageModel Message { get; private set; }
    }
}
