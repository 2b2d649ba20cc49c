/*
 * Data pair implementing IGuidHistoryItem: a long Guid and its CreationTime.
 */
namespace GARTENO.Model.XmlDriver.GuidHistory
{
    using System;
    using Interfaces.XmlDriver;

    class GuidHistoryItem : IGuidHistoryItem
    {
        public DateTime CreationTime { get; set; }

        public long Guid { get; set; }
    }
}
