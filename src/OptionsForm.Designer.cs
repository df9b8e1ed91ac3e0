namespace Data2Data
{
    partial class OptionsForm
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
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkPurgeActivity = new System.Windows.Forms.CheckBox();
            this.chkPurgeData = new System.Windows.Forms.CheckBox();
            this.chkPurgeDDL = new System.Windows.Forms.CheckBox();
            this.chkPurgeError = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(12, 133);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(102, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(176, 133);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(102, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkPurgeActivity
            // 
            this.chkPurgeActivity.AutoSize = true;
            this.chkPurgeActivity.Location = new System.Drawing.Point(12, 24);
            this.chkPurgeActivity.Name = "chkPurgeActivity";
            this.chkPurgeActivity.Size = new System.Drawing.Size(117, 17);
            this.chkPurgeActivity.TabIndex = 0;
            this.chkPurgeActivity.Text = "Purge Activity Logs";
            this.chkPurgeActivity.UseVisualStyleBackColor = true;
            // 
            // chkPurgeData
            // 
            this.chkPurgeData.AutoSize = true;
            this.chkPurgeData.Location = new System.Drawing.Point(12, 47);
            this.chkPurgeData.Name = "chkPurgeData";
            this.chkPurgeData.Size = new System.Drawing.Size(106, 17);
            this.chkPurgeData.TabIndex = 1;
            this.chkPurgeData.Text = "Purge Data Logs";
            this.chkPurgeData.UseVisualStyleBackColor = true;
            // 
            // chkPurgeDDL
            // 
            this.chkPurgeDDL.AutoSize = true;
            this.chkPurgeDDL.Location = new System.Drawing.Point(12, 70);
            this.chkPurgeDDL.Name = "chkPurgeDDL";
            this.chkPurgeDDL.Size = new System.Drawing.Size(105, 17);
            this.chkPurgeDDL.TabIndex = 2;
            this.chkPurgeDDL.Text = "Purge DDL Logs";
            this.chkPurgeDDL.UseVisualStyleBackColor = true;
            // 
            // chkPurgeError
            // 
            this.chkPurgeError.AutoSize = true;
            this.chkPurgeError.Location = new System.Drawing.Point(12, 93);
            this.chkPurgeError.Name = "chkPurgeError";
            this.chkPurgeError.Size = new System.Drawing.Size(105, 17);
            this.chkPurgeError.TabIndex = 3;
            this.chkPurgeError.Text = "Purge Error Logs";
            this.chkPurgeError.UseVisualStyleBackColor = true;
            // 
            // OptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(291, 166);
            this.ControlBox = false;
            this.Controls.Add(this.chkPurgeError);
            this.Controls.Add(this.chkPurgeDDL);
            this.Controls.Add(this.chkPurgeData);
            this.Controls.Add(this.chkPurgeActivity);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "OptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkPurgeActivity;
        private System.Windows.Forms.CheckBox chkPurgeData;
        private System.Windows.Forms.CheckBox chkPurgeDDL;
        private System.Windows.Forms.CheckBox chkPurgeError;
    }
}
