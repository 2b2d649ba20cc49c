/*
 * Holds report output options: file path, which entry kinds to print, and opening when done.
 */
namespace GARTENO.UI.Interfaces.ReportPrinting
{
    internal interface IDocPrintSettings
    {
        string FilePath { get; set; }

        bool PrintRegisterEntries { get; set; }

        bool PrintCoilEntries { get; set; }

        bool OpenFileWhenCompleted { get; set; }
    }
}
