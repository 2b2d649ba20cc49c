/*
 * Message carrying channel group states as a list made by calling GetCopy on each group in the
 * input.
 */
using System.Collections.Generic;
using System.Linq;
using IXRITOR.Messages;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Messages.Dupline
{
    public class NewGroupStatusMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Dupline.NewGroupStatus";
        public IEnumerable<IChannelGroup> NewGroupStates { get; protected set; }

        public NewGroupStatusMessage(IEnumerable<IChannelGroup> newGroupStates) 
        {
            // A null input yields an empty list, so NewGroupStates is never null after
            // construction. A null element inside the input throws when GetCopy is called on it.
            if (newGroupStates != null)
            {
                // The copies are taken once here, so every enumeration yields the same snapshot.
                NewGroupStates = newGroupStates.Select(x => x.GetCopy()).ToList();
            }
            else
            {
                NewGroupStates = new List<IChannelGroup>();
            }
        }
    }
}
