using System;
using System.Windows.Forms;

namespace Data2Data
{
    /// <summary>
    /// The MDI container: each export runs in a child ExportForm, and D2DHelper.SetStatus writes
    /// into this window's status label.
    /// </summary>
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each source provider's menu item carries its D2DHelper.Provider in Tag.
        /// </summary>
        private void newExportMenuItem_Click(object sender, EventArgs e)
        {
            ExportForm f = new ExportForm((D2DHelper.Provider)((ToolStripMenuItem)sender).Tag);
            f.MdiParent = this;
            f.Show();
        }

        private void optionsMenuItem_Click(object sender, EventArgs e)
        {
            using (OptionsForm f = new OptionsForm())
            {
                if (f.ShowDialog(this) != DialogResult.OK)
                    return;

                // Purges the kind of log each checked box names, as OptionsForm's OK logs it.
                foreach (Control c in f.Controls)
                {
                    CheckBox cb = c as CheckBox;
                    if (cb != null && cb.Checked)
                        D2DHelper.PurgeLogs(cb);
                }
            }
        }

        private void providersMenuItem_Click(object sender, EventArgs e)
        {
            using (Form f = new ProvidersDialogBox())
            {
                f.ShowDialog(this);
            }
        }

        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            using (Form f = new AboutBox())
            {
                f.ShowDialog(this);
            }
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
