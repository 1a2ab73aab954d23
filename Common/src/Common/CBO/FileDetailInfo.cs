/*
 * Collects a file's existence, its length and, for image files, its pixel dimensions, all at
 * construction time.
 */
using System;
using System.Drawing;
using System.IO;

namespace Common.CBO
{
    [Serializable]
    public class FileDetailInfo
    {
        public Size? ImageSize
        {
            get;
            set;
        }

        public long FileLength
        {
            get;
            set;
        }

        public bool Exists
        {
            get;
            set;
        }

        public FileDetailInfo(string fileName)
        {
            ImageSize = null;
            FileInfo fi = new FileInfo(fileName);
            Exists = fi.Exists;
            // A missing file leaves FileLength at zero and ImageSize null.
            if (!Exists)
            {
                return;
            }

            FileLength = fi.Length;

            // Only files that Media.GetMediaType classes as images are opened; all others keep
            // ImageSize null.
            if (Media.GetMediaType(fileName) != MediaType.Image)
            {
                return;
            }

            // A file that fails to load as an image leaves ImageSize null instead of making the
            // constructor throw.
            try
            {
                using (Image img = Image.FromFile(fileName))
                {
                    ImageSize = img.Size;
                }
            }
            catch
            {             
            }
        }
    }
}
