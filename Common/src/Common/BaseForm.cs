/*
 * A base Windows Forms form for other forms to derive from. It offers a date-and-time format
 * string built from the current culture and fills a combo box with two language choices. The
 * components container is created in InitializeComponent and released in Dispose.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Utils;

namespace Common
{
    /// <summary>
    /// Prekryl standardu obrazovky..
    /// 
    /// </summary>
    public class BaseForm : Form
    {
        private IContainer components;

        public BaseForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Joins the current culture's short date and short time patterns with " : " between them;
        /// under en-US this gives "M/d/yyyy : h:mm tt".
        /// </summary>
        public string DateAndTimeFormat
        {
            get { return System.Windows.Forms.Application.CurrentCulture.DateTimeFormat.ShortDatePattern + " : " + System.Windows.Forms.Application.CurrentCulture.DateTimeFormat.ShortTimePattern; }
        }

        /// <summary>
        /// Binds the combo box to a new two-item list; the items' Text is what the box shows and
        /// their Value is what SelectedValue returns.
        /// </summary>
        public void SetLanguagesComboBox(ComboBox cbLanguage)
        {
            
            List<ComboItem> languages = new List<ComboItem>();
            languages.Add( new ComboItem(Raltanex.Common.Properties.Resources.T002,"sk-SK"));
            languages.Add(new ComboItem(Raltanex.Common.Properties.Resources.T004, "en-US"));
            
            cbLanguage.DataSource = languages;
            cbLanguage.DisplayMember = "Text";
            cbLanguage.ValueMember = "Value";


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
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Text = "BaseForm";
        }
    }
}
