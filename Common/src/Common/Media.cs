/*
 * Makes thumbnails and edits images. For a video thumbnail, a muted WPF MediaPlayer opens the file
 * and seeks to two seconds. The calling thread pumps messages until the MediaOpened handler sets
 * isOpened, then draws the frame into a bitmap and JPEG-encodes it. Image and video thumbnails are
 * scaled to a small or middle size keeping the aspect ratio, optionally watermarked, and returned
 * as a JPEG stream. Further static methods classify files by extension and apply GDI+ color
 * matrices for grayscale, brightness, contrast and color changes.
 */
using System;
using System.Windows.Media;
using System.Windows.Forms;
using System.IO;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Common
{
    public class Media
    {
        /// <summary>
        /// Set by the MediaOpened handler and polled by GetThumbFromMedia, which resets it before
        /// each open.
        /// </summary>
        private bool isOpened = false;
        /// <summary>
        /// Volume 0 keeps playback silent; ScrubbingEnabled lets a paused player show the frame at
        /// a newly set Position.
        /// </summary>
        private MediaPlayer mp = new MediaPlayer() { Volume = 0, ScrubbingEnabled = true };
        /// <summary>
        /// Polls are 100 ms apart and the throw comes after the 21st, so opening may take about 2.1
        /// seconds before giving up.
        /// </summary>
        private const int MAX_TRY_TO_OPEN = 20;
        private const int SMALL_THUMB_SIZE = 128;
        /// <summary>
        /// Longest side of a middle thumbnail in pixels; also used as the size threshold for image
        /// files.
        /// </summary>
        private const int MIDDLE_THUMB_SIZE = 1024;
        private const int TIME_FOR_VIDEOTHUMB = 2; // time in seconds

        public Media()
        {
            mp.MediaOpened += new EventHandler(mp_MediaOpened);
        }

        void mp_MediaOpened(object sender, EventArgs e)
        {
            isOpened = true;
        }

        public Image GetThumbFromMedia(Uri mediaUri)
        {
            try
            {
                int tryCount = 0;
                isOpened = false;

                // Pausing and setting Position right after Open make the frame at
                // TIME_FOR_VIDEOTHUMB seconds the one drawn once the media has opened.
                mp.Open(mediaUri);
                mp.Pause();
                mp.Position = new TimeSpan(0, 0, TIME_FOR_VIDEOTHUMB);

                while (!isOpened)
                {
                    // MediaOpened is delivered through this thread's message queue, so messages
                    // are pumped here; sleeping alone would never see isOpened change.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                    tryCount++;
                    if (tryCount > MAX_TRY_TO_OPEN)
                    {
                       
                        // The finally block below still closes the player when this throws.
                        throw new Raltanex.Utils.Exceptions.NoticeException(Raltanex.Common.Properties.Resources.T005);
                    }
                }

              
                return CreateThumb();
            }
            finally
            {
                // Closing in finally leaves the player closed whether a thumbnail was made or an
                // exception was thrown.
                mp.Close();
            }
        }

        Image CreateThumb()
        {
            Image img = null;

            // The frame is rendered at the video's natural size at 96 DPI, so one WPF unit equals
            // one pixel.
            int width = mp.NaturalVideoWidth;
            int height = mp.NaturalVideoHeight;

            RenderTargetBitmap renderBmp = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);

            DrawingVisual drawingVisual = new DrawingVisual();

            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                
                drawingContext.DrawVideo(mp, new System.Windows.Rect(0, 0, width, height));

            }

            renderBmp.Render(drawingVisual);

      
            // The encoder's Frames collection takes BitmapFrame objects, so the rendered bitmap is
            // wrapped as a frozen frame.
            BitmapFrame renderBmpCF = BitmapFrame.Create(renderBmp).GetCurrentValueAsFrozen() as BitmapFrame;

            JpegBitmapEncoder encoder = new JpegBitmapEncoder();

            encoder.Frames.Add(renderBmpCF);

            MemoryStream thumbStream = new MemoryStream();
            encoder.Save(thumbStream);


            // Rewinds so Image.FromStream reads from the start; the stream stays open because a
            // GDI+ image built from a stream needs it for its lifetime.
            thumbStream.Seek(0, SeekOrigin.Begin);

            //tu je vzsledny obrazok.
            img = Image.FromStream(thumbStream);

                

            return img;
        }

        /// <summary>
        /// Stretches the image to exactly the given size with bicubic scaling; it does not keep the
        /// aspect ratio, so callers compute the target size.
        /// </summary>
        public Image ResizeImage(int newWidth, int newHeight, Image inputImage)
        {
            Bitmap resizedImage = new Bitmap(newWidth, newHeight);
            Graphics graphics = Graphics.FromImage(resizedImage);

            graphics.CompositingQuality = CompositingQuality.HighQuality;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

            Rectangle characteristics = new Rectangle(0, 0, newWidth, newHeight);

            graphics.DrawImage(inputImage, characteristics);


            graphics.Dispose();

            return resizedImage;
        }

        public static bool IsIconFile(string fileName)
        {
            // Only the extension is compared, case-insensitively, so "A.ICO" counts as an icon
            // file.
            return Path.GetExtension(fileName).ToLower() == ".ico";
        }

        /// <summary>
        /// Classifies by lowercased extension only, never by file content. Unlisted extensions, and
        /// paths that Path.GetExtension rejects, give MediaType.Other.
        /// </summary>
        public static MediaType GetMediaType(string fileName)
        {
            try
            {
                switch (Path.GetExtension(fileName).ToLower())
                {
                    case ".gif":
                    case ".bmp":
                    case ".ico":
                    case ".jpeg":
                    case ".jpg":
                    case ".jpe":
                    case ".jps":
                    case ".pic":
                    case ".pict":
                    case ".png":
                    case ".tif":
                    case ".pcx":

                        return MediaType.Image;
                    case ".3gp":
                    case ".mp4":
                    case ".flv":
                    case ".mpeg":
                    case ".avi":
                    case ".mpg":
                    case ".mpe":
                    case ".mov":
                    case ".movie":
                    case ".moov":
                    case ".mpga":
                    case ".mv":
                    case ".avs":
                    case ".qt":
                    case ".qtc":
                        return MediaType.Video;



                    default:
                        return MediaType.Other;
                }
            }
            catch
            {
                return MediaType.Other;
            }
        }

        /// <summary>
        /// The image must not be null. Returns null for icon images and whenever no branch wrote
        /// any output.
        /// </summary>
        public static MemoryStream ResizeImage(System.Drawing.Image image, bool largeThumbForImage, int minimalSizeToMiddleThumb,  Image waterMark)
        {
            if (image != null && image.RawFormat != null && image.RawFormat.Guid == ImageFormat.Icon.Guid)
                return null;

            MemoryStream outStream = new MemoryStream();

            // A square image counts as not wider, so it takes the height branches.
            bool isWidthGrather = image.Width > image.Height;

            // Only images whose longer side exceeds the threshold (or 128 in the small branch) are
            // scaled; smaller ones leave outStream empty and produce null.
            if (largeThumbForImage)
            {
                // MIDDLE thumb 
                if (isWidthGrather && image.Width > minimalSizeToMiddleThumb)
                {
                    // Keeps the aspect ratio: 2048x1536 becomes 1024 x (1536 / 2) = 1024x768.
                    Size newSize = new Size(MIDDLE_THUMB_SIZE, (int)((image.Height / (image.Width / (float)MIDDLE_THUMB_SIZE))));
                    // The temporary bitmap is disposed once its JPEG bytes are in outStream.
                    using (var tmpImage = new Media().ResizeImage(newSize.Width, newSize.Height, image))
                    {
                        AddWatermark(tmpImage, waterMark);
                        tmpImage.Save(outStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    
                }

                if (!isWidthGrather && image.Height > minimalSizeToMiddleThumb)
                {
                    // Portrait case: height becomes 1024 and width shrinks by the same factor, so
                    // 1200x1600 becomes 1200 / (1600 / 1024) = 768 wide, giving 768x1024.
                    Size newSize = new Size((int)((image.Width / (image.Height / (float)MIDDLE_THUMB_SIZE))), MIDDLE_THUMB_SIZE);
                    using (var tmpImage = new Media().ResizeImage(newSize.Width, newSize.Height, image))
                    {
                        AddWatermark(tmpImage, waterMark);
                        tmpImage.Save(outStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                }
            }
            else
            {
                // SMALL thumb
                if (isWidthGrather && image.Width > SMALL_THUMB_SIZE)
                {
                    // Small landscape case: 640x480 becomes 128 x (480 / 5) = 128x96.
                    Size newSize = new Size(SMALL_THUMB_SIZE, (int)((image.Height / (image.Width / (float)SMALL_THUMB_SIZE))));
                    using (var tmpImage = new Media().ResizeImage(newSize.Width, newSize.Height, image))
                    {
                        AddWatermark(tmpImage, waterMark);
                        tmpImage.Save(outStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    
                }

                if (!isWidthGrather && image.Height > SMALL_THUMB_SIZE)
                {
                    Size newSize = new Size((int)((image.Width / (image.Height / (float)SMALL_THUMB_SIZE))), SMALL_THUMB_SIZE);
                    using (var tmpImage = new Media().ResizeImage(newSize.Width, newSize.Height, image))
                    {
                        AddWatermark(tmpImage, waterMark);
                        tmpImage.Save(outStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                }
            }

          

            // Rewinds so the caller reads the JPEG from its first byte.
            if (outStream.Length > 0)
            {
                outStream.Position = 0;
                return outStream;
            }

            return null;
        }

        /// <summary>
        /// Draws the watermark at its own size in the image's bottom-right corner, changing the
        /// image in place; a null watermark leaves it unchanged.
        /// </summary>
        public static void AddWatermark(Image image, Image waterMark)
        {
            if (waterMark == null) return;

            using (var graph = Graphics.FromImage(image))
            {
                graph.DrawImage(waterMark, image.Width - waterMark.Width, image.Height - waterMark.Height);
            }
        }

        /// <summary>
        /// Weights red, green and blue by 0.3, 0.59 and 0.11 and writes the sum to all three
        /// channels, so pure red (255,0,0) becomes about (77,77,77).
        /// </summary>
        public static System.Drawing.Bitmap MakeGrayscale3(System.Drawing.Bitmap original)
        {
            //create the grayscale ColorMatrix
            System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(
               new float[][]
               {
         new float[] {.3f, .3f, .3f, 0, 0},
         new float[] {.59f, .59f, .59f, 0, 0},
         new float[] {.11f, .11f, .11f, 0, 0},
         new float[] {0, 0, 0, 1, 0},
         new float[] {0, 0, 0, 0, 1}
               });

            return ColorTransformation(original, colorMatrix);
        } 

        /// <summary>
        /// Draws the original once through the matrix into a new bitmap of the same size; the
        /// original is not changed.
        /// </summary>
        public static Bitmap ColorTransformation(Bitmap original, ColorMatrix colorMatrix)
        {
            // the Bitmap we'll return
            Bitmap bitmap = new Bitmap(original.Width, original.Height);

            // get a graphics object from the image so we can draw on it
            Graphics g = Graphics.FromImage(bitmap);

            ImageAttributes attributes = new ImageAttributes();
            attributes.SetColorMatrix(colorMatrix);

            Rectangle corners = new Rectangle(0, 0, original.Width, original.Height);

            g.DrawImage(original, corners, 0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);

            // cleanup
            g.Dispose();
            attributes.Dispose();

            return bitmap;
        }

        public static Bitmap ChangeBrightnessContrastColor(Bitmap original, float brightness, float contrast, float colorInstensity)
        {
            // The fifth row adds brightness to each color channel as a fraction of full intensity,
            // so 0.1 lifts each channel by about 26 of 255.
            ColorMatrix brightnessMatrix = new ColorMatrix(new float[][]
            {
                new float[]{1, 0, 0, 0, 0},
                new float[]{0, 1, 0, 0, 0},
                new float[]{0, 0, 1, 0, 0},
                new float[]{0, 0, 0, 1, 0},
                new float[]{brightness, brightness, brightness, 1, 1}
            });

            // Scales each color channel by contrast, so 1 leaves colors as they are and 0.5 halves
            // them.
            ColorMatrix contrastMatrix = new ColorMatrix(new float[][]
            {
                new float[]{contrast, 0, 0, 1, 0},
                new float[]{0, contrast, 0, 1, 0},
                new float[]{0, 0, contrast, 1, 0},
                new float[]{0, 0, 0, 1, 0},
                new float[]{0, 0, 0, 0, 1}
            });

            // At colorInstensity 0 this is the identity matrix; larger values mix the channels
            // into one another.
            ColorMatrix colMatrix = new ColorMatrix(new float[][]
            {
                new float[]{1 - 2.33f * colorInstensity, colorInstensity, colorInstensity, 0, 0},
                new float[]{colorInstensity * 2, 1 - 1.33f * colorInstensity, colorInstensity * 2, 0, 0},
                new float[]{colorInstensity / 2.6f, colorInstensity / 2.6f, 1 - 2.933f * colorInstensity, 0, 0},
                new float[]{0, 0, 0, 1, 0},
                new float[]{0, 0, 0, 0, 1}
            });

            Bitmap outImg = new Bitmap(original.Width, original.Height);


            Graphics g = Graphics.FromImage(outImg);
            ImageAttributes attributes = new ImageAttributes();
            attributes.SetColorMatrix(brightnessMatrix);

            // The matrices are applied as three separate draws in order: brightness, contrast,
            // then color mixing.
            g.DrawImage(original, new Rectangle(0,0, original.Width, original.Height), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);
            attributes.SetColorMatrix(contrastMatrix);

            // A bitmap is not drawn onto itself: each pass reads a copy of the one before.
            using (Bitmap passed = new Bitmap(outImg))
                g.DrawImage(passed, new Rectangle(0, 0, original.Width, original.Height), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);

            attributes.SetColorMatrix(colMatrix);

            using (Bitmap passed = new Bitmap(outImg))
                g.DrawImage(passed, new Rectangle(0, 0, original.Width, original.Height), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);

            g.Dispose();
            attributes.Dispose();


            return outImg;
        }

        /// <summary>
        /// Returns null for an empty name, an unrecognized type, or any failure while reading,
        /// decoding or scaling. Otherwise it returns a JPEG stream positioned at 0.
        /// </summary>
        public static Stream GetThumbFromMediaFile(string fileName, bool largeThumbForImage)
        {
            if (String.IsNullOrEmpty(fileName))
                return null;

            #region wpf

            Stream outStream;
            Image img = null;
            switch (GetMediaType(fileName))
            {
                case MediaType.Image:
                    try
                    {
                        using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                        {
                            img = Image.FromStream(fs);
                            // Images use MIDDLE_THUMB_SIZE as the threshold, so a large thumbnail
                            // is made only when the longer side exceeds 1024.
                            outStream = ResizeImage(img, largeThumbForImage, MIDDLE_THUMB_SIZE, null);
                        }
                    }
                    catch
                    {
                        outStream = null;
                    }
                    finally
                    {
                        if (img != null)
                            img.Dispose();
                    }
                    break;
                case MediaType.Video:
                    
                    try
                    {
                        img = new Media().GetThumbFromMedia(new Uri(fileName));
                        // Videos use threshold 0, so every frame larger than the target is scaled,
                        // and they get the VideoRot resource as a watermark.
                        outStream = ResizeImage(img, largeThumbForImage, 0, Raltanex.Common.Properties.Resources.VideoRot);
                    }
                    catch
                    {
                        outStream = null;
                    }
                    finally
                    {
                        if (img != null)
                            img.Dispose();
                    }
                    break;
                default:
                    return null;
            }

                return outStream;

            #endregion
        }
    }
}
