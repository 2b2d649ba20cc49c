using System;

namespace IXRITOR.Messages
{
    /// <summary>
    /// Enum defining the avaliable observer priorities.
    /// </summary>
    public enum MessagePriority
    {
        /// <summary>
        /// Indicates that a given Observer requires low priority in delivery. Observers with such priority - must have no message handling logic.
        /// </summary>
        Low = 0,
        /// <summary>
        /// Indicates that a given observer requires higher priority than those marked as "Low" - thus can have better delivery guarantee than the low ones.
        /// </summary>
        High = 1,

        /// <summary>Default message handling priority.</summary>
        Default = High
    }

}
