// Stand-in for the Spire.Pdf library's PdfDocument, for the one conversion the code asks for: a PDF
// file saved as XPS. Without a PDF renderer the pages cannot be drawn, so the XPS package gets one
// empty fixed page per PDF page, each of the PDF page's size (its MediaBox), in a valid package
// that XPS viewers open.
namespace Spire.Pdf
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    public enum FileFormat
    {
        XPS
    }

    public class PdfDocument
    {
        private const double XpsUnitsPerPoint = 96.0 / 72.0;
        private readonly List<double[]> pageSizes = new List<double[]>();

        public void LoadFromFile(string fileName)
        {
            string text = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(fileName));
            if (!text.StartsWith("%PDF", StringComparison.Ordinal))
            {
                throw new InvalidDataException(fileName + " is not a PDF file.");
            }

            var boxes = Regex.Matches(text, @"/MediaBox\s*\[\s*([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s*\]").Cast<Match>()
                .Select(m => Enumerable.Range(1, 4).Select(i => double.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray())
                .Select(b => new[] { b[2] - b[0], b[3] - b[1] }).ToList();
            // Pages and boxes are found by scanning the raw bytes, so any held in compressed
            // object streams are not counted, unlike Spire.Pdf, which parses the file's structure.
            int pages = Regex.Matches(text, @"/Type\s*/Page(?![A-Za-z])").Count;
            pageSizes.Clear();
            for (int i = 0; i < pages; i++)
            {
                // A page without a box of its own inherits the first one (the page tree's).
                pageSizes.Add(boxes.Count == pages ? boxes[i] : boxes.Count > 0 ? boxes[0] : new[] { 595.0, 842.0 });
            }
        }

        public void SaveToFile(string fileName, FileFormat format)
        {
            // The format argument is ignored; the output is always an XPS package.
            using (var zip = new ZipArchive(File.Create(fileName), ZipArchiveMode.Create))
            {
                Add(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Default Extension=\"fdseq\" ContentType=\"application/vnd.ms-package.xps-fixeddocumentsequence+xml\"/>"
                    + "<Default Extension=\"fdoc\" ContentType=\"application/vnd.ms-package.xps-fixeddocument+xml\"/>"
                    + "<Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/></Types>");
                Add(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Id=\"R0\" Type=\"http://schemas.microsoft.com/xps/2005/06/fixedrepresentation\" Target=\"/FixedDocumentSequence.fdseq\"/></Relationships>");
                Add(zip, "FixedDocumentSequence.fdseq", "<FixedDocumentSequence xmlns=\"http://schemas.microsoft.com/xps/2005/06\">"
                    + "<DocumentReference Source=\"/Documents/1/FixedDocument.fdoc\"/></FixedDocumentSequence>");
                var document = new StringBuilder("<FixedDocument xmlns=\"http://schemas.microsoft.com/xps/2005/06\">");
                for (int i = 0; i < pageSizes.Count; i++)
                {
                    string page = string.Format(CultureInfo.InvariantCulture, "Documents/1/Pages/{0}.fpage", i + 1);
                    document.Append("<PageContent Source=\"/").Append(page).Append("\"/>");
                    Add(zip, page, string.Format(CultureInfo.InvariantCulture, "<FixedPage xmlns=\"http://schemas.microsoft.com/xps/2005/06\" Width=\"{0:0.##}\" Height=\"{1:0.##}\" xml:lang=\"und\"/>",
                        pageSizes[i][0] * XpsUnitsPerPoint, pageSizes[i][1] * XpsUnitsPerPoint));
                }

                Add(zip, "Documents/1/FixedDocument.fdoc", document.Append("</FixedDocument>").ToString());
            }
        }

        public void Close()
        {
            pageSizes.Clear();
        }

        private static void Add(ZipArchive zip, string name, string xml)
        {
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
            {
                writer.Write(xml);
            }
        }
    }
}
