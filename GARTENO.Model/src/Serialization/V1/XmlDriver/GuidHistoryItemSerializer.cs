/*
 * Pairs two long values, a creation time and a Guid number, as one history entry.
 */
using System;

namespace GARTENO.Model.Serialization.V1.XmlDriver
{
    internal class GuidHistoryItemSerializer
    {
        public long CreationTime { get; set; }
        public long Guid { get; set; }
    }
}
