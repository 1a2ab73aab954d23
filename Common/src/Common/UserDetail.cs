/*
 * A dialog that creates a user or edits an existing UserItem. The parameterless constructor sets
 * up a new user with the password group enabled. The other constructor fills the fields from the
 * item, locks the name, and lets the password change only through the checkbox. On save, input is
 * validated first, then a new UserItem is built or the passed one is updated, and DialogResult
 * becomes OK for the caller to read UserItem.
 */
using Common.CBO;
using Raltanex.Utils.Exceptions;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Common
{
    public partial class UserDetail : BaseForm
    {
        public UserItem UserItem { get; set; }
        public bool ChangePassword { get { return chbChangPassword.Checked; } }

        public UserDetail()
        {
            InitializeComponent();
            dtpDateOfInsert.Value = DateTime.Now;
            chbChangPassword.Visible = false;
            gbPassword.Enabled = true;
        }

        public UserDetail(UserItem _userItem, bool administratorEdit)
        {
            InitializeComponent();
            // This is a chained assignment: the checkbox is shown and the name field made
            // read-only.
            chbChangPassword.Visible = txbUserName.ReadOnly = true;
            gbPassword.Enabled = false;
            // When the checkbox is disabled its value still comes from the item, so saving writes
            // the same flag back.
            chbIsAdministrator.Enabled = administratorEdit;
            this.UserItem = _userItem;
            txbUserName.Text = UserItem.Identity.Name;
            dtpDateOfInsert.Value = UserItem.DateOfInsertToSystem;
            txbDescription.Text = UserItem.Comment;
            chbIsAdministrator.Checked = UserItem.IsAdministrator;
        }

        // saving the entered userdetails
        private void btnSave_Click(object sender, EventArgs e)
        {
            // A NoticeException thrown here stops the save before UserItem is created or changed,
            // and the dialog stays open.
            ValidateUser();

            //Create a new User - No user passed from calling form
            if (UserItem == null)
            {
                UserItem = new UserItem(txbUserName.Text);
                UserItem.Comment = txbDescription.Text;
                UserItem.IsAdministrator = chbIsAdministrator.Checked;
                // The stored hash is SHA-1 over the UTF-16LE bytes of the password text. An empty
                // password is hashed too.
                UserItem.PasswordAsHash = SHA1.Create().ComputeHash(Encoding.Unicode.GetBytes(mtxbPassword.Text));
            }
            //Update the User
            else
            {
                UserItem.Comment = txbDescription.Text;
                UserItem.IsAdministrator = chbIsAdministrator.Checked;
                // If the box is left unchecked, the existing hash is kept.
                if (chbChangPassword.Checked)
                {
                    UserItem.PasswordAsHash = SHA1.Create().ComputeHash(Encoding.Unicode.GetBytes(mtxbPassword.Text));
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Check if the username is valid and the passwords match
        /// </summary>
        private void ValidateUser()
        {
            // ^\w*$ allows only letters, digits and underscores. It also matches an empty string,
            // so the IsNullOrEmpty check is what rejects an empty name.
            if (string.IsNullOrEmpty(txbUserName.Text) ||
                !Regex.IsMatch(txbUserName.Text, @"^\w*$"))
                throw new NoticeException(Raltanex.Common.Properties.Resources.T007);

            // This also runs in edit mode without a password change. The check still passes there
            // because both boxes start empty and are cleared on every toggle.
            if (mtxbPassword.Text != mtxbConfirmPassword.Text)
                throw new NoticeException(Raltanex.Common.Properties.Resources.T008);
        }

        // closing the dialog
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void chbChangPassword_CheckedChanged(object sender, EventArgs e)
        {
            gbPassword.Enabled = chbChangPassword.Checked;
            // Both boxes are cleared on every toggle, so an unchecked box never leaves typed text
            // behind.
            mtxbPassword.Text = mtxbConfirmPassword.Text = "";
        }
    }
}
