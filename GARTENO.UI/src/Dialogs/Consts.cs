/*
 * Holds file extensions, without leading dots, for project, firmware, PDF, Excel and XML driver
 * files.
 */
namespace GARTENO.UI.Dialogs
{
    static class Consts
    {
        public const string GartenoFileExtension = "garteno";
        public const string FirmwareFileExtension = "hex";
        public const string PdfFileExtension = "pdf";
        public const string ExcelFileExtension = "xlsx";
        public const string XmlDriverFileExtension = "xml";
    }
}
