/*
 * Report entry that adds a description to the base fields.
 */
namespace GARTENO.Model.Interfaces.Report {
    public interface IReportCoilEntry : IReportBaseEntry {
        string Description { get; }
    }
}
