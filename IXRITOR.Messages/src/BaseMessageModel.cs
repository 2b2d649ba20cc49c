namespace IXRITOR.Messages
{
    /// <summary>
    /// Derive concrete messages from this; SystemName is what every filter rule is matched against.
    /// </summary>
    public abstract class BaseMessageModel : IMessageModel
    {
        /// <summary>
        /// Message Messenger Base Constructor
        /// </summary>
        /// <param name="sysName">Message system name</param>
        protected BaseMessageModel(string sysName)
        {
            // Stored as given, including null; filters then treat a null name as no match except
            // under All.
            this.SystemName = sysName;
        }

        /// <summary>
        /// [Read] Message system name which uniquely identifies the message
        /// </summary>
        public string SystemName { get; protected set; }
    }
}
