namespace IXRITOR.Messages
{
    /// <summary>
    /// Factory for default message args, that encapsulates a message (see <see cref="BaseMessageArgs"/>.
    /// </summary>
    class DefaultFactoryMessageArgs : IFactoryMessageArgs
    {
        /// <summary>
        /// Default factory system name
        /// </summary>
        public const string DefaultSystemName = @"IXRITOR.Messages.FactoryMessageArgs.Default";

        public DefaultFactoryMessageArgs()
        {
            // Custom factories can be matched by SystemName, so this name marks the built-in
            // fallback.
            this.SystemName = DefaultSystemName;
        }

        public IMessageArgs GetMessageArgs(IMessageModel msgModel)
        {
            // The default always succeeds, which makes it the last-resort fallback.
            return new BaseMessageArgs(msgModel);
        }

        public string SystemName { get; protected set; }
    }
}
