/*
 * A TabControl whose tab headers can be hidden. While HideTabItems is true, the display rectangle
 * covers the whole control, so pages take over the header strip.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Common.Controls
{
    public class HidableTabControl : TabControl
    {
        private bool hideTabItems;
        private IContainer components;

        public HidableTabControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding itself to the container lets the container dispose this control along with its
        /// other components.
        /// </summary>
        public HidableTabControl(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        public bool HideTabItems
        {
            get
            {
                return hideTabItems;
            }
            set
            {
                hideTabItems = value;
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                if (HideTabItems)
                {
                    // Starts at the control's own origin, spanning the area where tab headers
                    // would otherwise sit.
                    return new Rectangle(0, 0, this.Width, this.Height);
                }
                else
                {
                    return base.DisplayRectangle;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
