using System;
using System.Windows.Forms;

namespace BCReport
{
    /// <summary>
    /// The licence terms, shown on the first run before the USB driver is installed. Only the
    /// agree button sets userAgreesWithTermsOfLicense; closing the window any other way declines.
    /// </summary>
    public partial class Form2 : Form
    {
        public bool userAgreesWithTermsOfLicense = false;

        public Form2()
        {
            InitializeComponent();
        }

        private void btnAgree_Click(object sender, EventArgs e)
        {
            userAgreesWithTermsOfLicense = true;
            Close();
        }

        private void btnDecline_Click(object sender, EventArgs e)
        {
            userAgreesWithTermsOfLicense = false;
            Close();
        }
    }
}
