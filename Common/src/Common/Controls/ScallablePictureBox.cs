/*
 * Picture box that can be dragged with the left mouse button, scaled around its centre within
 * fixed size limits, centred in an owner container, and used as a progress display through
 * IProgressable. Init resets the counters and clears the image. Each PerformStep then counts one
 * unit and, when the whole percentage rises, redraws a percentage text in the middle of the
 * control. Cancel is checked on every step and turns into a WarningException.
 * InitScalablePictureBox supplies the container that centring depends on; without it,
 * CenterPictureBox does nothing.
 */
using System.Drawing;
using System.Windows.Forms;
using Common.Interfaces;
using Raltanex.Common.Properties;
using Raltanex.Utils.Exceptions;
using System.ComponentModel;

namespace Common.Controls
{
    public class ScallablePictureBox : PictureBox, IProgressable
    {

        #region variables
        /// <summary>
        /// The caller sets this to stop a running progress, and the next PerformStep then throws.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        ///  Absolute value defining maximum  picture size.
        /// </summary>
        private const int MAX_SIZE = 12800;

        /// <summary>
        ///  Absolute value defining minimum  picture size.
        /// </summary>
        private const int MIN_SIZE = 8;

        Form _parrentForm;

        /// <summary>
        /// Container where ScallablePictureBox is located.
        /// </summary>
        private Control _ownerContainer;

        /// <summary>
        /// Coordinates where the user clicked when start moving the picturebox.
        /// </summary>
        private Point lastMousePos = new Point();

        /// <summary>
        /// Lets other code suppress one drag move: the next left-button move clears the flag and
        /// skips relocation.
        /// </summary>
        public bool Resizing;
        #endregion
        IContainer components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region InitialisationS
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // ScallablePictureBox
            // 
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ScallablePictureBox_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScallablePictureBox_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        public ScallablePictureBox()
        {
            InitializeComponent();
        }
        public ScallablePictureBox(IContainer container):this() 
        {
            container.Add(this);
        }
        #endregion


        #region IProgressable

        public void Init(int maximum, string progressInfo)
        {
            actualPercentage = Value = 0;
            // onePercent is the number of steps per percent. Example: maximum 250 gives 2.5, so at
            // Value 5 the text shows 2. A maximum of 50 gives 0.5, so each step adds 2 percent.
            onePercent = maximum / 100f;
            base.Image = null;
            CenterPictureBox();
        }

        double onePercent;

        /// <summary>
        /// Count of steps performed since Init.
        /// </summary>
        int Value;

        /// <summary>
        /// Last whole percentage drawn, so the text is redrawn only when the percentage grows.
        /// </summary>
        int actualPercentage;

        public string Title { get; set; }

        public string ProgressInfo{get;set;}

        public void PerformStep()
        {
            if (Cancel)
            {
                throw new Raltanex.Utils.Exceptions.WarningException(Resources.T009);
            }
            // Value is read before it is incremented, so the first step after Init, at Value 0,
            // draws nothing.
            if (actualPercentage < (int)(Value / onePercent))
            {
                // Stops drawing once more steps arrive than the maximum. This return also skips
                // DoEvents and Value++, so Value stays put from then on.
                if ((int)(Value / onePercent) > 100)
                    return;
                actualPercentage = (int)(Value / onePercent);

                
                using (Graphics g = this.CreateGraphics())
                {
                    string info = "Downloading : ";
                    Font f = new Font("Tahoma", 10, FontStyle.Italic, GraphicsUnit.Point, 238);

                    // Create point for upper-left corner of text.

                    SizeF infosize = g.MeasureString(info, f);
                    // Centres the measured label text on the control.
                    Point reloc = new Point((int)(this.Width / 2 - infosize.Width / 2), (int)(this.Height / 2 - infosize.Height / 2));

                    // Draw string to screen.


                    using (SolidBrush brush = new SolidBrush(base.BackColor))
                        g.FillRectangle(brush, reloc.X + infosize.Width, reloc.Y, 50, infosize.Height);

                    // White text on a black background, and gray on any other colour.
                    if (this.BackColor == Color.Black)
                        g.DrawString(info + actualPercentage.ToString(), f, Brushes.White, reloc);
                    else
                        g.DrawString(info + actualPercentage.ToString(), f, Brushes.Gray, reloc);
                    f.Dispose();
                }
            }
            // Pumps the message loop every tenth step so the drawing appears and the window keeps
            // responding while work runs on the UI thread.
            if (Value % 10 == 0)
            {
                Application.DoEvents();
            }
            Value++;
        }
        #endregion

        public void SetMax()
        {
            
        }

        public void StopAndClose()
        {
            // With actualPercentage at 100, the PerformStep comparison passes only above 100,
            // where it returns early, so no further percentage is drawn. The call still checks
            // Cancel and may throw.
            actualPercentage = 100;
            this.PerformStep();
            Application.DoEvents();
        }

        #region Methods
        /// <summary>
        /// Set the size of the ScallablePictureBox according of the image size
        /// </summary>
        public void SetSize()
        {
            // Requires an image. A tall or square image is compared on height and a wide one on
            // width. When the control is larger than the image along that side, it is undocked,
            // shrunk to the image size and centred; otherwise it keeps its size and is only
            // centred.
            Size imgSize = base.Image.Size;

            if (imgSize.Height >= base.Image.Width)
            {
                Size size = this.Size;
                if (size.Height > base.Image.Height)
                {
                    this.Dock = DockStyle.None;
                    this.Size = base.Image.Size;
                    CenterPictureBox();
                }
                else
                {
                    // Re-assigns the current size, which leaves the dimensions unchanged; the only
                    // real effect is the recentring that follows.
                    this.Size = this.Size;
                    CenterPictureBox();
                }
            }
            else if (base.Image.Width > base.Image.Height)
            {
                if (this.Size.Width > base.Image.Width)
                {
                    this.Dock = DockStyle.None;
                    this.Size = base.Image.Size;
                    CenterPictureBox();
                }
                else
                {
                    this.Size = this.Size;
                    CenterPictureBox();
                }
            }
            else
            {
                this.Size = this.Size;
                CenterPictureBox();
            }
        }

        /// <summary>
        /// Initializes an instance of the ScallablePictureBox
        /// </summary>
        /// <param name="parrentForm">The form where is located the picturebox</param>
        /// <param name="ownerContainer"></param>
        public void InitScalablePictureBox(Form parrentForm,Control ownerContainer)
        {
            _parrentForm = parrentForm;
            // AutoScroll lets the form show scroll bars when the picture grows past its client
            // area.
            _parrentForm.AutoScroll = true;
            _ownerContainer = ownerContainer;
        }
        #endregion

        /// <summary>
        /// If base painting throws, for example on a corrupt image, the image is swapped for the
        /// BadFormat resource, the box is resized to it and centred, and painting is retried.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe) 
        {
            try
            {
                base.OnPaint(pe);
            }
            catch
            {
                // if the image is corrupt or is in bad format then set a custom image.
                base.Image = Resources.BadFormat;
                this.Size = base.Image.Size;
                this.CenterPictureBox();
                base.OnPaint(pe);
            }
        }

        /// <summary>
        /// Scales both sides by scaleFactor while keeping the centre in place. Example: a 200x100
        /// box at Left 50 with factor 1.5 becomes 300x150 at Left 0. A step that would take either
        /// side above 12800 or below 8 is ignored. Undocking lets the explicit size and location
        /// take effect.
        /// </summary>
        public void ShowPictureScale(float scaleFactor)
        {
            // if the future dimensions are greater then the absolute dimensions then return
            if (this.Width * scaleFactor > MAX_SIZE || this.Height * scaleFactor > MAX_SIZE || this.Height * scaleFactor < MIN_SIZE || this.Width * scaleFactor < MIN_SIZE)
            {
                return;
            }

            Point p = new Point((int)(this.Left - (this.Width * scaleFactor - this.Width) / 2),
                (int)(this.Top - (this.Height * scaleFactor - this.Height) / 2));

            this.Size = new Size((int)(this.Width * scaleFactor), (int)(this.Height * scaleFactor));
            this.Dock = DockStyle.None;
            this.Location = p;
        }

        public void CenterPictureBox()
        {
            // A box larger than the container gets negative coordinates, so it overhangs evenly on
            // both sides.
            if(_ownerContainer != null)
                this.Location = new Point((_ownerContainer.Width - this.Width) / 2, (_ownerContainer.Height - this.Height) / 2);
        }


        private void ScallablePictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (Resizing)
                {
                    Resizing = false;
                    return;
                }
                // Mouse coordinates are relative to the box, which moves with the drag, so each
                // move adds the offset from the press point to the current location.
                Point pt = new Point((this.Location.X + e.X - lastMousePos.X),
                    (this.Location.Y + e.Y - lastMousePos.Y));
                this.Location = pt;
            }
        }

        private void ScallablePictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Records the press point in the box's own coordinates as the anchor for dragging.
            lastMousePos.X = e.X;
            lastMousePos.Y = e.Y;
        }
    }
}
