/*
 * Keeps a scrolling list of text lines added through AddMessage, with buttons to clear the list
 * and close the window. Closing resets Global.traceForm only while it still refers to this form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CANcreate
{
    // Shows the messages scripts write with System.Trace (Global.traceForm).
    internal class TraceForm : Form
    {
        private System.ComponentModel.IContainer components;
        internal ListBox messageList;
        private Button clearButton;
        private Button closeButton;

        public TraceForm()
        {
            InitializeComponent();
        }

        public void AddMessage(string text)
        {
            messageList.Items.Add(text);
            // Setting TopIndex to the last item scrolls the list so the newest message is in view.
            messageList.TopIndex = messageList.Items.Count - 1;
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            messageList.Items.Clear();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void TraceForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The check leaves Global.traceForm alone if it already refers to another trace form.
            if (Global.traceForm == this)
                Global.traceForm = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.messageList = new ListBox();
            this.clearButton = new Button();
            this.closeButton = new Button();
            this.SuspendLayout();
            // 
            // messageList
            // 
            this.messageList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.messageList.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.messageList.HorizontalScrollbar = true;
            this.messageList.IntegralHeight = false;
            this.messageList.ItemHeight = 14;
            this.messageList.Location = new Point(12, 12);
            this.messageList.Name = "messageList";
            this.messageList.Size = new Size(560, 306);
            this.messageList.TabIndex = 0;
            // 
            // clearButton
            // 
            this.clearButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.clearButton.Location = new Point(416, 326);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new Size(75, 23);
            this.clearButton.TabIndex = 1;
            this.clearButton.Text = "Clear";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new EventHandler(this.clearButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.Location = new Point(497, 326);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // 
            // TraceForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(584, 361);
            this.Controls.Add(this.messageList);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.closeButton);
            this.Name = "TraceForm";
            this.ShowInTaskbar = false;
            this.Text = "Trace";
            this.FormClosed += new FormClosedEventHandler(this.TraceForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
