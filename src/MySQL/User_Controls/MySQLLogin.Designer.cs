namespace Data2Data.MySQL.User_Controls
{
    partial class MySQLLogin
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

        private void InitializeComponent()
        {
            this.pnlLoginInfo = new System.Windows.Forms.Panel();
            this.radLogin = new System.Windows.Forms.RadioButton();
            this.txtConnectString = new System.Windows.Forms.TextBox();
            this.radConnectString = new System.Windows.Forms.RadioButton();
            this.txtDestInstructions = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtServer = new System.Windows.Forms.TextBox();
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
            this.pnlLoginInfo.Controls.Add(this.radLogin);
            this.pnlLoginInfo.Controls.Add(this.txtConnectString);
            this.pnlLoginInfo.Controls.Add(this.radConnectString);
            this.pnlLoginInfo.Controls.Add(this.txtDestInstructions);
            this.pnlLoginInfo.Controls.Add(this.textBox2);
            this.pnlLoginInfo.Controls.Add(this.label8);
            this.pnlLoginInfo.Controls.Add(this.txtDatabase);
            this.pnlLoginInfo.Controls.Add(this.label7);
            this.pnlLoginInfo.Controls.Add(this.label6);
            this.pnlLoginInfo.Controls.Add(this.txtPassword);
            this.pnlLoginInfo.Controls.Add(this.label3);
            this.pnlLoginInfo.Controls.Add(this.txtUserName);
            this.pnlLoginInfo.Controls.Add(this.txtServer);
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
            // radLogin
            // 
            this.radLogin.AutoSize = true;
            this.radLogin.Checked = true;
            this.radLogin.Location = new System.Drawing.Point(28, 27);
            this.radLogin.Name = "radLogin";
            this.radLogin.Size = new System.Drawing.Size(109, 17);
            this.radLogin.TabIndex = 99;
            this.radLogin.TabStop = true;
            this.radLogin.Text = "Login Credentials:";
            this.radLogin.UseVisualStyleBackColor = true;
            this.radLogin.CheckedChanged += new System.EventHandler(this.radLogin_CheckedChanged);
            // 
            // txtConnectString
            // 
            this.txtConnectString.Enabled = false;
            this.txtConnectString.Location = new System.Drawing.Point(141, 157);
            this.txtConnectString.Name = "txtConnectString";
            this.txtConnectString.PasswordChar = '*';
            this.txtConnectString.Size = new System.Drawing.Size(296, 20);
            this.txtConnectString.TabIndex = 6;
            this.txtConnectString.Enter += new System.EventHandler(this.txtConnectString_Enter);
            this.txtConnectString.Leave += new System.EventHandler(this.txtConnectString_Leave);
            // 
            // radConnectString
            // 
            this.radConnectString.AutoSize = true;
            this.radConnectString.Location = new System.Drawing.Point(28, 158);
            this.radConnectString.Name = "radConnectString";
            this.radConnectString.Size = new System.Drawing.Size(112, 17);
            this.radConnectString.TabIndex = 98;
            this.radConnectString.Text = "Connection String:";
            this.radConnectString.UseVisualStyleBackColor = true;
            this.radConnectString.CheckedChanged += new System.EventHandler(this.radConnectString_CheckedChanged);
            // 
            // txtDestInstructions
            // 
            this.txtDestInstructions.BackColor = System.Drawing.SystemColors.Control;
            this.txtDestInstructions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDestInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDestInstructions.Location = new System.Drawing.Point(28, 248);
            this.txtDestInstructions.Multiline = true;
            this.txtDestInstructions.Name = "txtDestInstructions";
            this.txtDestInstructions.ReadOnly = true;
            this.txtDestInstructions.Size = new System.Drawing.Size(387, 88);
            this.txtDestInstructions.TabIndex = 34;
            this.txtDestInstructions.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDestInstructions.Visible = false;
            // 
            // textBox2
            // 
            this.textBox2.BackColor = System.Drawing.SystemColors.Control;
            this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox2.Location = new System.Drawing.Point(275, 8);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(162, 16);
            this.textBox2.TabIndex = 33;
            this.textBox2.TabStop = false;
            this.textBox2.Text = "Object Types to Export";
            this.textBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(43, 76);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 13);
            this.label8.TabIndex = 32;
            this.label8.Text = "Schema:";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new System.Drawing.Point(94, 73);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(175, 20);
            this.txtDatabase.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(3, 9);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(47, 13);
            this.label7.TabIndex = 30;
            this.label7.Text = "MySQL";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(32, 124);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(60, 13);
            this.label6.TabIndex = 29;
            this.label6.Text = "*Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(94, 121);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(175, 20);
            this.txtPassword.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(25, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 13);
            this.label3.TabIndex = 27;
            this.label3.Text = "*User Name:";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(94, 98);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(175, 20);
            this.txtUserName.TabIndex = 2;
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(94, 50);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(175, 20);
            this.txtServer.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(51, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 22;
            this.label2.Text = "Server:";
            // 
            // lblAvail
            // 
            this.lblAvail.Enabled = false;
            this.lblAvail.Location = new System.Drawing.Point(6, 189);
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
            this.tvAvailable.Location = new System.Drawing.Point(6, 205);
            this.tvAvailable.Name = "tvAvailable";
            this.tvAvailable.Size = new System.Drawing.Size(431, 156);
            this.tvAvailable.TabIndex = 7;
            this.tvAvailable.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvAvailable_AfterCheck);
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(275, 119);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(162, 23);
            this.btnLogin.TabIndex = 5;
            this.btnLogin.Text = "Login";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // chlbObjectTypes
            // 
            this.chlbObjectTypes.CheckOnClick = true;
            this.chlbObjectTypes.FormattingEnabled = true;
            this.chlbObjectTypes.Location = new System.Drawing.Point(275, 24);
            this.chlbObjectTypes.Name = "chlbObjectTypes";
            this.chlbObjectTypes.Size = new System.Drawing.Size(162, 94);
            this.chlbObjectTypes.TabIndex = 4;
            this.chlbObjectTypes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chlbObjectTypes_ItemCheck);
            // 
            // MySQLLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlLoginInfo);
            this.Name = "MySQLLogin";
            this.Size = new System.Drawing.Size(456, 378);
            this.Load += new System.EventHandler(this.MySQLLogin_Load);
            this.pnlLoginInfo.ResumeLayout(false);
            this.pnlLoginInfo.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlLoginInfo;
        private System.Windows.Forms.TextBox txtConnectString;
        private System.Windows.Forms.RadioButton radConnectString;
        private System.Windows.Forms.TextBox txtDestInstructions;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtDatabase;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblAvail;
        private System.Windows.Forms.TreeView tvAvailable;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.CheckedListBox chlbObjectTypes;
        private System.Windows.Forms.RadioButton radLogin;
    }
}
