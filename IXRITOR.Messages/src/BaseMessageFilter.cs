using System;
using System.Linq;

namespace IXRITOR.Messages
{
    /// <summary>
    /// Base class for filtering messages by message names
    /// </summary>
    public class BaseMessageFilter : IMessageFilter
    {
        public enum FilterRules
        {
            All,
            Match,
            StartsWith, EndsWith, Contains,

            /// <summary>
            /// Default is an alias of Match, so a switch on the value never reaches a separate
            /// Default case.
            /// </summary>
            Default = BaseMessageFilter.FilterRules.Match
        }

        /// <summary>
        /// Dedicated constructor for message filter
        /// </summary>
        /// <param name="msgSysName_FilterMask">Name of messages or a message mask passing thru this filter.</param>
        /// <param name="rule">Rule for applying the message filter against a message system name</param>
        public BaseMessageFilter(string msgSysName_FilterMask, FilterRules rule = FilterRules.Match)
        {
            this.FilterRule = rule;
            this.FilterMask = msgSysName_FilterMask;
        }

        /// <summary>
        /// [ReadWrite] Gets or Sets the filter rule when performing a filter action based on a system name or SystemName mask
        /// </summary>
        public FilterRules FilterRule { get; set; }

        /// <summary>
        /// [ReadWrite] Gets or Sets the message name mask used for filtering messages
        /// </summary>
        public string FilterMask { get; set; }

        /// <summary>
        /// Apply a filter to a message
        /// </summary>
        public virtual bool Apply(IMessageArgs msgArgs)
        {
            FilterRules effRule = this.FilterRule;
            // A null or empty mask always widens the rule to All, whatever rule was configured, so
            // it never compares against an empty name.
            if (string.IsNullOrEmpty(this.FilterMask)) effRule = FilterRules.All;

            // Nullable because the null-conditional calls below yield null when the message
            // SystemName is null; null is then treated as no match.
            bool? retVal = false;
            switch (effRule)
            {
                case FilterRules.All:
                    retVal = true;
                    break;
                case FilterRules.Match:
                    // Exact, case-sensitive comparison; a null SystemName matches only when the
                    // mask is null, which the All override above already handles.
                    retVal = msgArgs.Message.SystemName == FilterMask;
                    break;
                case FilterRules.StartsWith:
                    retVal = msgArgs.Message.SystemName?.StartsWith(FilterMask);
                    break;
                case FilterRules.EndsWith:
                    retVal = msgArgs.Message.SystemName?.EndsWith(FilterMask);
                    break;
                case FilterRules.Contains:
                    retVal = msgArgs.Message.SystemName?.Contains(FilterMask);
                    break;
            }
            // An unknown rule value leaves the initial false, so unrecognised rules drop every
            // message.
            return retVal != null ? retVal.Value : false;
        }
    }
}
