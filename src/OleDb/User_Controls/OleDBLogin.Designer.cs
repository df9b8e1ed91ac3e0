namespace Data2Data.OleDb.User_Controls
{
    partial class OleDBLogin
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
            this.label1 = new System.Windows.Forms.Label();
            this.txtConnectString = new System.Windows.Forms.TextBox();
            this.txtDestInstructions = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lblAvail = new System.Windows.Forms.Label();
            this.tvAvailable = new System.Windows.Forms.TreeView();
            this.btnLogin = new System.Windows.Forms.Button();
            this.chlbObjectTypes = new System.Windows.Forms.CheckedListBox();
            this.pnlLoginInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLoginInfo
            // 
            this.pnlLoginInfo.Controls.Add(this.label1);
            this.pnlLoginInfo.Controls.Add(this.txtConnectString);
            this.pnlLoginInfo.Controls.Add(this.txtDestInstructions);
            this.pnlLoginInfo.Controls.Add(this.textBox2);
            this.pnlLoginInfo.Controls.Add(this.label7);
            this.pnlLoginInfo.Controls.Add(this.lblAvail);
            this.pnlLoginInfo.Controls.Add(this.tvAvailable);
            this.pnlLoginInfo.Controls.Add(this.btnLogin);
            this.pnlLoginInfo.Controls.Add(this.chlbObjectTypes);
            this.pnlLoginInfo.Location = new System.Drawing.Point(5, 5);
            this.pnlLoginInfo.Name = "pnlLoginInfo";
            this.pnlLoginInfo.Size = new System.Drawing.Size(446, 368);
            this.pnlLoginInfo.TabIndex = 15;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(6, 141);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 13);
            this.label1.TabIndex = 35;
            this.label1.Text = "Connection String:";
            // 
            // txtConnectString
            // 
            this.txtConnectString.Location = new System.Drawing.Point(6, 157);
            this.txtConnectString.Name = "txtConnectString";
            this.txtConnectString.PasswordChar = '*';
            this.txtConnectString.Size = new System.Drawing.Size(431, 20);
            this.txtConnectString.TabIndex = 0;
            this.txtConnectString.Enter += new System.EventHandler(this.txtConnectString_Enter);
            this.txtConnectString.Leave += new System.EventHandler(this.txtConnectString_Leave);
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
            this.textBox2.Location = new System.Drawing.Point(139, 9);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(162, 16);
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
            this.label7.Size = new System.Drawing.Size(52, 13);
            this.label7.TabIndex = 30;
            this.label7.Text = "OLE DB";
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
            this.tvAvailable.TabIndex = 3;
            this.tvAvailable.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvAvailable_AfterCheck);
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(139, 119);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(162, 23);
            this.btnLogin.TabIndex = 2;
            this.btnLogin.Text = "Login";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // chlbObjectTypes
            // 
            this.chlbObjectTypes.CheckOnClick = true;
            this.chlbObjectTypes.FormattingEnabled = true;
            this.chlbObjectTypes.Location = new System.Drawing.Point(139, 25);
            this.chlbObjectTypes.Name = "chlbObjectTypes";
            this.chlbObjectTypes.Size = new System.Drawing.Size(162, 94);
            this.chlbObjectTypes.TabIndex = 1;
            this.chlbObjectTypes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chlbObjectTypes_ItemCheck);
            // 
            // OleDBLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlLoginInfo);
            this.Name = "OleDBLogin";
            this.Size = new System.Drawing.Size(456, 378);
            this.Load += new System.EventHandler(this.OleDBLogin_Load);
            this.pnlLoginInfo.ResumeLayout(false);
            this.pnlLoginInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlLoginInfo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtConnectString;
        private System.Windows.Forms.TextBox txtDestInstructions;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblAvail;
        private System.Windows.Forms.TreeView tvAvailable;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.CheckedListBox chlbObjectTypes;
    }
}
