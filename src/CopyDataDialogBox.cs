/*
 * Shows a read-only notice that data is copied before the chosen foreign key constraints are
 * applied. OK and Cancel close the dialog through the DialogResult values set in the designer, and
 * Escape acts as Cancel.
 */
using System;
using System.Windows.Forms;

namespace Data2Data
{
    public partial class CopyDataDialogBox : Form
    {
        public CopyDataDialogBox()
        {
            InitializeComponent();
        }

        private void CopyDataDialogBox_Load(object sender, EventArgs e)
        {
            // The notice names the application through Application.ProductName and puts a blank
            // line between its two paragraphs.
            string msg = "Since you have chosen to export the data along with the schema, it is important to note that " + Application.ProductName + " copies data BEFORE it applies any Foreign Key constraints that you've chosen to export.  This is done primarily for performance reasons, but also to avoid loss of data in the event of a Foreign Key constraint violation in the data." +  Environment.NewLine + Environment.NewLine;
            msg += "In theory this should never occur since the source data store already contains the same data and constraints that will be created in the destination data store, but we've chosen to err on the side of caution.";
            this.txtDirections.Text = msg;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // OK only adds an empty entry to the activity log before the dialog closes.
            D2DUtils.WriteToActivityLog(String.Empty);
        }
    }
}
