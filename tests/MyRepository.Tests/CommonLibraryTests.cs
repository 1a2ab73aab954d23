/*
 * Tests the common library against files created in a temporary folder: thumbnails, colour filters
 * and watermarks, full-text keys, file details, and the user dialog, which is driven through its
 * private fields and save handler. xUnit builds a new instance for each test, so each test gets
 * its own folder, made by the constructor and deleted with its contents by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Common;
using Common.CBO;
using Common.Lexicon;
using Raltanex.Utils.Exceptions;
using Xunit;

namespace MyRepository.Tests
{
    /// <summary>
    /// The common library: media, text extraction, file details and the user dialog.
    /// </summary>
    public class CommonLibraryTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "MyRepositoryCommon" + Guid.NewGuid().ToString("N"));

        public CommonLibraryTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static Size ThumbSize(Stream thumb)
        {
            // Size is a struct, so it is copied out before the image is disposed.
            using (Image image = Image.FromStream(thumb))
                return image.Size;
        }

        [Fact]
        public void MediaMakesThumbsOnlyOfImagesLargerThanTheThumb()
        {
            // The numbers fix the scaling: 2048x1536 gives 1024x768 for true and 128x96 for false,
            // both 4:3; 100x400 gives 32x128, keeping 1:4 with the long side at 128. The same
            // image gives null for true, and 60x40 gives null for false.
            string large = Samples.Png(folder, "large.png", 2048, 1536);
            Assert.Equal(MediaType.Image, Media.GetMediaType(large));
            Assert.Equal(new Size(1024, 768), ThumbSize(Media.GetThumbFromMediaFile(large, true)));
            Assert.Equal(new Size(128, 96), ThumbSize(Media.GetThumbFromMediaFile(large, false)));

            string tall = Samples.Png(folder, "tall.png", 100, 400);
            Assert.Equal(new Size(32, 128), ThumbSize(Media.GetThumbFromMediaFile(tall, false)));
            Assert.Null(Media.GetThumbFromMediaFile(tall, true));
            Assert.Null(Media.GetThumbFromMediaFile(Samples.Png(folder, "small.png", 60, 40), false));

            // The type is asked for names that do not exist yet, so it comes from the extension
            // alone, in any case (".MP4"); a .mp4 file holding text gives no thumb.
            Assert.Equal(MediaType.Other, Media.GetMediaType("notes.txt"));
            Assert.Null(Media.GetThumbFromMediaFile(Samples.Text(folder, "notes.txt", "x"), false));
            Assert.Equal(MediaType.Video, Media.GetMediaType("clip.MP4"));
            Assert.Null(Media.GetThumbFromMediaFile(Samples.Text(folder, "clip.mp4", "not a video"), false));
        }

        [Fact]
        public void MediaChangesColoursAndDrawsTheWatermark()
        {
            using (Bitmap original = new Bitmap(Samples.Png(folder, "red.png", 20, 10)))
            {
                using (Bitmap gray = Media.MakeGrayscale3(original))
                {
                    // A grey pixel has equal red and green, and its level here must fall within
                    // 80..90.
                    Color pixel = gray.GetPixel(3, 3);
                    Assert.Equal(pixel.R, pixel.G);
                    Assert.InRange(pixel.R, 80, 90);
                }
                // The call with 0.2 must raise green at the same pixel.
                using (Bitmap brighter = Media.ChangeBrightnessContrastColor(original, 0.2f, 1f, 0f))
                    Assert.True(brighter.GetPixel(3, 3).G > original.GetPixel(3, 3).G);

                using (Bitmap mark = new Bitmap(4, 4))
                {
                    using (Graphics g = Graphics.FromImage(mark))
                        g.Clear(Color.Blue);
                    // AddWatermark draws into original itself; the mark is disposed before the
                    // checks, so only what was drawn remains.
                    Media.AddWatermark(original, mark);
                }
                // (19,9) is the bottom-right pixel of the 20x10 image and turns blue, while (15,5)
                // stays uncovered, which pins the 4x4 mark to that corner.
                Assert.Equal(Color.Blue.ToArgb(), original.GetPixel(19, 9).ToArgb());
                Assert.NotEqual(Color.Blue.ToArgb(), original.GetPixel(15, 5).ToArgb());
            }
        }

        [Fact]
        public void LexiconTakesDistinctPlainKeysFromEachDocumentType()
        {
            string rtf = Path.Combine(folder, "letter.rtf");
            File.WriteAllText(rtf, @"{\rtf1\ansi{\fonttbl\f0\fswiss Helvetica;}\f0\pard Rich letter\par}");
            // Keys are lowercase and come from the text only, not from the RTF markup.
            Assert.Equal(new[] { "rich", "letter" }, Lexicon.GetKeysFromDocument(rtf, Encoding.Default));
            // Marks are dropped from letters: "Žltý kôň" gives "zlty" and "kon".
            Assert.Equal(new[] { "alpha", "beta", "zlty", "kon" }, Lexicon.GetKeysFromDocument(Samples.Docx(folder, "a.docx", "Alpha beta", "Žltý kôň"), Encoding.Default));
            // A repeated word is kept once, at its first place.
            Assert.Equal(new[] { "gamma", "delta" }, Lexicon.GetKeysFromDocument(Samples.Odt(folder, "a.odt", "Gamma", "Delta gamma"), Encoding.Default));
            // CSV text splits at ';', and "One" is dropped as the same key as "one".
            Assert.Equal(new[] { "one", "two" }, Lexicon.GetKeysFromDocument(Samples.Text(folder, "a.csv", "one;two;One"), Encoding.Default));
            Assert.Empty(Lexicon.GetKeysFromDocument(Samples.Text(folder, "a.pdf", "words"), Encoding.Default));

            // Underscores split words, and the run of 26 x's yields no key.
            Assert.Equal(new[] { "snake", "case", "word" },
                Lexicon.GetNormalizedKeysFromText(new StringBuilder("snake_case word " + new string('x', 26))));
        }

        [Fact]
        public void FileDetailInfoTellsLengthAndImageSize()
        {
            FileDetailInfo image = new FileDetailInfo(Samples.Png(folder, "a.png", 30, 20));
            Assert.True(image.Exists);
            Assert.Equal(new Size(30, 20), image.ImageSize);

            FileDetailInfo text = new FileDetailInfo(Samples.Text(folder, "a.txt", "12345"));
            Assert.Equal(5, text.FileLength);
            Assert.Null(text.ImageSize);

            // A missing file reports Exists false and a null ImageSize, with no throw.
            FileDetailInfo missing = new FileDetailInfo(Path.Combine(folder, "none.png"));
            Assert.False(missing.Exists);
            Assert.Null(missing.ImageSize);
        }

        /// <summary>
        /// Fields are found by name; if one is renamed in UserDetail, GetField returns null and
        /// GetValue throws.
        /// </summary>
        private static void Set(Form form, string field, string text)
        {
            ((Control)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text = text;
        }

        private static void Save(UserDetail dialog)
        {
            try
            {
                // Invoke wraps what the handler throws in TargetInvocationException; rethrowing
                // the inner one lets Assert.Throws see NoticeException.
                typeof(UserDetail).GetMethod("btnSave_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        [Fact]
        public void UserDetailBuildsTheUserAndRefusesABadNameOrPassword()
        {
            using (UserDetail dialog = new UserDetail())
            {
                // A name with a space is refused first, then a password that differs from its
                // confirmation.
                Set(dialog, "txbUserName", "bad name");
                Assert.Throws<NoticeException>(() => Save(dialog));
                Set(dialog, "txbUserName", "eve");
                Set(dialog, "mtxbPassword", "secret");
                Set(dialog, "mtxbConfirmPassword", "other");
                Assert.Throws<NoticeException>(() => Save(dialog));
                Set(dialog, "mtxbConfirmPassword", "secret");
                Set(dialog, "txbDescription", "tester");
                Save(dialog);

                Assert.Equal("eve", dialog.UserItem.Identity.Name);
                Assert.Equal("tester", dialog.UserItem.Comment);
                // The stored hash is SHA-1 over the UTF-16 little-endian bytes of the password.
                Assert.Equal(SHA1.Create().ComputeHash(Encoding.Unicode.GetBytes("secret")), dialog.UserItem.PasswordAsHash);
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }

            UserItem user = new UserItem("eve") { PasswordAsHash = new byte[] { 1 }, DateOfInsertToSystem = DateTime.Now };
            // Saving with no password entered keeps the stored hash and reports ChangePassword
            // false.
            using (UserDetail dialog = new UserDetail(user, true))
            {
                Set(dialog, "txbDescription", "edited");
                Save(dialog);
                Assert.Equal(new byte[] { 1 }, user.PasswordAsHash);
                Assert.Equal("edited", user.Comment);
                Assert.False(dialog.ChangePassword);
            }
        }
    }
}
