namespace IXRITOR.Messages
{
    /// <summary>
    /// SystemName is the only field that filters match.
    /// </summary>
    public interface IMessageModel
    {
        /// <summary>
        /// Message system name
        /// </summary>
        string SystemName { get; }
    }
}
