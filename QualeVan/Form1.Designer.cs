namespace QualeVan
{
    partial class Form1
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radBC9000 = new System.Windows.Forms.RadioButton();
            this.radBC8000 = new System.Windows.Forms.RadioButton();
            this.radBC7000 = new System.Windows.Forms.RadioButton();
            this.radBC6000 = new System.Windows.Forms.RadioButton();
            this.radBC5000 = new System.Windows.Forms.RadioButton();
            this.textBoxResults = new System.Windows.Forms.TextBox();
            this._3digitErrorCodeTextBox = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.panelDual4Digits = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._4digitHexErrorCodeRightTextBox = new System.Windows.Forms.TextBox();
            this._4digitHexErrorCodeLeftTextBox = new System.Windows.Forms.TextBox();
            this.textBoxFirmwareVersion = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.panelDual4Digits.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radBC9000);
            this.groupBox1.Controls.Add(this.radBC8000);
            this.groupBox1.Controls.Add(this.radBC7000);
            this.groupBox1.Controls.Add(this.radBC6000);
            this.groupBox1.Controls.Add(this.radBC5000);
            this.groupBox1.Location = new System.Drawing.Point(29, 22);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(155, 154);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Product";
            // 
            // radBC9000
            // 
            this.radBC9000.AutoSize = true;
            this.radBC9000.Location = new System.Drawing.Point(22, 111);
            this.radBC9000.Name = "radBC9000";
            this.radBC9000.Size = new System.Drawing.Size(66, 17);
            this.radBC9000.TabIndex = 4;
            this.radBC9000.Text = "BC-9000";
            this.radBC9000.UseVisualStyleBackColor = true;
            this.radBC9000.CheckedChanged += new System.EventHandler(this.radBC9000_CheckedChanged);
            // 
            // radBC8000
            // 
            this.radBC8000.AutoSize = true;
            this.radBC8000.Location = new System.Drawing.Point(22, 88);
            this.radBC8000.Name = "radBC8000";
            this.radBC8000.Size = new System.Drawing.Size(66, 17);
            this.radBC8000.TabIndex = 3;
            this.radBC8000.Text = "BC-8000";
            this.radBC8000.UseVisualStyleBackColor = true;
            this.radBC8000.CheckedChanged += new System.EventHandler(this.radBC8000_CheckedChanged);
            // 
            // radBC7000
            // 
            this.radBC7000.AutoSize = true;
            this.radBC7000.Location = new System.Drawing.Point(22, 65);
            this.radBC7000.Name = "radBC7000";
            this.radBC7000.Size = new System.Drawing.Size(66, 17);
            this.radBC7000.TabIndex = 2;
            this.radBC7000.Text = "BC-7000";
            this.radBC7000.UseVisualStyleBackColor = true;
            this.radBC7000.CheckedChanged += new System.EventHandler(this.radBC7000_CheckedChanged);
            // 
            // radBC6000
            // 
            this.radBC6000.AutoSize = true;
            this.radBC6000.Location = new System.Drawing.Point(22, 42);
            this.radBC6000.Name = "radBC6000";
            this.radBC6000.Size = new System.Drawing.Size(66, 17);
            this.radBC6000.TabIndex = 1;
            this.radBC6000.Text = "BC-6000";
            this.radBC6000.UseVisualStyleBackColor = true;
            this.radBC6000.CheckedChanged += new System.EventHandler(this.radBC6000_CheckedChanged);
            // 
            // radBC5000
            // 
            this.radBC5000.AutoSize = true;
            this.radBC5000.Checked = true;
            this.radBC5000.Location = new System.Drawing.Point(22, 19);
            this.radBC5000.Name = "radBC5000";
            this.radBC5000.Size = new System.Drawing.Size(66, 17);
            this.radBC5000.TabIndex = 0;
            this.radBC5000.TabStop = true;
            this.radBC5000.Text = "BC-5000";
            this.radBC5000.UseVisualStyleBackColor = true;
            this.radBC5000.CheckedChanged += new System.EventHandler(this.radBC5000_CheckedChanged);
            // 
            // textBoxResults
            // 
            this.textBoxResults.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxResults.Location = new System.Drawing.Point(190, 170);
            this.textBoxResults.Multiline = true;
            this.textBoxResults.Name = "textBoxResults";
            this.textBoxResults.Size = new System.Drawing.Size(569, 342);
            this.textBoxResults.TabIndex = 1;
            this.textBoxResults.WordWrap = false;
            // 
            // _3digitErrorCodeTextBox
            // 
            this._3digitErrorCodeTextBox.Font = new System.Drawing.Font("Lucida Console", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._3digitErrorCodeTextBox.Location = new System.Drawing.Point(297, 30);
            this._3digitErrorCodeTextBox.Name = "_3digitErrorCodeTextBox";
            this._3digitErrorCodeTextBox.Size = new System.Drawing.Size(92, 28);
            this._3digitErrorCodeTextBox.TabIndex = 6;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(190, 141);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 7;
            this.button1.Text = "DECODE";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(645, 141);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(114, 23);
            this.button2.TabIndex = 8;
            this.button2.Text = "Copy to Clip Board";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(294, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "3 digit number:";
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(190, 30);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 13;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // panelDual4Digits
            // 
            this.panelDual4Digits.Controls.Add(this.label4);
            this.panelDual4Digits.Controls.Add(this.label3);
            this.panelDual4Digits.Controls.Add(this._4digitHexErrorCodeRightTextBox);
            this.panelDual4Digits.Controls.Add(this._4digitHexErrorCodeLeftTextBox);
            this.panelDual4Digits.Location = new System.Drawing.Point(290, 64);
            this.panelDual4Digits.Name = "panelDual4Digits";
            this.panelDual4Digits.Size = new System.Drawing.Size(236, 71);
            this.panelDual4Digits.TabIndex = 14;
            this.panelDual4Digits.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(127, 12);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(101, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "Right 4 digit number";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(94, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Left 4 digit number";
            // 
            // _4digitHexErrorCodeRightTextBox
            // 
            this._4digitHexErrorCodeRightTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this._4digitHexErrorCodeRightTextBox.Font = new System.Drawing.Font("Lucida Console", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._4digitHexErrorCodeRightTextBox.Location = new System.Drawing.Point(130, 31);
            this._4digitHexErrorCodeRightTextBox.Name = "_4digitHexErrorCodeRightTextBox";
            this._4digitHexErrorCodeRightTextBox.Size = new System.Drawing.Size(99, 28);
            this._4digitHexErrorCodeRightTextBox.TabIndex = 14;
            // 
            // _4digitHexErrorCodeLeftTextBox
            // 
            this._4digitHexErrorCodeLeftTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this._4digitHexErrorCodeLeftTextBox.Font = new System.Drawing.Font("Lucida Console", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._4digitHexErrorCodeLeftTextBox.Location = new System.Drawing.Point(6, 31);
            this._4digitHexErrorCodeLeftTextBox.Name = "_4digitHexErrorCodeLeftTextBox";
            this._4digitHexErrorCodeLeftTextBox.Size = new System.Drawing.Size(92, 28);
            this._4digitHexErrorCodeLeftTextBox.TabIndex = 13;
            // 
            // textBoxFirmwareVersion
            // 
            this.textBoxFirmwareVersion.Font = new System.Drawing.Font("Lucida Console", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFirmwareVersion.Location = new System.Drawing.Point(438, 30);
            this.textBoxFirmwareVersion.Name = "textBoxFirmwareVersion";
            this.textBoxFirmwareVersion.Size = new System.Drawing.Size(100, 20);
            this.textBoxFirmwareVersion.TabIndex = 15;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(439, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "Firmware Version:";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(772, 534);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxFirmwareVersion);
            this.Controls.Add(this.panelDual4Digits);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this._3digitErrorCodeTextBox);
            this.Controls.Add(this.textBoxResults);
            this.Controls.Add(this.groupBox1);
            this.Name = "Form1";
            this.Text = "QualeVan Version 20150610";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelDual4Digits.ResumeLayout(false);
            this.panelDual4Digits.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radBC9000;
        private System.Windows.Forms.RadioButton radBC8000;
        private System.Windows.Forms.RadioButton radBC7000;
        private System.Windows.Forms.RadioButton radBC6000;
        private System.Windows.Forms.RadioButton radBC5000;
        private System.Windows.Forms.TextBox textBoxResults;
        private System.Windows.Forms.TextBox _3digitErrorCodeTextBox;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Panel panelDual4Digits;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox _4digitHexErrorCodeRightTextBox;
        private System.Windows.Forms.TextBox _4digitHexErrorCodeLeftTextBox;
        private System.Windows.Forms.TextBox textBoxFirmwareVersion;
        private System.Windows.Forms.Label label2;
    }
}
