namespace Data2Data
{
    partial class ProvidersDialogBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.providerGrid = new System.Windows.Forms.DataGridView();
            this.ProviderName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InvariantName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Installed = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Supported = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ProviderLink = new System.Windows.Forms.DataGridViewLinkColumn();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.providerGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // providerGrid
            // 
            this.providerGrid.AllowUserToAddRows = false;
            this.providerGrid.AllowUserToDeleteRows = false;
            this.providerGrid.AllowUserToResizeRows = false;
            this.providerGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.providerGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ProviderName,
            this.InvariantName,
            this.Installed,
            this.Supported,
            this.ProviderLink});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.providerGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.providerGrid.Location = new System.Drawing.Point(12, 12);
            this.providerGrid.MultiSelect = false;
            this.providerGrid.Name = "providerGrid";
            this.providerGrid.ReadOnly = true;
            this.providerGrid.RowHeadersVisible = false;
            this.providerGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.providerGrid.Size = new System.Drawing.Size(800, 150);
            this.providerGrid.TabIndex = 0;
            this.providerGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.providerGrid_CellContentClick);
            // 
            // ProviderName
            // 
            this.ProviderName.HeaderText = "Name";
            this.ProviderName.Name = "ProviderName";
            this.ProviderName.ReadOnly = true;
            this.ProviderName.Width = 250;
            // 
            // InvariantName
            // 
            this.InvariantName.HeaderText = "Invariant Name";
            this.InvariantName.Name = "InvariantName";
            this.InvariantName.ReadOnly = true;
            this.InvariantName.Width = 200;
            // 
            // Installed
            // 
            this.Installed.HeaderText = "Installed";
            this.Installed.Name = "Installed";
            this.Installed.ReadOnly = true;
            this.Installed.Width = 60;
            // 
            // Supported
            // 
            this.Supported.HeaderText = "Supported";
            this.Supported.Name = "Supported";
            this.Supported.ReadOnly = true;
            this.Supported.Width = 60;
            // 
            // ProviderLink
            // 
            this.ProviderLink.HeaderText = "Provider Link";
            this.ProviderLink.Name = "ProviderLink";
            this.ProviderLink.ReadOnly = true;
            this.ProviderLink.Width = 200;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(737, 169);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // ProvidersDialogBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(824, 197);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.providerGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProvidersDialogBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Providers";
            this.Load += new System.EventHandler(this.ProvidersDialogBox_Load);
            ((System.ComponentModel.ISupportInitialize)(this.providerGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView providerGrid;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProviderName;
        private System.Windows.Forms.DataGridViewTextBoxColumn InvariantName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Installed;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Supported;
        private System.Windows.Forms.DataGridViewLinkColumn ProviderLink;
    }
}
