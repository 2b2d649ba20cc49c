using System;

namespace IXRITOR.Messages
{
    /// <summary>
    /// Interface for message observers.
    /// It is intended to bypass observer interface if advanced observer customization is required ( different package n the future besides the delegate one)
    /// </summary>
    /// <remarks>
    /// MAYBE - in the beginning it should allow us to consume messages purely by not requiring async nature of the MSV.
    /// It will be up to the observer thread to pe implemented in sync or async context.
    /// </remarks>
    public interface IMessageObserver
    {
        /// <summary>
        /// [Read] Observer system wide unique id
        /// </summary>
        int ObserverId { get; }
        /// <summary>
        /// Message observer function ( executed upon a message that passes the observer filter )
        /// </summary>
        Action<IMessageArgs> Handler { get; }
        /// <summary>
        /// [Read ]Observer message filter
        /// </summary>
        IMessageFilter Filter { get; }
        /// <summary>
        /// [Read] Message consumption priority
        /// </summary>
        MessagePriority Priority { get; }
    }
}
