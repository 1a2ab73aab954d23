using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Common.Controls
{
    /// <summary>
    /// SetSizeMode is called in every paint for to find the best look for picture.
    /// When bad formatted image is called, the  image in Raltanex.Common.Properties.Resources(BadFormat)
    /// is shown.
    /// </summary>
    public class PreviewPictureBox : PictureBox
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        public PreviewPictureBox()
            : base()
        {
            InitializeComponent();
        }

        public PreviewPictureBox(IContainer container)
            : base()
        {
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// SetSizeMode is called in every paint for to find the best look for picture.
        /// </summary>
        /// <param name="pe">the paint event args</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // SizeMode is recomputed before every paint, so a newly assigned Image or a resized
            // control gets the right mode before drawing.
            SetSizeMode();
            try
            {
                base.OnPaint(pe);
            }
            catch
            {
                // If drawing throws, the image is replaced by the BadFormat resource and painting
                // is tried once more. A failure in that retry is not caught here.
                this.Image = Raltanex.Common.Properties.Resources.BadFormat;
                SetSizeMode();
                base.OnPaint(pe);
            }
        }

        /// <summary>
        /// When a tall image is lower than the picturebox or
        /// a wide image is narrower than the picturebox, the sizemode will be center,
        /// otherwise sizemode is zoom.
        /// </summary>
        private void SetSizeMode()
        {
            // Any exception leaves SizeMode unchanged.
            try
            {
                if (this.Image != null)
                {
                    // A square image counts as tall. A 100x300 image in a 200x400 box is centred
                    // because 400 > 300. A 500x200 image in a 400x400 box is zoomed because 400 is
                    // not > 500.
                    if ((this.Image.Size.Height >= this.Image.Width && this.Size.Height > this.Image.Height) || 
                        (this.Image.Width > this.Image.Height && this.Size.Width > this.Image.Width))
                        this.SizeMode = PictureBoxSizeMode.CenterImage;
                    else
                        this.SizeMode = PictureBoxSizeMode.Zoom;
                }
            }
            catch { }
        }
    }
}
