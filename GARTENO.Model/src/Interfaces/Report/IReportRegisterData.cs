/*
 * One part of a report register, given as a 16-bit mask and a description.
 */
namespace GARTENO.Model.Interfaces.Report {
    public interface IReportRegisterData {
        ushort DataMask { get; }
        string Description { get; }
    }
}
