namespace CANcreate
{
    partial class MemoryCompareForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.leftListView = new System.Windows.Forms.ListView();
            this.rightListView = new System.Windows.Forms.ListView();
            this.leftLabel = new System.Windows.Forms.Label();
            this.rightLabel = new System.Windows.Forms.Label();
            this.leftDetails = new System.Windows.Forms.Label();
            this.rightDetails = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // leftListView
            // 
            this.leftListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.leftListView.FullRowSelect = true;
            this.leftListView.Location = new System.Drawing.Point(12, 65);
            this.leftListView.Name = "leftListView";
            this.leftListView.Size = new System.Drawing.Size(554, 681);
            this.leftListView.TabIndex = 0;
            this.leftListView.UseCompatibleStateImageBehavior = false;
            this.leftListView.View = System.Windows.Forms.View.Details;
            // 
            // rightListView
            // 
            this.rightListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rightListView.FullRowSelect = true;
            this.rightListView.Location = new System.Drawing.Point(572, 65);
            this.rightListView.Name = "rightListView";
            this.rightListView.Size = new System.Drawing.Size(556, 681);
            this.rightListView.TabIndex = 1;
            this.rightListView.UseCompatibleStateImageBehavior = false;
            this.rightListView.View = System.Windows.Forms.View.Details;
            // 
            // leftLabel
            // 
            this.leftLabel.Location = new System.Drawing.Point(12, 9);
            this.leftLabel.Name = "leftLabel";
            this.leftLabel.Size = new System.Drawing.Size(554, 26);
            this.leftLabel.TabIndex = 2;
            this.leftLabel.Text = "label1";
            this.leftLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rightLabel
            // 
            this.rightLabel.Location = new System.Drawing.Point(574, 9);
            this.rightLabel.Name = "rightLabel";
            this.rightLabel.Size = new System.Drawing.Size(554, 26);
            this.rightLabel.TabIndex = 3;
            this.rightLabel.Text = "label1";
            this.rightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // leftDetails
            // 
            this.leftDetails.Location = new System.Drawing.Point(15, 47);
            this.leftDetails.Name = "leftDetails";
            this.leftDetails.Size = new System.Drawing.Size(551, 15);
            this.leftDetails.TabIndex = 4;
            this.leftDetails.Text = "label1";
            this.leftDetails.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rightDetails
            // 
            this.rightDetails.Location = new System.Drawing.Point(572, 47);
            this.rightDetails.Name = "rightDetails";
            this.rightDetails.Size = new System.Drawing.Size(556, 15);
            this.rightDetails.TabIndex = 6;
            this.rightDetails.Text = "label1";
            this.rightDetails.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MemoryCompareForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1142, 760);
            this.Controls.Add(this.rightDetails);
            this.Controls.Add(this.leftDetails);
            this.Controls.Add(this.rightLabel);
            this.Controls.Add(this.leftLabel);
            this.Controls.Add(this.rightListView);
            this.Controls.Add(this.leftListView);
            this.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "MemoryCompareForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Memory Compare";
            this.Shown += new System.EventHandler(this.MemoryCompareForm_Shown);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ListView leftListView;
        private System.Windows.Forms.ListView rightListView;
        private System.Windows.Forms.Label leftLabel;
        private System.Windows.Forms.Label rightLabel;
        private System.Windows.Forms.Label leftDetails;
        private System.Windows.Forms.Label rightDetails;
    }
}
