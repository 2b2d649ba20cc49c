/*
 * Serializes an XDocument to a string with one-space indentation, its own declaration on the first
 * line, LF line endings and no space before self-closing tag ends.
 */
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace FENTATIA.DataAccess.DriverEditorEngine.Extensions
{
    public static class XDocumentExtensions
    {
        public static string ToStringWithXmlDeclaration(this XDocument doc)
        {
            // Without OmitXmlDeclaration the writer would emit its own declaration, which reports
            // utf-16 for a StringBuilder target.
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true,
                IndentChars = " ",
                OmitXmlDeclaration = true
            };

            StringBuilder sb = new StringBuilder();
            XmlWriter writer = XmlWriter.Create(sb, settings);
            doc.Save(writer);
            writer.Flush();

            string xml = sb.ToString();
            // Prepends the declaration only when the document has one, because Declaration is otherwise null.
            xml = doc.Declaration != null ? doc.Declaration.ToString() + "\n" + xml : xml;
            // Turns "<a />" into "<a/>" and CRLF line breaks from the writer into LF.
            return xml.Replace("\r\n", "\n").Replace(" />", "/>");
        }
    }
}
