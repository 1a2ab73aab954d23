/*
 * Tool strip whose buttons behave like radio buttons: a click makes the clicked button the
 * selected one, shows it in bold and resets all other buttons to regular. When RelatedTabControl
 * is set, the selected button's Tag is read as a tab index and that tab is selected, so the strip
 * can switch tab pages.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Common.Controls
{
    public class RadioToolStrip : ToolStrip
    {
        // Private Declarations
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
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        public RadioToolStrip()
        {
            InitializeComponent();
            RadioToolStripInit();
        }

        public RadioToolStrip(IContainer container)
            : this()
        {
            container.Add(this);
        }

        TabControl relatedTabControl;
        public TabControl RelatedTabControl
        {
            get
            {
                return this.relatedTabControl;
            }
            set
            {
                this.relatedTabControl = value;
            }
        }

        public void RadioToolStripInit()
        {
        }

        ToolStripButton selectedButton;
        [Browsable(false)]
        public ToolStripButton SelectedButton
        {
            get
            {
                return selectedButton;
            }
            set
            {
                // A null assignment is ignored, and the previous selection stays.
                if (value == null)
                    return;
                // Every button, including the one being selected, first gets a regular copy of its
                // own font, so only one button ends up bold.
                foreach (ToolStripItem item in this.Items)
                    if (item is ToolStripButton)
                        (item as ToolStripButton).Font = new Font((item as ToolStripButton).Font, FontStyle.Regular);


                value.Font = new Font(value.Font, FontStyle.Bold);
                // Tag must hold a boxed int. Any other type, such as the string "2", fails the
                // cast, and the failure is rethrown as a plain Exception with a fixed message. A
                // Tag whose ToString is empty skips tab switching.
                if (relatedTabControl != null && value.Tag != null && !string.IsNullOrEmpty(value.Tag.ToString()))
                {
                    try
                    {
                        relatedTabControl.SelectedIndex = (int)value.Tag;
                    }
                    catch
                    {
                        throw new Exception("Na kliknutom ToolStripButton-e nie je správne nastavená property Tag.");
                    }
                }
                // Stored only after the tab switch succeeds. On a failed cast the buttons have
                // already been restyled, but SelectedButton still returns the earlier button.
                selectedButton = value;
            }
        }
        
        /// <summary>
        /// Base handling runs first, so ItemClicked subscribers see the click before the selection
        /// changes. Clicks on items that are not ToolStripButtons leave the selection alone.
        /// </summary>
        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            base.OnItemClicked(e);
            if (e.ClickedItem is ToolStripButton)
                SelectedButton = (e.ClickedItem as ToolStripButton);
        }
    }
}
