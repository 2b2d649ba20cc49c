namespace GARTENO.UI.Interfaces.Report
{
    /// <summary>
    /// A coil row adds nothing to the base entry: description, access, functions, address and live
    /// data.
    /// </summary>
    internal interface IReportCoilEntryView : IReportBaseEntryView
    {
    }
}
