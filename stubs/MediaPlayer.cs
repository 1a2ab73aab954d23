// Stand-in for the WPF media types that Media uses (MediaPlayer, which Media holds in a field, and
// the frame rendering in Media.CreateThumb). No WPF assembly loads under Mono, so without this
// stand-in the whole Media class fails to load. It has only the members Media uses and never opens
// a video: MediaOpened is never raised, so a video thumbnail ends in Media's own not-opened path
// and nothing is ever rendered.
using System.IO;

namespace System.Windows
{
    public struct Rect
    {
        public Rect(double x, double y, double width, double height) { }
    }
}

namespace System.Windows.Media
{
    public class MediaPlayer
    {
        public event EventHandler MediaOpened;

        public double Volume { get; set; }
        public bool ScrubbingEnabled { get; set; }
        public TimeSpan Position { get; set; }
        public int NaturalVideoWidth { get { return 0; } }
        public int NaturalVideoHeight { get { return 0; } }

        public void Open(Uri source) { }
        public void Pause() { }
        public void Close() { }
    }

    public class PixelFormat { }

    public static class PixelFormats
    {
        public static readonly PixelFormat Pbgra32 = new PixelFormat();
    }

    public class DrawingContext : IDisposable
    {
        public void DrawVideo(MediaPlayer player, Rect rectangle) { throw new NotSupportedException(); }
        public void Dispose() { }
    }

    public class DrawingVisual
    {
        public DrawingContext RenderOpen() { return new DrawingContext(); }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapSource { }

    public class RenderTargetBitmap : BitmapSource
    {
        public RenderTargetBitmap(int width, int height, double dpiX, double dpiY, PixelFormat format) { }
        public void Render(DrawingVisual visual) { throw new NotSupportedException(); }
    }

    public class BitmapFrame : BitmapSource
    {
        public static BitmapFrame Create(BitmapSource source) { throw new NotSupportedException(); }
        public object GetCurrentValueAsFrozen() { throw new NotSupportedException(); }
    }

    public class JpegBitmapEncoder
    {
        public Collections.Generic.List<BitmapFrame> Frames { get; } = new Collections.Generic.List<BitmapFrame>();
        public void Save(Stream stream) { throw new NotSupportedException(); }
    }
}
