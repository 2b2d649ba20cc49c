using System;
using System.Threading;

namespace IXRITOR.Messages
{
    /// <summary>
    /// Simple message observer. It consists of a message handler (<see cref="Action{T}"/>), thus observers uses delegates by design.
    /// </summary>
    public class MessageObserver : IMessageObserver
    {
        /// <summary>
        /// [Read] System generated observer id - read only, (primariy used for tracking purposes)
        /// </summary>
        public int ObserverId { get; private set; }

        /// <summary>
        /// Message handling function
        /// </summary>
        public Action<IMessageArgs> Handler { get; set; }

        /// <summary>
        /// Observer message filter (consists of message names)
        /// </summary>
        public IMessageFilter Filter { get; private set; }

        /// <summary>
        /// Notification priority - quick ? ( <see cref="MessagePriority"/> )
        /// </summary>
        public MessagePriority Priority { get; set; }

        /// <summary>
        /// Observer system wide id
        /// </summary>
        static int _observerId = 0;

        /// <summary>
        /// Dedicated constructor for Message observer
        /// </summary>
        /// <param name="handler">Delegate used for handling messages for current observer</param>
        /// <param name="filter">Message name filter used for filtering desired messages. Intended to receive only desired messages and drop the rest</param>
        /// <param name="priority">Messaging priority (currently two options)
        /// <list type="bullet">
        /// <item><see cref="MessagePriority.High"/> - this is a heavyweight consumer , that might block the message pipeline messaging</item>
        /// <item><see cref="MessagePriority.Low"/> - in this case msg handler is quite slim , and we can allow handling the message in a low priority context</item>
        /// </list>
        /// </param>
        public MessageObserver(Action<IMessageArgs> handler, IMessageFilter filter, MessagePriority priority = MessagePriority.High)
        {
            // Handler is settable later, and the delivery thread reads it at notify time, so a
            // replacement takes effect on the next delivery.
            this.Handler = handler;
            this.Priority = priority;
            this.Filter = filter;
            // Interlocked keeps ids unique across threads for the process lifetime; the first id
            // is 1, and the service uses it as the subscription key.
            this.ObserverId = Interlocked.Increment(ref _observerId);
        }
    }
}
