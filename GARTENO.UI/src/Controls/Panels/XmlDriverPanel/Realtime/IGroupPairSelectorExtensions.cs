/*
 * Turns a checked group pair selector into a single realtime word variable at channel 1 of the
 * selector's group, named after the group. A null or unchecked selector yields null, so any
 * variable returned is marked as published.
 */
namespace GARTENO.UI.Controls.Panels.XmlDriverPanel.Realtime
{
    using GARTENO.Model;
    using GARTENO.Model.Channels;
    using GARTENO.Model.Interfaces.XmlDriver;
    using GARTENO.Model.XmlDriver.Variables.Realtime;
    using GARTENO.UI.Controls.Selectors.Interfaces;

    internal static class IGroupPairSelectorExtensions
    {
        #region Methods

        public static IRealtimeWordVariable? ConvertToModel(this IGroupPairSelector? wordSelector, IoType channelType)
        {
            if (wordSelector == null)
                return null;

            if (!wordSelector.IsChecked)
                return null;

            return new RealtimeWordVariable
            {
                Identifier = new ChannelIdentifier(wordSelector.Group, 1, channelType),
                IsPublished = wordSelector.IsChecked,
                VarName = wordSelector.GroupName
            };
        }

        #endregion // Methods
    }
}
