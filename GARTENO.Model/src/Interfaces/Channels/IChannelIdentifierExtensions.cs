using System;

namespace GARTENO.Model.Interfaces.Channels
{
    /// <summary>
    /// Ordering helpers for channel identifiers. With checkIoType, channels of different types are
    /// ordered by the numeric value of their type before their index.
    /// </summary>
    public static class IChannelIdentifierExtensions
    {
        /// <summary>
        /// Helper class for <see cref="ExecuteCheck"/> holding the null-check results and the compare function
        /// </summary>
        private class InnerCheck
        {
            /// <summary>Return value when this object has the same 'normal' index as the other object. Default = false </summary>
            public bool BothEqualsResult;
            /// <summary>Return value when both objects are null. Default = false</summary>
            public bool BothNullResult;
            /// <summary>Return value when this object is null. Default = false</summary>
            public bool ThisIsNullResult;
            /// <summary>Return value when the other object is null. Default = false</summary>
            public bool OtherIsNullResult;
            /// <summary>Compare-function which decides on how the <c>Index</c> values get compared. (e.g Less Than, Bigger Than, Equal To, ...). | Firts parameter: this objects index, Second parameter: the other objects index |</summary>
            public Func<int, int, bool> CompareFunction;
        }

        /// <summary>
        /// Handles the null check and runs the compare function
        /// </summary>
        /// <param name="thisChannel"></param>
        /// <param name="otherChannel"></param>
        /// <param name="checkIoType">True = Input != Output &amp; False = Input == Output</param>
        /// <param name="check">Function for null check and compare function</param>
        /// <returns></returns>
        private static bool ExecuteCheck(IChannelIdentifier thisChannel, IChannelIdentifier otherChannel, bool checkIoType, InnerCheck check)
        {
            // Same object or both null
            if (thisChannel == otherChannel)
            {
                // Both references are the same or both are null. BothNullResult is never read,
                // because this branch also covers the both-null case.
                return check.BothEqualsResult;
            }

            // other channel null
            if (otherChannel == null)
            {
                // The other-null test comes before the this-null test, so both-null cannot reach
                // here.
                return check.OtherIsNullResult;
            }

            // Own channel null
            if (thisChannel == null)
            {
                return check.ThisIsNullResult;
            }

            if (checkIoType && thisChannel.ChannelType != otherChannel.ChannelType)
            {
                // Types differ, so the type values alone decide. Indexes are not compared, and two
                // channels of different types are never equal.
                return check.CompareFunction((int)thisChannel.ChannelType, (int)otherChannel.ChannelType);
            }

            // Default
            return check.CompareFunction(thisChannel.Index, otherChannel.Index);
        }

        /// <summary>
        /// Compares the 'normal' index of this object and compares it to the 'normal' index of the other object. So that Input[1] &lt; Input[2] &lt; Input[3] ...
        /// </summary>
        /// <param name="thisChannel"></param>
        /// <param name="otherChannel"></param>
        /// <param name="checkIoType">True = Input != Output &amp; False = Input == Output</param>
        /// <returns></returns>
        public static bool SmallerThan(this IChannelIdentifier thisChannel, IChannelIdentifier otherChannel, bool checkIoType = true)
        {
            // A null this channel counts as smaller than any non-null channel.
            InnerCheck innerCheck = new InnerCheck()
            {
                BothEqualsResult = false,
                BothNullResult = false,
                ThisIsNullResult = true,
                OtherIsNullResult = false,
                CompareFunction = (x, y) => x < y
            };
            return ExecuteCheck(thisChannel, otherChannel, checkIoType, innerCheck);
        }

        /// <summary>
        /// Compares the 'normal' index of this object and compares it to the 'normal' index of the other object. So that Input[1] &lt; Input[2] &lt; Input[3] ... and Input[3] == Input[3]
        /// </summary>
        /// <param name="thisChannel"></param>
        /// <param name="otherChannel"></param>
        /// <param name="checkIoType">True = Input != Output &amp; False = Input == Output</param>
        /// <returns></returns>
        public static bool SmallerOrEqualThan(this IChannelIdentifier thisChannel, IChannelIdentifier otherChannel, bool checkIoType = true)
        {
            // A null this channel counts as smaller than or equal to any channel, including a null
            // one.
            InnerCheck innerCheck = new InnerCheck()
            {
                BothEqualsResult = true,
                BothNullResult = true,
                ThisIsNullResult = true,
                OtherIsNullResult = false,
                CompareFunction = (x, y) => x <= y,
            };
            return ExecuteCheck(thisChannel, otherChannel, checkIoType, innerCheck);
        }

        /// <summary>
        /// Compares the 'normal' index of this object and compares it to the 'normal' index of the other object. So that Input[3] &gt; Input[2] &gt; Input[1] ...
        /// </summary>
        /// <param name="thisChannel"></param>
        /// <param name="otherChannel"></param>
        /// <param name="checkIoType">True = Input != Output &amp; False = Input == Output</param>
        /// <returns></returns>
        public static bool BiggerThan(this IChannelIdentifier thisChannel, IChannelIdentifier otherChannel, bool checkIoType = true)
        {
            // Any non-null channel counts as bigger than a null other channel.
            InnerCheck innerCheck = new InnerCheck()
            {
                BothEqualsResult = false,
                BothNullResult = false,
                ThisIsNullResult = false,
                OtherIsNullResult = true,
                CompareFunction = (x, y) => x > y,
            };
            return ExecuteCheck(thisChannel, otherChannel, checkIoType, innerCheck);
        }

        /// <summary>
        /// Compares the 'normal' index of this object and compares it to the 'normal' index of the other object. So that Input[3] &gt; Input[2] &gt; Input[1] ... and Input[3] == Input[3]
        /// </summary>
        /// <param name="thisChannel"></param>
        /// <param name="otherChannel"></param>
        /// <param name="checkIoType">True = Input != Output &amp; False = Input == Output</param>
        /// <returns></returns>
        public static bool BiggerOrEqualThan(this IChannelIdentifier thisChannel, IChannelIdentifier otherChannel, bool checkIoType = true)
        {
            // A null other channel counts as being met by any this channel.
            InnerCheck innerCheck = new InnerCheck()
            {
                BothEqualsResult = true,
                ThisIsNullResult = false,
                OtherIsNullResult = true,
                CompareFunction = (x, y) => x >= y
            };
            return ExecuteCheck(thisChannel, otherChannel, checkIoType, innerCheck);
        }

        /// <summary>
        /// Compares the 'normal' index of this object and compares it to the 'normal' index of the other object. So that Input[3] == Input[3]
        /// </summary>
        /// <param name="thisChannel"></param>
        /// <param name="otherChannel"></param>
        /// <param name="checkIoType">True = Input != Output &amp; False = Input == Output</param>
        /// <returns></returns>
        public static bool EqualTo(this IChannelIdentifier thisChannel, IChannelIdentifier otherChannel, bool checkIoType = true)
        {
            // Null equals only null. Without checkIoType, channels of different types with the
            // same index are equal.
            InnerCheck innerCheck = new InnerCheck()
            {
                BothEqualsResult = true,
                BothNullResult = true,
                ThisIsNullResult = false,
                OtherIsNullResult = false,
                CompareFunction = (x, y) => x == y
            };
            return ExecuteCheck(thisChannel, otherChannel, checkIoType, innerCheck);
        }

        /// <summary>
        /// Checks if this channel is between or equal the two given channel identifiers
        /// </summary>
        /// <param name="thisChannel"></param>
        /// <param name="startRange"></param>
        /// <param name="stopRange"></param>
        /// <param name="checkIoType">True = Input != Output &amp; False = Input == Output</param>
        /// <returns>True if this channel is inside or equal to the range | False otherwise</returns>
        public static bool IsInsideRange(this IChannelIdentifier thisChannel, IChannelIdentifier startRange, IChannelIdentifier stopRange, bool checkIoType = true)
        {
            // Builds a temporary range from the two bounds. The start bound is expected to be the
            // lower one, or nothing falls inside.
            return thisChannel.IsInsideRange(new GARTENO.Model.Channels.ChannelRange(startRange, stopRange), checkIoType);
        }

        /// <summary>
        /// Checks if this channel is inside or equal to the given channel range
        /// </summary>
        /// <param name="thisChannel"></param>
        /// <param name="range"></param>
        /// <param name="checkIoType">True = Input != Output &amp; False = Input == Output</param>
        /// <returns>True if this channel is inside or equal to the range | False otherwise</returns>
        public static bool IsInsideRange(this IChannelIdentifier thisChannel, IChannelRange range, bool checkIoType = true)
        {
            // A null range throws here, because Contains is called as an instance method on it.
            return range.Contains(thisChannel, checkIoType);
        }
    }

    public static class IChannelRangeExtensions
    {
        public static bool EqualTo(this IChannelRange thisRange, IChannelRange otherRange, bool checkIoType = true)
        {
            // Same reference or both null.
            if (thisRange == otherRange) { return true; }
            // Exactly one range is null.
            if (thisRange == null ^ otherRange == null) { return false; }
#pragma warning disable S1067
            // Both endpoints must match under the same type rule. For example, 1..4 and 1..4 are
            // equal.
            bool startRange = thisRange.StartChannel.EqualTo(otherRange.StartChannel, checkIoType);
            bool stopRange = thisRange.StopChannel.EqualTo(otherRange.StopChannel, checkIoType);
            return startRange && stopRange;
#pragma warning restore S1067
        }

        /// <summary>
        /// Bounds are inclusive. For example, range 2..5 contains 2, 3, 4 and 5, and does not
        /// contain 6.
        /// </summary>
        public static bool Contains(this IChannelRange thisRange, IChannelIdentifier channel, bool checkIoType = true)
        {
            if (thisRange == null || channel == null) { return false; }
#pragma warning disable S1067
            // A null start channel counts as smaller than any channel, so a missing start bound
            // behaves as unbounded.
            bool start = thisRange.StartChannel.SmallerOrEqualThan(channel, checkIoType);
            bool stop = thisRange.StopChannel.BiggerOrEqualThan(channel, checkIoType);

            // An open side lets channels past that bound count as inside.
            if (thisRange.IsOpenRange)
            {
                // if open range no end point specified allow channels outside of reserved range
                start |= thisRange.IsOpenRangeLow;
                stop |= thisRange.IsOpenRangeHigh;
            }

            return start && stop;
#pragma warning restore S1067
        }

        /// <summary>
        /// True when the two ranges share at least one channel. With includeSymbols the end
        /// channels count too (inclusive bounds, so A1-A4 and A4-A8 intersect); without it the
        /// ranges must overlap beyond a shared end channel.
        /// </summary>
        public static bool Intersects(this IChannelRange thisRange, IChannelRange otherRange, bool includeSymbols = false)
        {
            if (thisRange == null || otherRange == null) { return false; }
            if (includeSymbols)
            {
                return thisRange.Contains(otherRange.StartChannel) || thisRange.Contains(otherRange.StopChannel)
                    || otherRange.Contains(thisRange.StartChannel) || otherRange.Contains(thisRange.StopChannel);
            }
            return thisRange.StartChannel.SmallerThan(otherRange.StopChannel) && otherRange.StartChannel.SmallerThan(thisRange.StopChannel);
        }
    }
}
