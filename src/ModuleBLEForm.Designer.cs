using System;

namespace CANcreate
{
    public partial class ModuleBLEForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox messageListBox;
        private System.Windows.Forms.Button advertiseButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Button unbondButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.messageListBox = new System.Windows.Forms.ListBox();
            this.advertiseButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.unbondButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageListBox
            // 
            this.messageListBox.FormattingEnabled = true;
            this.messageListBox.ItemHeight = 14;
            this.messageListBox.Location = new System.Drawing.Point(14, 22);
            this.messageListBox.Margin = new System.Windows.Forms.Padding(4);
            this.messageListBox.Name = "messageListBox";
            this.messageListBox.Size = new System.Drawing.Size(339, 662);
            this.messageListBox.TabIndex = 0;
            // 
            // advertiseButton
            // 
            this.advertiseButton.Location = new System.Drawing.Point(360, 22);
            this.advertiseButton.Name = "advertiseButton";
            this.advertiseButton.Size = new System.Drawing.Size(99, 23);
            this.advertiseButton.TabIndex = 1;
            this.advertiseButton.Text = "Advertise";
            this.advertiseButton.UseVisualStyleBackColor = true;
            this.advertiseButton.Click += new System.EventHandler(this.advertiseButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(360, 51);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(99, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // unbondButton
            // 
            this.unbondButton.Location = new System.Drawing.Point(360, 80);
            this.unbondButton.Name = "unbondButton";
            this.unbondButton.Size = new System.Drawing.Size(99, 23);
            this.unbondButton.TabIndex = 3;
            this.unbondButton.Text = "Unbond";
            this.unbondButton.UseVisualStyleBackColor = true;
            this.unbondButton.Click += new System.EventHandler(this.unbondButton_Click);
            // 
            // ModuleBLEForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(906, 698);
            this.Controls.Add(this.unbondButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.advertiseButton);
            this.Controls.Add(this.messageListBox);
            this.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ModuleBLEForm";
            this.Text = "BLE Test Interface";
            this.Shown += new System.EventHandler(this.ModuleBLEForm_Shown);
            this.ResumeLayout(false);

        }
    }
}
