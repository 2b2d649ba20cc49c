/*
 * Turns a group bit selector into realtime bit variables, one for each set bit among the low eight
 * bits of its Value, each published at a 1-based channel index in the selector's group. A null
 * selector yields an empty list.
 */
namespace GARTENO.UI.Controls.Panels.XmlDriverPanel.Realtime
{
    using GARTENO.Model;
    using GARTENO.Model.Channels;
    using GARTENO.Model.Interfaces.XmlDriver;
    using GARTENO.Model.XmlDriver.Variables.Realtime;
    using GARTENO.UI.Controls.Selectors.Interfaces;
    using System.Collections.Generic;

    internal static class IGroupBitSelectorExtensions
    {
        #region Methods

        public static IEnumerable<IRealtimeBitVariable> ConvertToModel(this IGroupBitSelector? bitSelector, IoType channelType)
        {
            var variables = new List<IRealtimeBitVariable>(8);

            if (bitSelector == null)
                return variables;

            for (int i = 0; i < 8; ++i)
            {
                var mask = 1 << i;
                var isPublished = (bitSelector.Value & mask) != 0;
                if (isPublished)
                {
                    var variable = new RealtimeBitVariable();

                    // Bit i maps to channel i + 1: a Value of 0b101 sets bits 0 and 2 and yields
                    // variables for channels 1 and 3.
                    variable.Identifier = new ChannelIdentifier(bitSelector.Group, i + 1, channelType);
                    variable.IsPublished = isPublished;

                    variables.Add(variable);
                }
            }
            return variables;
        }

        #endregion // Methods
    }
}
