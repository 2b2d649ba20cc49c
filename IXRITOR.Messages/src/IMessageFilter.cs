namespace IXRITOR.Messages
{
    /// <summary>
    /// Message filter interface allows us to define complex filtering rules
    /// </summary>
    public interface IMessageFilter
    {
        /// <summary>
        /// True delivers to the observer; it is called on the high-priority thread.
        /// </summary>
        bool Apply(IMessageArgs msgArgs);
    }
}
