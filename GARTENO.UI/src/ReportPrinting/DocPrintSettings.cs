/*
 * Holds report print options and the output path; the three print flags default to true and the
 * path to the constructor argument.
 */
using GARTENO.UI.Interfaces.ReportPrinting;

namespace GARTENO.UI.ReportPrinting
{
    class DocPrintSettings : IDocPrintSettings
    {
        public bool PrintRegisterEntries { get; set; } = true;
        public bool PrintCoilEntries { get; set; } = true;
        public bool OpenFileWhenCompleted { get; set; } = true;

        /// <summary>
        /// Without an argument, FilePath starts as null.
        /// </summary>
        public DocPrintSettings(string filePath = null)
        {
            FilePath = filePath;
        }

        public string FilePath { get; set; }
    }
}
