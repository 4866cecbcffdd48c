namespace BCReport
{
    partial class Form2
    {
        private System.Windows.Forms.TextBox textBoxTerms;
        private System.Windows.Forms.Button btnAgree;
        private System.Windows.Forms.Button btnDecline;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxTerms = new System.Windows.Forms.TextBox();
            this.btnAgree = new System.Windows.Forms.Button();
            this.btnDecline = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxTerms
            // 
            this.textBoxTerms.Location = new System.Drawing.Point(12, 12);
            this.textBoxTerms.Multiline = true;
            this.textBoxTerms.Name = "textBoxTerms";
            this.textBoxTerms.ReadOnly = true;
            this.textBoxTerms.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxTerms.Size = new System.Drawing.Size(410, 180);
            this.textBoxTerms.TabIndex = 2;
            this.textBoxTerms.Text = "License terms\r\n\r\nThis program is licensed for use with BC-6000, BC-7000 and BC-8000 battery analyzers, to read their test results, store them and print reports. It is provided as is, without warranty of any kind; the user is responsible for checking the results it reports.\r\n\r\nOn agreeing, the USB serial port driver for the analyzer is installed.\r\n\r\nClick I Agree to accept these terms, or I Decline to close the program.";
            // 
            // btnAgree
            // 
            this.btnAgree.Location = new System.Drawing.Point(236, 203);
            this.btnAgree.Name = "btnAgree";
            this.btnAgree.Size = new System.Drawing.Size(90, 25);
            this.btnAgree.TabIndex = 0;
            this.btnAgree.Text = "I Agree";
            this.btnAgree.UseVisualStyleBackColor = true;
            this.btnAgree.Click += new System.EventHandler(this.btnAgree_Click);
            // 
            // btnDecline
            // 
            this.btnDecline.Location = new System.Drawing.Point(332, 203);
            this.btnDecline.Name = "btnDecline";
            this.btnDecline.Size = new System.Drawing.Size(90, 25);
            this.btnDecline.TabIndex = 1;
            this.btnDecline.Text = "I Decline";
            this.btnDecline.UseVisualStyleBackColor = true;
            this.btnDecline.Click += new System.EventHandler(this.btnDecline_Click);
            // 
            // Form2
            // 
            this.ClientSize = new System.Drawing.Size(434, 240);
            this.Controls.Add(this.btnDecline);
            this.Controls.Add(this.btnAgree);
            this.Controls.Add(this.textBoxTerms);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "License Agreement";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
