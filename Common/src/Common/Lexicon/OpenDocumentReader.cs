/*
 * Opens an OpenDocument package as a zip archive and extracts the plain text of content.xml and
 * the image in thumbnails/thumbnail.png. The text walk skips everything up to office:body, then
 * appends text content. It turns text:tab and text:s into a tab and a space, and ends each
 * paragraph or heading with a line break. The archive is closed in a finally block that also
 * closes the underlying file stream. This constructor never fills ContentXml.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using System.Drawing;

namespace Common.Lexicon
{
    public class OpenDocumentReader
    {
        public XmlDocument ContentXml
        {
            get;
            set;
        }
        public Image Thumbnail
        {
            get;
            set;
        }
        public string Text
        {
            get;
            private set;
        }
        /// <summary>
        /// Private, so a reader can only be created from a file.
        /// </summary>
        private OpenDocumentReader()
        {
        }
        public OpenDocumentReader(string fileName)
        {
            ZipFile zipFile = null;
            StringBuilder tmpSB = new StringBuilder();
            try
            {
                // FileShare.ReadWrite allows opening a file that another process still has open
                // for writing.
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                zipFile = new ZipFile(fs);

                foreach (ZipEntry zipEntry in zipFile)
                {
                    // Entry names are compared case-insensitively, and Text stays null if the
                    // package has no content.xml.
                    if (zipEntry.IsFile && zipEntry.Name.ToLower() == "content.xml")
                    {
                        // Thrown outside the inner try, so it reaches the caller with this message
                        // and is not wrapped.
                        if (zipEntry.IsCrypted)
                        {
                            throw new Exception("The content is crypted");
                        }

                        try
                        {
                            using (Stream stream = zipFile.GetInputStream(zipEntry))
                            {
                                XmlReader xr = XmlReader.Create(stream);

                                // Advances to office:body. If that element is absent, the reader
                                // ends here, the next loop does nothing, and Text becomes an empty
                                // string.
                                while (xr.Read())
                                {
                                    if (xr.Name.ToLower() == "office:body")
                                    {
                                        break;
                                    }
                                }

                                while (xr.Read())
                                {
                                    // ReadString leaves the reader on the node after the text,
                                    // which has not been examined yet. The processAgain loop
                                    // handles that node before the next Read; without it, a tag or
                                    // paragraph end right after text would be skipped.
                                    bool processAgain = true;
                                    while (processAgain)
                                    {
                                        processAgain = false;
                                        if (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.EndElement || xr.NodeType == System.Xml.XmlNodeType.Text)
                                        {
                                            String s = xr.Name.ToLower();
                                            switch (s)
                                            {
                                                case "text:tab":
                                                    if (xr.IsStartElement())
                                                        tmpSB.Append("\t");
                                                    // continue returns to the processAgain loop
                                                    // condition, which is false at this point, so
                                                    // control goes back to the outer Read.
                                                    continue;
                                                case "text:s":
                                                    if (xr.IsStartElement())
                                                        tmpSB.Append(" ");
                                                    continue;
                                                default:
                                                    break;
                                            }


                                            // Only the end of text:p or text:h adds a line break;
                                            // other end tags add nothing.
                                            if (xr.NodeType == XmlNodeType.EndElement)
                                            {
                                                if (s == "text:p" || s == "text:h")
                                                {
                                                    tmpSB.AppendLine();
                                                }
                                            }
                                            else
                                            {
                                                // Example: <text:p>Hello<text:s/>world</text:p>.
                                                // ReadString on text:p returns "Hello" and stops on
                                                // text:s, which is processed again and adds a space.
                                                // The text node yields "world" and stops on the
                                                // text:p end tag, which is processed again and adds
                                                // the line break, giving "Hello world" plus a
                                                // newline.
                                                tmpSB.Append(xr.ReadString());
                                                if (s != xr.Name.ToLower() || xr.NodeType == XmlNodeType.EndElement)
                                                {
                                                    processAgain = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                Text = tmpSB.ToString();
                            }

                        }
                        catch (Exception ex)
                        {
                            // Any failure while reading the content is rethrown with this message
                            // and the original as the inner exception.
                            throw new Exception("Unable to load content from document.", ex);
                        }
                    }

                    // Checked independently for every entry in the same pass, so the order of
                    // entries in the archive does not matter.
                    if (zipEntry.IsFile && zipEntry.Name.ToLower() == "thumbnails/thumbnail.png")
                    {
                        if (zipEntry.IsCrypted)
                        {
                            throw new Exception("The content is crypted");
                        }

                        try
                        {
                            using (Stream stream = zipFile.GetInputStream(zipEntry))
                            {
                                using (Image image = Image.FromStream(stream))
                                {
                                    // Copying into a new Bitmap frees the image from the zip
                                    // stream, which Image.FromStream otherwise needs to keep open.
                                    Thumbnail = new System.Drawing.Bitmap(image);
                                }
                            }
                        }
                        catch
                        {
                            // An unreadable thumbnail leaves Thumbnail null instead of failing the
                            // constructor.
                            Thumbnail = null;
                        }
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    // IsStreamOwner makes Close also close the FileStream passed to the ZipFile.
                    zipFile.IsStreamOwner = true;
                    zipFile.Close();
                }
            }
        }
    }
}
