/*
 * Options dialog whose OK button writes one activity-log entry listing the checked purge options;
 * the buttons' DialogResult values close it.
 */
using System;
using System.Windows.Forms;
using Data2Data;

namespace Data2Data
{
    public partial class OptionsForm : Form
    {
        public OptionsForm()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string myactivitystring = string.Empty;

            foreach (Control x in this.Controls)
            {
                // An exact type match; for example, "Purging logs: Purge Data Logs;Purge DDL
                // Logs;" is logged when those two are checked.
                if (x.GetType().Equals(typeof(CheckBox)))
                {
                    CheckBox c = (CheckBox)x;
                    if (c.Checked)
                    {
                        myactivitystring = myactivitystring + c.Text + ";";
                    }
                }
            }

            D2DUtils.WriteToActivityLog("Purging logs: " + myactivitystring);
        }
    }
}
