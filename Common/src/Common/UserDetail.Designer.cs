namespace Common
{
    partial class UserDetail
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDetail));
            this.mPTServerAdrressLabel = new System.Windows.Forms.Label();
            this.txbUserName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txbDescription = new System.Windows.Forms.TextBox();
            this.dtpDateOfInsert = new System.Windows.Forms.DateTimePicker();
            this.mtxbPassword = new System.Windows.Forms.MaskedTextBox();
            this.mtxbConfirmPassword = new System.Windows.Forms.MaskedTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.gbDetails = new System.Windows.Forms.GroupBox();
            this.chbIsAdministrator = new System.Windows.Forms.CheckBox();
            this.gbPassword = new System.Windows.Forms.GroupBox();
            this.chbChangPassword = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbDetails.SuspendLayout();
            this.gbPassword.SuspendLayout();
            this.SuspendLayout();
            // 
            // mPTServerAdrressLabel
            // 
            resources.ApplyResources(this.mPTServerAdrressLabel, "mPTServerAdrressLabel");
            this.mPTServerAdrressLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mPTServerAdrressLabel.Name = "mPTServerAdrressLabel";
            // 
            // txbUserName
            // 
            resources.ApplyResources(this.txbUserName, "txbUserName");
            this.txbUserName.Name = "txbUserName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label4.Name = "label4";
            // 
            // txbDescription
            // 
            resources.ApplyResources(this.txbDescription, "txbDescription");
            this.txbDescription.Name = "txbDescription";
            // 
            // dtpDateOfInsert
            // 
            resources.ApplyResources(this.dtpDateOfInsert, "dtpDateOfInsert");
            this.dtpDateOfInsert.Name = "dtpDateOfInsert";
            // 
            // mtxbPassword
            // 
            resources.ApplyResources(this.mtxbPassword, "mtxbPassword");
            this.mtxbPassword.Name = "mtxbPassword";
            this.mtxbPassword.UseSystemPasswordChar = true;
            // 
            // mtxbConfirmPassword
            // 
            resources.ApplyResources(this.mtxbConfirmPassword, "mtxbConfirmPassword");
            this.mtxbConfirmPassword.Name = "mtxbConfirmPassword";
            this.mtxbConfirmPassword.UseSystemPasswordChar = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Name = "label3";
            // 
            // gbDetails
            // 
            this.gbDetails.Controls.Add(this.chbIsAdministrator);
            this.gbDetails.Controls.Add(this.txbDescription);
            this.gbDetails.Controls.Add(this.txbUserName);
            this.gbDetails.Controls.Add(this.mPTServerAdrressLabel);
            this.gbDetails.Controls.Add(this.label1);
            this.gbDetails.Controls.Add(this.label4);
            this.gbDetails.Controls.Add(this.dtpDateOfInsert);
            resources.ApplyResources(this.gbDetails, "gbDetails");
            this.gbDetails.Name = "gbDetails";
            this.gbDetails.TabStop = false;
            // 
            // chbIsAdministrator
            // 
            resources.ApplyResources(this.chbIsAdministrator, "chbIsAdministrator");
            this.chbIsAdministrator.Name = "chbIsAdministrator";
            this.chbIsAdministrator.UseVisualStyleBackColor = true;
            // 
            // gbPassword
            // 
            this.gbPassword.Controls.Add(this.mtxbConfirmPassword);
            this.gbPassword.Controls.Add(this.label2);
            this.gbPassword.Controls.Add(this.mtxbPassword);
            this.gbPassword.Controls.Add(this.label3);
            resources.ApplyResources(this.gbPassword, "gbPassword");
            this.gbPassword.Name = "gbPassword";
            this.gbPassword.TabStop = false;
            // 
            // chbChangPassword
            // 
            resources.ApplyResources(this.chbChangPassword, "chbChangPassword");
            this.chbChangPassword.Name = "chbChangPassword";
            this.chbChangPassword.UseVisualStyleBackColor = true;
            this.chbChangPassword.CheckedChanged += new System.EventHandler(this.chbChangPassword_CheckedChanged);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // UserDetail
            // 
            this.AcceptButton = this.btnSave;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.chbChangPassword);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.gbPassword);
            this.Controls.Add(this.gbDetails);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "UserDetail";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.gbDetails.ResumeLayout(false);
            this.gbDetails.PerformLayout();
            this.gbPassword.ResumeLayout(false);
            this.gbPassword.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label mPTServerAdrressLabel;
        private System.Windows.Forms.TextBox txbUserName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txbDescription;
        private System.Windows.Forms.DateTimePicker dtpDateOfInsert;
        private System.Windows.Forms.MaskedTextBox mtxbPassword;
        private System.Windows.Forms.MaskedTextBox mtxbConfirmPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox gbDetails;
        private System.Windows.Forms.GroupBox gbPassword;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chbIsAdministrator;
        private System.Windows.Forms.CheckBox chbChangPassword;
    }
}
