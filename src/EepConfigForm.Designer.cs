namespace CANcreate
{
    partial class EepConfigForm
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
            this.messageListBox = new System.Windows.Forms.ListBox();
            this.generateButton = new System.Windows.Forms.Button();
            this.readButton = new System.Windows.Forms.Button();
            this.setDefaultsButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageListBox
            // 
            this.messageListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.messageListBox.FormattingEnabled = true;
            this.messageListBox.Location = new System.Drawing.Point(8, 773);
            this.messageListBox.Margin = new System.Windows.Forms.Padding(2);
            this.messageListBox.Name = "messageListBox";
            this.messageListBox.Size = new System.Drawing.Size(1570, 82);
            this.messageListBox.TabIndex = 0;
            // 
            // generateButton
            // 
            this.generateButton.Location = new System.Drawing.Point(11, 11);
            this.generateButton.Margin = new System.Windows.Forms.Padding(2);
            this.generateButton.Name = "generateButton";
            this.generateButton.Size = new System.Drawing.Size(123, 25);
            this.generateButton.TabIndex = 1;
            this.generateButton.Text = "Generate EEP";
            this.generateButton.UseVisualStyleBackColor = true;
            this.generateButton.Click += new System.EventHandler(this.generateButton_Click);
            // 
            // readButton
            // 
            this.readButton.Location = new System.Drawing.Point(155, 11);
            this.readButton.Margin = new System.Windows.Forms.Padding(2);
            this.readButton.Name = "readButton";
            this.readButton.Size = new System.Drawing.Size(123, 25);
            this.readButton.TabIndex = 2;
            this.readButton.Text = "Read EEP";
            this.readButton.UseVisualStyleBackColor = true;
            this.readButton.Click += new System.EventHandler(this.readButton_Click);
            // 
            // setDefaultsButton
            // 
            this.setDefaultsButton.Location = new System.Drawing.Point(424, 11);
            this.setDefaultsButton.Margin = new System.Windows.Forms.Padding(2);
            this.setDefaultsButton.Name = "setDefaultsButton";
            this.setDefaultsButton.Size = new System.Drawing.Size(123, 25);
            this.setDefaultsButton.TabIndex = 3;
            this.setDefaultsButton.Text = "Set Defaults";
            this.setDefaultsButton.UseVisualStyleBackColor = true;
            this.setDefaultsButton.Click += new System.EventHandler(this.setDefaultsButton_Click);
            // 
            // EepConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1584, 861);
            this.Controls.Add(this.setDefaultsButton);
            this.Controls.Add(this.readButton);
            this.Controls.Add(this.generateButton);
            this.Controls.Add(this.messageListBox);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "EepConfigForm";
            this.Text = "Eep Configurator v1.0";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ListBox messageListBox;
        private System.Windows.Forms.Button generateButton;
        private System.Windows.Forms.Button readButton;
        private System.Windows.Forms.Button setDefaultsButton;

        #endregion
    }
}
