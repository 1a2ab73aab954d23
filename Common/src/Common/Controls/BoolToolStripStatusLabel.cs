/*
 * Status-strip label that shows one of two image-and-text pairs depending on a boolean Value. Init
 * stores both pairs, and it has to run before Value is set, because the setter copies the stored
 * image and text straight onto the label.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Common.Controls
{
    public class BoolToolStripStatusLabel : ToolStripStatusLabel
    {
        #region Designer Generated
        private IContainer components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
        }
        #endregion

        public BoolToolStripStatusLabel()
        {
            InitializeComponent();
        }

        public BoolToolStripStatusLabel(IContainer container)
            : this()
        {
            container.Add(this);
        }

        Image isTrueImage;
        Image isFalseImage;
        string trueText;
        string falseText;

        /// <summary>
        /// Only stores the pairs; what the label shows does not change until Value is assigned
        /// again.
        /// </summary>
        public void Init(Image trueImage, Image falseImage, string trueText, string falseText)
        {
            this.isTrueImage = trueImage;
            this.isFalseImage = falseImage;
            this.trueText = trueText;
            this.falseText = falseText;
        }

        bool _value;
        public bool Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Assigning the same value again still reapplies the image and text. Calling Init
                // and then re-assigning Value therefore refreshes the display.
                if (value)
                {
                    this.Image = isTrueImage;
                    this.Text = this.trueText;
                }
                else
                {
                    this.Image = this.isFalseImage;
                    this.Text = this.falseText;
                }
                _value = value;
            }
        }
    }
}
