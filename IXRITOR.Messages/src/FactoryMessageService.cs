namespace IXRITOR.Messages
{
    /// <summary>
    /// Entry point for callers; it hands out the singleton unless a test instance has been set.
    /// </summary>
    public static class FactoryMessageService
    {
        static IMessageService _msgService;

        /// <summary>
        /// Sets the instance of messageService - intended for test usage only - (Mocking).
        /// </summary>
        public static void SetTestingInstance(IMessageService newInstance)
        {
            // Passing null restores the default instance on the next read of Instance.
            _msgService = newInstance;
        }

        /// <summary>
        /// Gets the real instance of messageService (default)
        /// </summary>
        public static IMessageService Instance
        {
            get
            {
                // Lazy and not synchronised; concurrent first reads all resolve to the same
                // singleton anyway.
                if (_msgService == null) _msgService = DefaultInstance;
                return _msgService;
            }
        }

        /// <summary>
        /// Gets the real instance of the service
        /// </summary>
        public static IMessageService DefaultInstance
        {
            get
            {
                return MessageService.Instance;
            }
        }
    }
}
