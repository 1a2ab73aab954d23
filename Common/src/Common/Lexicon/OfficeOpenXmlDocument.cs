/*
 * Extracts plain text from a zipped Word document, Word template, PowerPoint presentation or XPS
 * document, choosing the reader by file extension in the constructor. The Office reader looks up
 * the main parts in [Content_Types].xml, orders them in documentsPaths, then streams each part and
 * turns text, paragraph, tab and break elements into the output. The XPS reader orders every fixed
 * page in xpsDocumentsPaths and joins the Glyphs strings, starting a new line whenever the
 * vertical origin changes. Both readers store the result in Text, wrap any failure in one "Unable
 * to load file." exception, and close the archive and its file stream in finally.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Common.Lexicon
{
    public class OfficeOpenXmlDocument
    {
        /// <summary>
        /// This part sits at the zip root and maps each part name to a content type, which is how
        /// the Office reader finds the main document parts.
        /// </summary>
        private const string ContentTypesFilePath = "[Content_Types].xml";
        private const string XPS_DocsFilesPattern = @"^Documents/\d+/Pages/\d+.fpage$";
        /// <summary>
        /// The key sets the reading order: a slide number for slide parts, otherwise the child
        /// index in [Content_Types].xml. The value is the part path without its leading slash.
        /// </summary>
        private SortedList<int, string> documentsPaths = new SortedList<int, string>();
        /// <summary>
        /// The key is document number * 1000 + page number, so iteration runs document by document,
        /// then page by page.
        /// </summary>
        private SortedList<int, ZipEntry> xpsDocumentsPaths = new SortedList<int, ZipEntry>();

        /// <summary>
        /// [Content_Types].xml
        /// </summary>
        public XmlDocument ContentTypesXml { get; set; }
        /// <summary>
        /// The thumbnal of the document
        /// </summary>
        public Image Thumbnail { get; set; }
        /// <summary>
        /// The text of the document
        /// </summary>
        public string Text { get; private set; }
        /// <summary>
        /// The name inside the zip root folder of the document
        /// </summary>
        public string FileName { get; private set; }

        private OfficeOpenXmlDocument()
        { }

        /// <summary>
        /// Loading happens here, so a constructed instance already has Text filled. The extension
        /// is lower-cased first, so ".DOCX" is accepted like ".docx". An unknown extension throws
        /// before the file is opened.
        /// </summary>
        public OfficeOpenXmlDocument(string fileName)
        {
            FileName = fileName;

            switch (Path.GetExtension(fileName).ToLower())
            {
                case ".docx":
                    LoadOfficeXml(fileName, "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml");
                    break;
                case ".docm":
                    LoadOfficeXml(fileName, "application/vnd.ms-word.document.macroEnabled.main+xml");
                    break;
                case ".dotx":
                    LoadOfficeXml(fileName, "application/vnd.openxmlformats-officedocument.wordprocessingml.template.main+xml");
                    break;
                case ".dotm":
                    LoadOfficeXml(fileName, "application/vnd.ms-word.template.macroEnabledTemplate.main+xml");
                    break;
                case ".pptx":
                    // In a presentation every slide part has this content type, so one entry is
                    // collected per slide.
                    LoadOfficeXml(fileName, "application/vnd.openxmlformats-officedocument.presentationml.slide+xml");
                    break;
                case ".xps":
                    LoadXpsXml(fileName);
                    break;
                default:
                    throw new Exception("This file type is not supported.");
            }
        }

        /// <summary>
        /// DocumentContentType picks which overridden parts count as document content. Text is only
        /// assigned after every matching part has been read, so a failure leaves it unset.
        /// </summary>
        private void LoadOfficeXml(string fileName, string DocumentContentType)
        {
            StringBuilder sb = new StringBuilder();
            ZipFile zipFile = null;
            try
            {
                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                zipFile = new ZipFile(fileStream);
                // GetEntry gives null for a missing entry, so a package without this part fails on
                // the IsCrypted check and ends in the wrapped exception below.
                ZipEntry entry = zipFile.GetEntry(ContentTypesFilePath);
                if (entry.IsCrypted) { throw new Exception("The content is crypted"); }
                //Load the content types
                using (Stream inStream = zipFile.GetInputStream(entry))
                {
                    ContentTypesXml = new XmlDocument();
                    // With no resolver, loading does not fetch external DTDs or entities
                    // referenced by the XML.
                    ContentTypesXml.XmlResolver = null;
                    ContentTypesXml.Load(inStream);

                    // The index i doubles as the default order key, so non-slide parts keep the
                    // order in which they are listed.
                    for (int i = 0; i < ContentTypesXml["Types"].ChildNodes.Count; i++)
                    {
                        XmlNode node = ContentTypesXml["Types"].ChildNodes[i];
                        if (node.LocalName == "Override")
                        {
                            if (node.Attributes["ContentType"].Value == DocumentContentType)
                            {
                                int fileNumber = i;
                                string path = node.Attributes["PartName"].Value;
                                string fileCompName = Path.GetFileNameWithoutExtension(path);
                                //Put the fileCompName in order
                                if (fileCompName.StartsWith("slide"))
                                    fileNumber = int.Parse(fileCompName.Substring(5));
                                // PartName starts with "/" but zip entry names do not, so
                                // "/word/document.xml" becomes "word/document.xml". A repeated key
                                // makes Add throw.
                                documentsPaths.Add(fileNumber, path.Remove(0, 1));
                            }
                        }
                    }
                }
                //Load the content of the documents
                foreach (KeyValuePair<int, string> keyVal in documentsPaths)
                {
                    ZipEntry documentEntry = zipFile.GetEntry(keyVal.Value);
                    // One missing, directory or encrypted part aborts the whole load rather than
                    // being skipped.
                    if (documentEntry == null || !documentEntry.IsFile || documentEntry.IsCrypted)
                    {
                        throw new Exception(string.Format("Unable to unzip file: '{0}'", keyVal.Value));
                    }
                    using (Stream inStrem = zipFile.GetInputStream(documentEntry))
                    {
                        XmlReader xmlReader = XmlReader.Create(inStrem);
                        while (xmlReader.Read())
                        {
                            // Only start and end tags are examined. LocalName drops the namespace
                            // prefix, so w:t and a:t both match "t".
                            if (xmlReader.NodeType == XmlNodeType.Element || xmlReader.NodeType == XmlNodeType.EndElement)
                            {
                                switch (xmlReader.LocalName)
                                {
                                    case "t":
                                        // ReadString consumes the element's text. Runs are
                                        // appended with no separator, because one word can be
                                        // split across several runs.
                                        sb.Append(xmlReader.ReadString());
                                        break;
                                    //End of Paragraph
                                    case "p":
                                        // The line break is added on the closing tag. An empty
                                        // self-closing paragraph arrives only as an Element node,
                                        // so it adds no line.
                                        if (xmlReader.NodeType == XmlNodeType.EndElement)
                                            sb.AppendLine();
                                        break;
                                    case "tab":
                                        // IsStartElement is false on an end tag, so a tab or break
                                        // adds its character once, not twice.
                                        if (xmlReader.IsStartElement())
                                            sb.Append("\t");
                                        break;
                                    case "cr":
                                    case "br":
                                        if (xmlReader.IsStartElement())
                                            sb.AppendLine();
                                        break;

                                }
                            }
                        }
                    }
                }
                Text = sb.ToString();
            }
            catch (Exception ex)
            {
                // The original error is kept as InnerException.
                throw new Exception("Unable to load file.", ex);
            }
            finally
            {
                if (zipFile != null)
                {
                    // Setting IsStreamOwner makes Close also close the FileStream opened above,
                    // which is not disposed anywhere else.
                    zipFile.IsStreamOwner = true;
                    zipFile.Close();
                }
            }
        }

        private void LoadXpsXml(string fileName)
        {
            StringBuilder sb = new StringBuilder();
            ZipFile zipFile = null;
            try
            {
                FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                zipFile = new ZipFile(fileStream);
                // This holds the OriginY of the previous glyph run and carries across pages. It
                // starts at 0, so the first run with a non-zero origin begins with a line break.
                float lasyYpos = 0f;
                Regex xpsDocsFilesReg = new Regex(XPS_DocsFilesPattern);//Documents/1/Pages/1.fpage
                Regex numberReg = new Regex(@"\d+");
                // Every entry is checked, not just pages, so any encrypted entry in the archive
                // aborts the load.
                foreach (ZipEntry entry in zipFile)
                {
                    if (entry.IsCrypted)
                        throw new Exception("The content is crypted");
                    if (xpsDocsFilesReg.IsMatch(entry.Name))
                    {
                        Match fileIndexesMat = numberReg.Match(entry.Name);
                        // The first number is the document and the second the page. For example,
                        // "Documents/2/Pages/15.fpage" gives 2000 + 15 = 2015. Keys stay distinct
                        // only while page numbers stay below 1000; a repeated key makes Add throw.
                        int fileIndex = 1000 * int.Parse(fileIndexesMat.Value);
                        fileIndex += int.Parse(fileIndexesMat.NextMatch().Value);
                        xpsDocumentsPaths.Add(fileIndex, entry);
                    }
                }
                // SortedList returns the values in key order, so pages are read in document and
                // page order whatever their order in the zip.
                foreach (ZipEntry entry in xpsDocumentsPaths.Values)
                {
                    using (Stream inStrem = zipFile.GetInputStream(entry))
                    {
                        XmlReader xmlReader = XmlReader.Create(inStrem);
                        while (xmlReader.Read())
                        {
                            if (xmlReader.NodeType == XmlNodeType.Element || xmlReader.NodeType == XmlNodeType.EndElement)
                            {
                                // Lower-casing makes the match case-insensitive, so "Glyphs" and
                                // "glyphs" are treated alike.
                                switch (xmlReader.LocalName.ToLower())
                                {
                                    case "glyphs":
                                        {
                                            // When the attribute is absent, str is null and Append
                                            // adds nothing.
                                            string str = xmlReader.GetAttribute("UnicodeString");
                                            string yposStr = xmlReader.GetAttribute("OriginY");
                                            float ypos = 0;
                                            // A break is added only when OriginY parses as an
                                            // invariant-culture number and differs from the
                                            // previous one. For example, origins 100, 100, 120
                                            // give a break, the first two runs joined, then a
                                            // break before the third. A run with no OriginY, or
                                            // one that cannot be parsed, continues the current
                                            // line.
                                            if (!string.IsNullOrEmpty(yposStr) && 
                                                float.TryParse(yposStr, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out ypos) && 
                                                lasyYpos != ypos)
                                            {
                                                sb.AppendLine();
                                                lasyYpos = ypos;
                                            }
                                            sb.Append(str);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
                Text = sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to load file.", ex);
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.IsStreamOwner = true;
                    zipFile.Close();
                }
            }
        }
    }
}
