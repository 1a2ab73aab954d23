/*
 * Turns a document into a list of distinct, normalised word keys. GetKeysFromDocument picks a text
 * extractor by file extension: the OpenDocument reader, the Office Open XML reader, a plain-text
 * read with the given encoding, or a RichTextBox for RTF. It then passes the text to
 * GetNormalizedKeysFromText, which splits it into words, lowercases them and removes repeats.
 */
using Common.Lexicon;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Common.Lexicon
{
    public class Lexicon
    {
        public static List<string> GetKeysFromDocument(string documentPath, Encoding txtFileEncoding)
        {
            StringBuilder documentContent;

            // The extension is lowercased, so ".TXT" matches ".txt". Unknown extensions return an
            // empty list without reading the file, and txtFileEncoding is used only for .txt and
            // .csv.
            switch (Path.GetExtension(documentPath).ToLower())
            {
                case ".odt":
                case ".ott":
                case ".odg":
                case ".ods":
                case ".odp":
                    OpenDocumentReader opener = new OpenDocumentReader(documentPath);
                    documentContent = new StringBuilder(opener.Text);
                    break;

                case ".docx":
                case ".pptx":
                case ".dotx":
                case ".docm":
                case ".dotm":
                case ".xps":
                    OfficeOpenXmlDocument officeOpener = new OfficeOpenXmlDocument(documentPath);
                    documentContent = new StringBuilder(officeOpener.Text);
                    break;


                case ".txt":
                case ".csv":
                    // read plain text
                    documentContent = new StringBuilder(System.IO.File.ReadAllText(documentPath, txtFileEncoding));
                    break;

                case ".rtf":
                    // RichTextBox.LoadFile parses the RTF markup, and Text then yields the plain
                    // text.
                    using (RichTextBox rtb = new RichTextBox())
                    {
                        rtb.LoadFile(documentPath);
                        documentContent = new StringBuilder(rtb.Text);
                    }
                    break;

                default:
                    return new List<string>();
            }

            return GetNormalizedKeysFromText(documentContent);
        }

        public static List<string> GetNormalizedKeysFromText(StringBuilder text)
        {
            // The dictionary gives a fast duplicate check while the list keeps first-seen order;
            // the byte value is never read.
            Dictionary<string, byte> keysDictionary = new Dictionary<string, byte>();
            List<string> keysList = new List<string>();
            // \w* also matches empty strings between words; those are dropped by the empty check
            // below.
            Regex reg = new Regex(@"\w*");
            // \w treats underscores as word characters, so replacing them first splits "foo_bar"
            // into "foo" and "bar". This changes the caller's StringBuilder.
            text.Replace('_', ' ');
            Match m = reg.Match(text.ToString());
            while (m.Success)
            {
                // Each match is trimmed, lowercased and passed through
                // Utils.ArrayTools.RemoveDiacritics, so "Word" and "word" produce one key.
                string s = Utils.ArrayTools.RemoveDiacritics(m.Value.Trim().ToLower());
                // Keys longer than MAX_WORD_LENGTH characters are dropped, and the dictionary keeps
                // the first occurrence order without duplicates.
                if (s.Length <= GlobalConstants.MAX_WORD_LENGTH && s != string.Empty && !keysDictionary.ContainsKey(s))
                {
                    keysDictionary.Add(s, 0);
                    keysList.Add(s);
                }
                m = m.NextMatch();
            }

            return keysList;
        }
    }
}
