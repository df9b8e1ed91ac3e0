using System;
using System.Windows.Forms;

namespace Data2Data
{
    /// <summary>
    /// Shows the assembly's title, product, version, copyright, company and description. ExportForm
    /// also shows it when more than three tables are checked (the evaluation limit).
    /// </summary>
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
            this.Text = String.Format("About {0}", D2DUtils.AssemblyTitle);
            this.labelProductName.Text = D2DUtils.AssemblyProduct;
            this.labelVersion.Text = String.Format("Version {0}", D2DUtils.AssemblyVersion);
            this.labelCopyright.Text = D2DUtils.AssemblyCopyright;
            this.labelCompanyName.Text = D2DUtils.AssemblyCompany;
            this.textBoxDescription.Text = D2DUtils.AssemblyDescription;
        }
    }
}
