/*
 * Shows every wire of a design in a sortable grid and lets the user pick one wire's label to send
 * back to the caller. The caller must set design before the form is shown, because the Shown
 * handler builds the columns and fills the rows from it. A double-click stores the selected label
 * in findText, sets enableFind and closes the form, so the caller reads both fields after the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace CANcreate
{
    internal class WireListForm : Form
    {
        private System.ComponentModel.IContainer components;
        private ListView listView;
        /// <summary>
        /// Shown reads design.wireList, so this must be non-null before the form appears.
        /// </summary>
        public Design design;
        /// <summary>
        /// Stays false if the form closes without a selected row, leaving findText unchanged.
        /// </summary>
        public bool enableFind;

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
            this.listView = new ListView();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.Location = new Point(12, 12);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new Size(661, 385);
            this.listView.Sorting = SortOrder.Ascending;
            this.listView.TabIndex = 1;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = View.Details;
            this.listView.ColumnClick += new ColumnClickEventHandler(this.listView_ColumnClick);
            this.listView.MouseDoubleClick += new MouseEventHandler(this.listView_MouseDoubleClick);
            // 
            // WireListForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(685, 409);
            this.Controls.Add(this.listView);
            this.Name = "WireListForm";
            this.Text = "Wire List";
            this.Shown += new EventHandler(this.WireListForm_Shown);
            this.ResumeLayout(false);
        }

        public string findText = "";
        public ListViewColumnSorter columnSorter = new ListViewColumnSorter();

        public WireListForm()
        {
            InitializeComponent();
        }

        private void WireListForm_Shown(object sender, EventArgs e)
        {
            listView.ListViewItemSorter = columnSorter;
            listView.Columns.Add("Name:", 120);
            listView.Columns.Add("Value:", 80, HorizontalAlignment.Center);
            listView.Columns.Add("Memory Type:", 100, HorizontalAlignment.Center);
            listView.Columns.Add("Memory Index:", 100, HorizontalAlignment.Center);
            listView.Columns.Add("Outputs:", 60, HorizontalAlignment.Center);
            listView.Columns.Add("Inputs:", 60, HorizontalAlignment.Center);
            // The subitems that FillListView adds must follow this column order.
            listView.Columns.Add("Variable Name:", 120, HorizontalAlignment.Left);
            
            FillListView();
        }

        private void FillListView()
        {
            string value;
            ListViewItem item;
            listView.Items.Clear();

            foreach (Wire wire in design.wireList)
            {
                value = wire.variableName;
                // A null variable name becomes empty text, so every row still fills the last
                // column.
                if (value == null) value = "";

                item = listView.Items.Add(wire.label);
                item.SubItems.Add(wire.simulatorValue.ToString());
                item.SubItems.Add(wire.memoryType.ToString());
                item.SubItems.Add(wire.memoryIndex.ToString());
                item.SubItems.Add(wire.outputs.ToString());
                item.SubItems.Add(wire.inputs.ToString());
                item.SubItems.Add(value);
            }
        }

        #region EVENTS

        private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only the first selected row is used, and the form closes even if nothing is
            // selected.
            foreach (ListViewItem item in listView.SelectedItems)
            {
                this.findText = item.Text;
                this.enableFind = true;
                break;
            }
            this.Close();
        }

        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // ClickColumn updates the sorter's state, and Sort then reorders the rows with it.
            this.columnSorter.ClickColumn(e.Column);
            this.listView.Sort();
        }
        #endregion
    }
}
