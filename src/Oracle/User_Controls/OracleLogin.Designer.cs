namespace Data2Data.Oracle.User_Controls
{
    partial class OracleLogin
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.pnlLoginInfo = new System.Windows.Forms.Panel();
            this.radConnectString = new System.Windows.Forms.RadioButton();
            this.radLogin = new System.Windows.Forms.RadioButton();
            this.txtConnectionString = new System.Windows.Forms.TextBox();
            this.txtDestInstructions = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtDataSource = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblAvail = new System.Windows.Forms.Label();
            this.tvAvailable = new System.Windows.Forms.TreeView();
            this.btnLogin = new System.Windows.Forms.Button();
            this.chlbObjectTypes = new System.Windows.Forms.CheckedListBox();
            this.pnlLoginInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLoginInfo
            // 
            this.pnlLoginInfo.Controls.Add(this.radConnectString);
            this.pnlLoginInfo.Controls.Add(this.radLogin);
            this.pnlLoginInfo.Controls.Add(this.txtConnectionString);
            this.pnlLoginInfo.Controls.Add(this.txtDestInstructions);
            this.pnlLoginInfo.Controls.Add(this.textBox2);
            this.pnlLoginInfo.Controls.Add(this.label7);
            this.pnlLoginInfo.Controls.Add(this.label6);
            this.pnlLoginInfo.Controls.Add(this.txtPassword);
            this.pnlLoginInfo.Controls.Add(this.label3);
            this.pnlLoginInfo.Controls.Add(this.txtUserName);
            this.pnlLoginInfo.Controls.Add(this.txtDataSource);
            this.pnlLoginInfo.Controls.Add(this.label2);
            this.pnlLoginInfo.Controls.Add(this.lblAvail);
            this.pnlLoginInfo.Controls.Add(this.tvAvailable);
            this.pnlLoginInfo.Controls.Add(this.btnLogin);
            this.pnlLoginInfo.Controls.Add(this.chlbObjectTypes);
            this.pnlLoginInfo.Location = new System.Drawing.Point(5, 5);
            this.pnlLoginInfo.Name = "pnlLoginInfo";
            this.pnlLoginInfo.Size = new System.Drawing.Size(446, 368);
            this.pnlLoginInfo.TabIndex = 14;
            // 
            // radConnectString
            // 
            this.radConnectString.AutoSize = true;
            this.radConnectString.Location = new System.Drawing.Point(18, 122);
            this.radConnectString.Name = "radConnectString";
            this.radConnectString.Size = new System.Drawing.Size(182, 17);
            this.radConnectString.TabIndex = 4;
            this.radConnectString.Text = "Manually Enter Connection String";
            this.radConnectString.UseVisualStyleBackColor = true;
            this.radConnectString.CheckedChanged += new System.EventHandler(this.radConnectString_CheckedChanged);
            // 
            // radLogin
            // 
            this.radLogin.AutoSize = true;
            this.radLogin.Checked = true;
            this.radLogin.Location = new System.Drawing.Point(18, 28);
            this.radLogin.Name = "radLogin";
            this.radLogin.Size = new System.Drawing.Size(106, 17);
            this.radLogin.TabIndex = 99;
            this.radLogin.TabStop = true;
            this.radLogin.Text = "Login Credentials";
            this.radLogin.UseVisualStyleBackColor = true;
            this.radLogin.CheckedChanged += new System.EventHandler(this.radLogin_CheckedChanged);
            // 
            // txtConnectionString
            // 
            this.txtConnectionString.Enabled = false;
            this.txtConnectionString.Location = new System.Drawing.Point(51, 142);
            this.txtConnectionString.Name = "txtConnectionString";
            this.txtConnectionString.PasswordChar = '*';
            this.txtConnectionString.Size = new System.Drawing.Size(386, 20);
            this.txtConnectionString.TabIndex = 5;
            this.txtConnectionString.Enter += new System.EventHandler(this.txtConnectionString_Enter);
            this.txtConnectionString.Leave += new System.EventHandler(this.txtConnectionString_Leave);
            // 
            // txtDestInstructions
            // 
            this.txtDestInstructions.BackColor = System.Drawing.SystemColors.Control;
            this.txtDestInstructions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDestInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDestInstructions.Location = new System.Drawing.Point(28, 211);
            this.txtDestInstructions.Multiline = true;
            this.txtDestInstructions.Name = "txtDestInstructions";
            this.txtDestInstructions.ReadOnly = true;
            this.txtDestInstructions.Size = new System.Drawing.Size(387, 118);
            this.txtDestInstructions.TabIndex = 35;
            this.txtDestInstructions.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDestInstructions.Visible = false;
            // 
            // textBox2
            // 
            this.textBox2.BackColor = System.Drawing.SystemColors.Control;
            this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox2.Location = new System.Drawing.Point(291, 7);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(146, 16);
            this.textBox2.TabIndex = 33;
            this.textBox2.TabStop = false;
            this.textBox2.Text = "Object Types to Export";
            this.textBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(3, 9);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(44, 13);
            this.label7.TabIndex = 30;
            this.label7.Text = "Oracle";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(58, 99);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(60, 13);
            this.label6.TabIndex = 29;
            this.label6.Text = "*Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(118, 96);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(153, 20);
            this.txtPassword.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(51, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 13);
            this.label3.TabIndex = 27;
            this.label3.Text = "*User Name:";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(118, 73);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(153, 20);
            this.txtUserName.TabIndex = 1;
            // 
            // txtDataSource
            // 
            this.txtDataSource.Location = new System.Drawing.Point(118, 50);
            this.txtDataSource.Name = "txtDataSource";
            this.txtDataSource.Size = new System.Drawing.Size(153, 20);
            this.txtDataSource.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(48, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 13);
            this.label2.TabIndex = 22;
            this.label2.Text = "Data Source:";
            // 
            // lblAvail
            // 
            this.lblAvail.Enabled = false;
            this.lblAvail.Location = new System.Drawing.Point(6, 171);
            this.lblAvail.Name = "lblAvail";
            this.lblAvail.Size = new System.Drawing.Size(431, 13);
            this.lblAvail.TabIndex = 16;
            this.lblAvail.Text = "Check The Objects To Be Exported:";
            this.lblAvail.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tvAvailable
            // 
            this.tvAvailable.CheckBoxes = true;
            this.tvAvailable.Enabled = false;
            this.tvAvailable.Location = new System.Drawing.Point(6, 187);
            this.tvAvailable.Name = "tvAvailable";
            this.tvAvailable.Size = new System.Drawing.Size(431, 174);
            this.tvAvailable.TabIndex = 8;
            this.tvAvailable.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvAvailable_AfterCheck);
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(291, 105);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(146, 23);
            this.btnLogin.TabIndex = 4;
            this.btnLogin.Text = "Login";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // chlbObjectTypes
            // 
            this.chlbObjectTypes.CheckOnClick = true;
            this.chlbObjectTypes.FormattingEnabled = true;
            this.chlbObjectTypes.Location = new System.Drawing.Point(291, 25);
            this.chlbObjectTypes.Name = "chlbObjectTypes";
            this.chlbObjectTypes.Size = new System.Drawing.Size(146, 79);
            this.chlbObjectTypes.TabIndex = 3;
            this.chlbObjectTypes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chlbObjectTypes_ItemCheck);
            // 
            // OracleLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlLoginInfo);
            this.Name = "OracleLogin";
            this.Size = new System.Drawing.Size(456, 378);
            this.Load += new System.EventHandler(this.OracleLogin_Load);
            this.pnlLoginInfo.ResumeLayout(false);
            this.pnlLoginInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlLoginInfo;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.TextBox txtDataSource;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblAvail;
        private System.Windows.Forms.TreeView tvAvailable;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.CheckedListBox chlbObjectTypes;
        private System.Windows.Forms.TextBox txtDestInstructions;
        private System.Windows.Forms.RadioButton radConnectString;
        private System.Windows.Forms.RadioButton radLogin;
        private System.Windows.Forms.TextBox txtConnectionString;
    }
}
