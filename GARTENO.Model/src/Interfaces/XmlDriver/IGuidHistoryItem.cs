/*
 * Pairs a creation time with a Guid held as a long, not as System.Guid.
 */
using System;

namespace GARTENO.Model.Interfaces.XmlDriver {
    public interface IGuidHistoryItem {
        DateTime CreationTime { get; }
        long Guid { get; }
    }
}
