/*
 * Lists result entries in a dialog and lets the user pick one. The constructor fills the list box
 * in the same order as the stored list, so a selected row's index also indexes its ResultText.
 * Double-clicking an entry with find text or a line copies it into the public find fields and
 * closes the form, so callers read those fields after it closes.
 */
#region using

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
#endregion

namespace CANcreate
{
    public class ResultsForm : Form
    {
        private IContainer components;

        private ListBox results;

        private Button closeButton;

        public string findText;

        /// <summary>
        /// Stays -1, like findColumn, unless a double-clicked entry had a line.
        /// </summary>
        public int findLine = -1;

        public int findColumn = -1;

        private List<ResultText> resultTextList = new List<ResultText>();

        public ResultsForm(List<ResultText> resultTextList)
        {
            this.InitializeComponent();
            foreach (ResultText resultText in resultTextList)
            {
                this.results.Items.Add(resultText.text);
            }
            this.resultTextList = resultTextList;
        }

        private void ResultsForm_Shown(object sender, EventArgs e)
        {
            int visibleRowCount = this.results.ClientSize.Height / this.results.ItemHeight;
            // Scrolls so the last item shows: 100 items with 28 visible rows gives top index 73.
            this.results.TopIndex = this.results.Items.Count - visibleRowCount + 1;
        }

        private void results_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.results.SelectedIndex != -1)
            {
                ResultText resultText = this.resultTextList[this.results.SelectedIndex];
                if (resultText.find != null)
                {
                    this.findText = resultText.find;
                    base.Close();
                }
                if (resultText.line != -1)
                {
                    this.findLine = resultText.line;
                    this.findColumn = resultText.column;
                    base.Close();
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.results = new ListBox();
            this.closeButton = new Button();
            base.SuspendLayout();
            this.results.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.results.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.results.FormattingEnabled = true;
            this.results.ItemHeight = 14;
            this.results.Location = new System.Drawing.Point(12, 12);
            this.results.Name = "results";
            this.results.Size = new System.Drawing.Size(724, 396);
            this.results.TabIndex = 1;
            this.results.MouseDoubleClick += new MouseEventHandler(this.results_MouseDoubleClick);
            this.closeButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.closeButton.DialogResult = DialogResult.OK;
            this.closeButton.Location = new System.Drawing.Point(662, 416);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 0;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            base.AcceptButton = (IButtonControl)this.closeButton;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(749, 451);
            base.Controls.Add(this.closeButton);
            base.Controls.Add(this.results);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            base.Name = "ResultsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Results";
            base.Shown += new EventHandler(this.ResultsForm_Shown);
            base.ResumeLayout(false);
        }
    }
}
