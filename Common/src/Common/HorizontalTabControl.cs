/*
 * Tab control that shows its tabs down the left side in fixed-size, owner-drawn slots,
 * double-buffered and redrawn on resize. Its DisplayRectangle spans the whole control.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Common
{
    public class HorizontalTabControl : TabControl
    {
        #region Designer Generated
        private IContainer components;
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
            this.SuspendLayout();
            // 
            // HorizontalTabControl
            // 
            this.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.Multiline = true;
            this.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.ResumeLayout(false);
        }
        #endregion

        public HorizontalTabControl()
        {
            InitializeComponent();
            HorizontalTabControlInit();
        }

        public HorizontalTabControl(IContainer container)
            : this()
        {
            container.Add(this);
        }

        /// <summary>
        /// Runs from the constructor after InitializeComponent, so these values override the
        /// designer settings, and it adds an ItemSize of 50 by 100.
        /// </summary>
        public void HorizontalTabControlInit()
        {
            this.Alignment = TabAlignment.Left;
            this.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.SizeMode = TabSizeMode.Fixed;
            this.ItemSize = new Size(50, 100);
            // AllPaintingInWmPaint together with DoubleBuffer paints off-screen in one pass, and
            // ResizeRedraw repaints the control on every resize.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        int myVar;
        /// <summary>
        /// Description for MyProperty.
        /// </summary>
        public int MyProperty
        {
            get
            {
                return this.myVar;
            }
            set
            {
                this.myVar = value;
            }
        }

        /// <summary>
        /// The full control area starting at 0,0, so tab pages are laid out over the tab strip area
        /// instead of beside it.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                return new System.Drawing.Rectangle(0, 0, this.Width, this.Height);
            }
        }

    }
}
