using System.Linq;
using GARTENO.UI.ReportPrinting.Printers.Base;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.Rendering;
using System.IO;
using PdfSharpCore.Pdf;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;

namespace GARTENO.UI.ReportPrinting.Printers.Pdf
{
    class PdfReportPrinter : BaseReportPrinter
    {
        private Document _document;

        /// <summary>
        /// AddImage reads image files through this loader, set once for the process.
        /// </summary>
        static PdfReportPrinter()
        {
            ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
        }

        /// <summary>
        /// The steps must run in this order: styles need the document, the tables need the section
        /// from the layout, and contents fill the tables the layout created.
        /// </summary>
        protected override void InnerSaveReport()
        {
            CreateDocument();
            DefineStyles();
            CreatePageLayout();
            FillContents();

            ExportDocumentToPdf(_document, PrintSettings.FilePath);
        }

        public Document CreateDocument()
        {
            // Create a new MigraDoc document
            _document = new Document();
            _document.Info.Title = DocInfo.Title;
            _document.Info.Subject = DocInfo.Subject;
            _document.Info.Author = DocInfo.Author;
            // Colours are written as CMYK, for print output.
            _document.UseCmykColor = true;

            return _document;
        }

        void DefineStyles()
        {
            // Get the predefined style Normal.
            Style style = _document.Styles["Normal"];
            // Because all styles are derived from Normal, the next line changes the 
            // font of the whole document. Or, more exactly, it changes the font of
            // all styles and paragraphs that do not redefine the font.
            style.Font.Name = "Verdana";

            style = _document.Styles["Footer"];
            // Centres the page-number footer at 8 cm, about the middle of the text width.
            style.ParagraphFormat.AddTabStop(MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(8), TabAlignment.Center);

            // Create a new style called Table based on style Normal
            style = _document.Styles.AddStyle("Table", "Normal");
            style.Font.Name = "Verdana";
            // Only the second assignment takes effect, so table text is Times New Roman at 9 pt.
            style.Font.Name = "Times New Roman";
            style.Font.Size = Unit.FromPoint(9);

            // Create a new style called Reference based on style Normal
            style = _document.Styles.AddStyle("Reference", "Normal");
            style.ParagraphFormat.SpaceBefore = "5mm";
            style.ParagraphFormat.SpaceAfter = "5mm";
            style.ParagraphFormat.TabStops.AddTabStop("16cm", TabAlignment.Right);
        }

        /// <summary>
        /// Builds the single section: footer, logo, file and date box, then one title and layout
        /// per table.
        /// </summary>
        private void CreatePageLayout()
        {
            // Each MigraDoc document needs at least one section.
            Section section = _document.AddSection();

            Paragraph paragraph = new Paragraph();
            paragraph.AddTab();
            paragraph.AddText("Page ");
            paragraph.AddPageField();
            paragraph.AddText("/");
            // Renders as for example "Page 2/5".
            paragraph.AddNumPagesField();
            section.Footers.Primary.Add(paragraph);

            // Relative path, so it is resolved against the working directory; the file (shipped
            // beside the program) is read here, through ImageSourceImpl.
            Image image = section.AddImage(ImageSource.FromFile("ReportData\\Calmeto.png"));
            image.Left = ShapePosition.Right;
            image.Top = "2.0cm";
            image.Height = "2.0cm";
            image.LockAspectRatio = true;
            // Logo and text box both sit 2 cm from the page top, side by side; Through wrapping
            // lets text run over the logo.
            image.RelativeVertical = RelativeVertical.Page;
            image.RelativeHorizontal = RelativeHorizontal.Margin;
            image.WrapFormat.Style = WrapStyle.Through;

            TextFrame textFrame = section.AddTextFrame();
            textFrame.Left = ShapePosition.Left;
            textFrame.Top = "2.0cm";
            textFrame.Width = "7.0cm";
            textFrame.Height = "2.5cm";
            textFrame.RelativeVertical = RelativeVertical.Page;
            textFrame.RelativeHorizontal = RelativeHorizontal.Margin;

            Paragraph par = textFrame.AddParagraph();
            // Only the file name is shown, not the folder.
            string fileName = Path.GetFileName(PrintSettings.FilePath);
            par.AddText("File: " + fileName);
            par.AddLineBreak();
            par.AddText("Date: ");
            // A date field, filled in when the document is rendered.
            par.AddDateField("dd.MM.yyyy");

            if(ReportTables != null)
            {
                foreach (var reportTable in ReportTables)
                {
                    // Only PDF tables get a layout here; other table types are skipped silently
                    // but still filled later.
                    var pdfTable = reportTable as PdfReportTable;
                    if(pdfTable != null)
                    {
                        var titleParagraph = section.AddParagraph();
                        // The 2 cm gap before each table also clears the header box for the first
                        // one.
                        titleParagraph.Format.SpaceBefore = "2cm";
                        if (!string.IsNullOrEmpty(pdfTable.TitleString))
                        {
                            titleParagraph.AddText(pdfTable.TitleString);
                            titleParagraph.Format.SpaceAfter = "0.2cm";
                        }


                        pdfTable.CreateAndInitLayout(section);
                    }
                }
            }
        }

        void FillContents()
        {
            // Fills every table, after the layout already created the cells.
            if(ReportTables != null)
            {
                foreach (var reportTable in ReportTables)
                {
                    reportTable.FillContents();
                }
            }
        }

        void ExportDocumentToPdf(Document document, string filePath)
        {
            // False keeps Unicode off, so characters outside the default encoding may not appear
            // correctly.
            PdfDocumentRenderer _pdfDocumentRenderer = new PdfDocumentRenderer(false)
            {
                Document = document
            };
            _pdfDocumentRenderer.RenderDocument();
            // Overwrites any existing file at filePath.
            _pdfDocumentRenderer.PdfDocument.Save(filePath);
        }
    }
}
