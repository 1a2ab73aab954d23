/*
 * Writes small sample files into a test folder and returns each file's full path, ready to be
 * uploaded as a document. Png fills a bitmap with one colour and Text writes a string. Docx and
 * Odt build minimal word-processing packages through Zip, which takes entry names and contents in
 * alternating order. Paragraph text is spliced into the XML as given, so callers pass plain words
 * without markup characters.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace MyRepository.Tests
{
    /// <summary>
    /// Sample documents made on the spot in a folder of the test.
    /// </summary>
    public static class Samples
    {
        public static string Png(string folder, string name, int width, int height)
        {
            string fileName = Path.Combine(folder, name);
            // Graphics is disposed before Save, so the fill is complete when the PNG is written.
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.FromArgb(200, 40, 40));
                bitmap.Save(fileName, ImageFormat.Png);
            }
            return fileName;
        }

        public static string Text(string folder, string name, string text)
        {
            string fileName = Path.Combine(folder, name);
            File.WriteAllText(fileName, text);
            return fileName;
        }

        /// <summary>
        /// Arguments pair up as name, content, name, content; ("a.xml", "&lt;a/&gt;", "b.xml",
        /// "&lt;b/&gt;") gives two entries, so the count must be even. Create mode needs a file
        /// name that does not exist yet.
        /// </summary>
        private static string Zip(string fileName, params string[] namesAndContents)
        {
            using (ZipArchive zip = ZipFile.Open(fileName, ZipArchiveMode.Create))
            {
                for (int i = 0; i < namesAndContents.Length; i += 2)
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(namesAndContents[i]).Open(), new UTF8Encoding(false)))
                        writer.Write(namesAndContents[i + 1]);
            }
            return fileName;
        }

        public static string Docx(string folder, string name, string paragraph1, string paragraph2)
        {
            // The content-types part maps /word/document.xml to the main document type; each
            // paragraph becomes one w:p holding a single run.
            return Zip(Path.Combine(folder, name),
                "[Content_Types].xml", "<?xml version=\"1.0\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                + "<Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>",
                "word/document.xml", "<?xml version=\"1.0\"?><w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>"
                + "<w:p><w:r><w:t>" + paragraph1 + "</w:t></w:r></w:p><w:p><w:r><w:t>" + paragraph2 + "</w:t></w:r></w:p></w:body></w:document>");
        }

        public static string Odt(string folder, string name, string paragraph1, string paragraph2)
        {
            // The word inside font-face-decls sits outside the text body; SearchTests expects a
            // full-text search for it to find nothing.
            return Zip(Path.Combine(folder, name),
                "content.xml", "<?xml version=\"1.0\"?><office:document-content xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" "
                + "xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\"><office:font-face-decls>Styleword</office:font-face-decls><office:body><office:text>"
                + "<text:p>" + paragraph1 + "</text:p><text:p>" + paragraph2 + "</text:p></office:text></office:body></office:document-content>");
        }
    }
}
