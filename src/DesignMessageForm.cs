/*
 * Edits a Design's list of messages and each message's list of values through two list views. The
 * top view mirrors design.messageList, and the bottom view mirrors the valueList of whichever
 * message is selected. Add and modify actions open modal editor dialogs, and delete removes
 * entries. Each action then calls UpdateMessageList or UpdateValueList to resync the views and
 * marks the design with DocumentChanged(true). Selecting a message refreshes the value view. One
 * shared context menu serves both views, and contextMenuValue, set on right-click, decides which
 * list its items act on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CANcreate
{
    class DesignMessageForm : Form
    {
        private System.ComponentModel.IContainer components;

        private SplitContainer splitContainer1;
        private ListView messageListView;
        private ListView valueListView;
        private Button newMessageButton;
        private Button newValueButton;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem modifyToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private Button generateCodeButton;
        /// <summary>
        /// The document being edited, passed in by the constructor. Its messageList is changed in
        /// place, and each row's Tag holds a reference to one of its entries.
        /// </summary>
        private Design design;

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
            components = new System.ComponentModel.Container();
            splitContainer1 = new SplitContainer();
            generateCodeButton = new Button();
            newValueButton = new Button();
            newMessageButton = new Button();
            messageListView = new ListView();
            valueListView = new ListView();
            contextMenuStrip = new ContextMenuStrip( components );
            newToolStripMenuItem = new ToolStripMenuItem();
            modifyToolStripMenuItem = new ToolStripMenuItem();
            deleteToolStripMenuItem = new ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(splitContainer1)).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            contextMenuStrip.SuspendLayout();
            SuspendLayout();
            //
            // splitContainer1
            //
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point( 0, 0 );
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            //
            // splitContainer1.Panel1
            //
            splitContainer1.Panel1.Controls.Add( generateCodeButton );
            splitContainer1.Panel1.Controls.Add( newValueButton );
            splitContainer1.Panel1.Controls.Add( newMessageButton );
            splitContainer1.Panel1.Controls.Add( messageListView );
            //
            // splitContainer1.Panel2
            //
            splitContainer1.Panel2.Controls.Add( valueListView );
            splitContainer1.Size = new Size( 960, 542 );
            splitContainer1.SplitterDistance = 258;
            splitContainer1.SplitterWidth = 5;
            splitContainer1.TabIndex = 0;
            //
            // generateCodeButton
            //
            generateCodeButton.Location = new Point( 822, 12 );
            generateCodeButton.Name = "generateCodeButton";
            generateCodeButton.Size = new Size( 126, 23 );
            generateCodeButton.TabIndex = 2;
            generateCodeButton.Text = "Generate Code";
            generateCodeButton.UseVisualStyleBackColor = true;
            generateCodeButton.Click += new EventHandler( generateCodeButton_Click );
            //
            // newValueButton
            //
            newValueButton.Location = new Point( 156, 12 );
            newValueButton.Name = "newValueButton";
            newValueButton.Size = new Size( 138, 23 );
            newValueButton.TabIndex = 1;
            newValueButton.Text = "New Value...";
            newValueButton.UseVisualStyleBackColor = true;
            newValueButton.Click += new EventHandler( newValueButton_Click );
            //
            // newMessageButton
            //
            newMessageButton.Location = new Point( 12, 12 );
            newMessageButton.Name = "newMessageButton";
            newMessageButton.Size = new Size( 138, 23 );
            newMessageButton.TabIndex = 1;
            newMessageButton.Text = "New Message...";
            newMessageButton.UseVisualStyleBackColor = true;
            newMessageButton.Click += new EventHandler( newMessageButton_Click );
            //
            // messageListView
            //
            messageListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            messageListView.FullRowSelect = true;
            messageListView.GridLines = true;
            messageListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            messageListView.HideSelection = false;
            messageListView.Location = new Point( 12, 42 );
            messageListView.MultiSelect = false;
            messageListView.Name = "messageListView";
            messageListView.Size = new Size( 936, 213 );
            messageListView.TabIndex = 0;
            messageListView.UseCompatibleStateImageBehavior = false;
            messageListView.View = View.Details;
            messageListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler( messageListView_ItemSelectionChanged );
            messageListView.KeyDown += new KeyEventHandler( messageListView_KeyDown );
            messageListView.MouseDoubleClick += new MouseEventHandler( messageListView_MouseDoubleClick );
            messageListView.MouseUp += new MouseEventHandler( messageListView_MouseUp );
            //
            // valueListView
            //
            valueListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            valueListView.FullRowSelect = true;
            valueListView.GridLines = true;
            valueListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            valueListView.HideSelection = false;
            valueListView.Location = new Point( 12, 3 );
            valueListView.MultiSelect = false;
            valueListView.Name = "valueListView";
            valueListView.Size = new Size( 936, 262 );
            valueListView.TabIndex = 0;
            valueListView.UseCompatibleStateImageBehavior = false;
            valueListView.View = View.Details;
            valueListView.MouseDoubleClick += new MouseEventHandler( valueListView_MouseDoubleClick );
            valueListView.MouseUp += new MouseEventHandler( valueListView_MouseUp );
            //
            // contextMenuStrip
            //
            contextMenuStrip.Items.AddRange( new ToolStripItem[] {
            this.newToolStripMenuItem,
            this.modifyToolStripMenuItem,
            this.deleteToolStripMenuItem} );
            contextMenuStrip.Name = "contextMenuStrip";
            contextMenuStrip.Size = new System.Drawing.Size( 119, 70 );
            //
            // newToolStripMenuItem
            //
            newToolStripMenuItem.Name = "newToolStripMenuItem";
            newToolStripMenuItem.Size = new System.Drawing.Size( 118, 22 );
            newToolStripMenuItem.Text = "New...";
            newToolStripMenuItem.Click += new EventHandler( newToolStripMenuItem_Click );
            //
            // modifyToolStripMenuItem
            //
            modifyToolStripMenuItem.Name = "modifyToolStripMenuItem";
            modifyToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
            modifyToolStripMenuItem.Text = "Modify...";
            modifyToolStripMenuItem.Click += new EventHandler( modifyToolStripMenuItem_Click );
            //
            // deleteToolStripMenuItem
            //
            deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            deleteToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
            deleteToolStripMenuItem.Text = "Delete";
            deleteToolStripMenuItem.Click += new EventHandler( deleteToolStripMenuItem_Click );
            //
            // DesignMessageForm
            //
            AutoScaleDimensions = new SizeF( 7F, 15F );
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size( 960, 542 );
            Controls.Add( this.splitContainer1 );
            Font = new System.Drawing.Font( "Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            MinimumSize = new Size( 360, 360 );
            Name = "DesignMessageForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Design Messages (Under Development)";
            Shown += new EventHandler( DesignMessageForm_Shown );
            splitContainer1.Panel1.ResumeLayout( false );
            splitContainer1.Panel2.ResumeLayout( false );
            ( ( System.ComponentModel.ISupportInitialize )( splitContainer1 ) ).EndInit();
            splitContainer1.ResumeLayout( false );
            contextMenuStrip.ResumeLayout( false );
            ResumeLayout( false );
        }
        #endregion

        /// <summary>
        /// Only stores the design. Columns and rows are filled later in the Shown handler, so both
        /// views stay empty until the form is displayed.
        /// </summary>
        public DesignMessageForm( Design design )
        {
            InitializeComponent();
            this.design = design;
        }

        /// <summary>
        /// Builds the columns before the first fill. The message view gets seven columns, in the
        /// order UpdateMessageList writes Field0 to Field6, and the value view gets nine, for
        /// Field0 to Field8. Nothing is selected yet, so UpdateValueList leaves the value view
        /// empty and disables the New Value button.
        /// </summary>
        private void DesignMessageForm_Shown(object sender, EventArgs e)
        {
            messageListView.Columns.Add( "CAN ID", 100, HorizontalAlignment.Left );
            messageListView.Columns.Add( "Type", 72, HorizontalAlignment.Center );
            messageListView.Columns.Add( "Length", 72, HorizontalAlignment.Center );
            messageListView.Columns.Add( "Data", 200, HorizontalAlignment.Center );
            messageListView.Columns.Add( "Period", 80,  HorizontalAlignment.Center );
            messageListView.Columns.Add( "Count", 80,  HorizontalAlignment.Center );
            messageListView.Columns.Add( "Used", 72, HorizontalAlignment.Center );
            valueListView.Columns.Add( "Label", 200, HorizontalAlignment.Left );
            valueListView.Columns.Add( "Value", 100, HorizontalAlignment.Center );
            valueListView.Columns.Add( "Bit Offset", 100, HorizontalAlignment.Center );
            valueListView.Columns.Add( "Bit Count", 80, HorizontalAlignment.Center );
            valueListView.Columns.Add( "Endian", 80, HorizontalAlignment.Center );
            valueListView.Columns.Add( "Offset", 100, HorizontalAlignment.Center );
            valueListView.Columns.Add( "Scale", 100, HorizontalAlignment.Center );
            valueListView.Columns.Add( "Units", 120, HorizontalAlignment.Center );
            valueListView.Columns.Add( "Used", 72, HorizontalAlignment.Center );

            UpdateMessageList();
            UpdateValueList();
        }

        private void newMessageButton_Click(object sender, EventArgs e)
        {
            NewMessage();
        }

        /// <summary>
        /// Hands the dialog a fresh DesignMessage and appends it to design.messageList only when
        /// the dialog returns OK. Cancelling discards it and leaves the document unmarked.
        /// </summary>
        private void NewMessage()
        {
            NewDesignMessageForm newDesignMessageForm = new NewDesignMessageForm();
            newDesignMessageForm.acceptMessage = new DesignMessage();
            if (newDesignMessageForm.ShowDialog() == DialogResult.OK)
            {
                design.messageList.Add( newDesignMessageForm.acceptMessage );
                UpdateMessageList();
                design.DocumentChanged( true );
            }
        }

        /// <summary>
        /// The dialog gets the instance stored in the selected row's Tag. On OK nothing is written
        /// back here: the refresh re-reads that instance's fields into its row. With no selection
        /// it does nothing.
        /// </summary>
        private void ModifySelectedMessage()
        {
            if (messageListView.SelectedItems.Count < 1)
            {
                return;
            }
            NewDesignMessageForm newDesignMessageForm = new NewDesignMessageForm();
            newDesignMessageForm.acceptMessage = (DesignMessage) messageListView.SelectedItems[0].Tag;
            if (newDesignMessageForm.ShowDialog() == DialogResult.OK)
            {
                UpdateMessageList();
                design.DocumentChanged( true );
            }
        }

        private void DeleteSelectedMessage()
        {
            if (messageListView.SelectedItems.Count < 1)
            {
                return;
            }
            design.messageList.Remove( (DesignMessage)messageListView.SelectedItems[0].Tag );
            UpdateMessageList();
            design.DocumentChanged( true );
        }

        /// <summary>
        /// Syncs rows with design.messageList without rebuilding. First it drops rows whose Tag is
        /// no longer in the list, then it updates each message's row or appends a new one. Existing
        /// rows keep their place and new rows go to the end, so row order follows when a row was
        /// added to the view.
        /// </summary>
        private void UpdateMessageList()
        {
            for (int i = 0; i < messageListView.Items.Count; ++i)
            {
                ListViewItem item = messageListView.Items[i];
                if (!design.messageList.Contains( (DesignMessage) item.Tag ))
                {
                    messageListView.Items.RemoveAt( i );
                    // Stepping i back re-examines the index the next row has shifted into. For
                    // example, removing row 2 of 5 moves row 3 to index 2, which would otherwise
                    // be skipped.
                    --i;
                }
            }
            foreach (DesignMessage designMessage in design.messageList)
            {
                ListViewItem item = GetMessageItem( designMessage );
                if (item == null)
                {
                    item = messageListView.Items.Add( designMessage.Field0 );
                    item.Tag = designMessage;
                    item.SubItems.Add( designMessage.Field1 );
                    item.SubItems.Add( designMessage.Field2 );
                    item.SubItems.Add( designMessage.Field3 );
                    item.SubItems.Add( designMessage.Field4 );
                    item.SubItems.Add( designMessage.Field5 );
                    item.SubItems.Add( designMessage.Field6 );
                }
                else
                {
                    // Sub-item 0 is the item's own text, so indices 0 to 6 line up with the seven
                    // columns.
                    item.SubItems[0].Text = designMessage.Field0;
                    item.SubItems[1].Text = designMessage.Field1;
                    item.SubItems[2].Text = designMessage.Field2;
                    item.SubItems[3].Text = designMessage.Field3;
                    item.SubItems[4].Text = designMessage.Field4;
                    item.SubItems[5].Text = designMessage.Field5;
                    item.SubItems[6].Text = designMessage.Field6;
                }
            }
        }

        /// <summary>
        /// The message whose values the bottom view shows, or null when no row is selected.
        /// MultiSelect is off, so index 0 is the only possible selection.
        /// </summary>
        private DesignMessage selectedMessage
        {
            get
            {
                if (messageListView.SelectedItems.Count < 1)
                {
                    return null;
                }
                return (DesignMessage)messageListView.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// Same two-pass sync as UpdateMessageList, against the selected message's valueList. After
        /// switching messages, the removal pass drops every row of the old message and the add pass
        /// fills in the new one's values. No selection clears the view and disables New Value, so
        /// values can only be added under a message.
        /// </summary>
        private void UpdateValueList()
        {
            DesignMessage message = selectedMessage;
            if (message == null)
            {
                if (valueListView.Items.Count > 0)
                {
                    valueListView.Items.Clear();
                }
                newValueButton.Enabled = false;
                return;
            }
            newValueButton.Enabled = true;
            for (int i = 0; i < valueListView.Items.Count; ++i)
            {
                ListViewItem item = valueListView.Items[i];
                if (!message.valueList.Contains( (DesignValue)item.Tag ))
                {
                    valueListView.Items.RemoveAt( i );
                    --i;
                }
            }
            foreach (DesignValue designValue in message.valueList)
            {
                ListViewItem item = GetValueItem( designValue );
                if (item == null)
                {
                    item = valueListView.Items.Add( designValue.Field0 );
                    item.Tag = designValue;
                    item.SubItems.Add( designValue.Field1 );
                    item.SubItems.Add( designValue.Field2 );
                    item.SubItems.Add( designValue.Field3 );
                    item.SubItems.Add( designValue.Field4 );
                    item.SubItems.Add( designValue.Field5 );
                    item.SubItems.Add( designValue.Field6 );
                    item.SubItems.Add( designValue.Field7 );
                    item.SubItems.Add( designValue.Field8 );
                }
                else
                {
                    item.SubItems[0].Text = designValue.Field0;
                    item.SubItems[1].Text = designValue.Field1;
                    item.SubItems[2].Text = designValue.Field2;
                    item.SubItems[3].Text = designValue.Field3;
                    item.SubItems[4].Text = designValue.Field4;
                    item.SubItems[5].Text = designValue.Field5;
                    item.SubItems[6].Text = designValue.Field6;
                    item.SubItems[7].Text = designValue.Field7;
                    item.SubItems[8].Text = designValue.Field8;
                }
            }
        }

        /// <summary>
        /// Linear scan comparing each Tag with ==. It runs once per message during a refresh, so
        /// refresh cost grows with rows times messages. A null result tells the caller to append a
        /// new row.
        /// </summary>
        private ListViewItem GetMessageItem( DesignMessage message )
        {
            foreach (ListViewItem item in messageListView.Items)
            {
                if (((DesignMessage) item.Tag) == message)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Value-view counterpart of GetMessageItem, returning null for a value with no row.
        /// </summary>
        private ListViewItem GetValueItem( DesignValue value )
        {
            foreach (ListViewItem item in valueListView.Items)
            {
                if (((DesignValue)item.Tag) == value)
                {
                    return item;
                }
            }
            return null;
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            UpdateMessageList();
        }

        /// <summary>
        /// Only the left button opens the editor; the value view's double-click handler has no such
        /// check.
        /// </summary>
        private void messageListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ModifySelectedMessage();
            }
        }

        /// <summary>
        /// The three menu handlers route on contextMenuValue, so they rely on the clicked view's
        /// MouseUp handler having set it before the menu opened.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (contextMenuValue)
            {
                NewValue();
            }
            else
            {
                NewMessage();
            }
        }

        private void modifyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (contextMenuValue)
            {
                ModifySelectedValue();
            }
            else
            {
                ModifySelectedMessage();
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (contextMenuValue)
            {
                DeleteSelectedValue();
            }
            else
            {
                DeleteSelectedMessage();
            }
        }

        /// <summary>
        /// The Delete key removes the selected message at once, without confirmation.
        /// </summary>
        private void messageListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteSelectedMessage();
            }
        }

        /// <summary>
        /// Fires on both select and deselect, so the value view is rebuilt or cleared on every
        /// change.
        /// </summary>
        private void messageListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            UpdateValueList();
        }

        private void newValueButton_Click(object sender, EventArgs e)
        {
            NewValue();
        }

        /// <summary>
        /// Checks for a selected message before opening the dialog and again after OK. The new
        /// value is added to whichever message is selected at that point. If none is, the value is
        /// dropped without marking the document changed.
        /// </summary>
        private void NewValue()
        {
            if (selectedMessage == null)
            {
                return;
            }
            NewDesignValueForm newDesignValueForm = new NewDesignValueForm();
            newDesignValueForm.acceptValue = new DesignValue();
            if (newDesignValueForm.ShowDialog() == DialogResult.OK)
            {
                if (selectedMessage == null)
                {
                    return;
                }
                selectedMessage.valueList.Add( newDesignValueForm.acceptValue );
                UpdateValueList();
                design.DocumentChanged( true );
            }
        }

        /// <summary>
        /// As with messages, the dialog gets the value instance from the row's Tag, and only the
        /// row text is refreshed afterwards.
        /// </summary>
        private void ModifySelectedValue()
        {
            if (selectedMessage == null)
            {
                return;
            }
            if (valueListView.SelectedItems.Count < 1)
            {
                return;
            }
            NewDesignValueForm newDesignValueForm = new NewDesignValueForm();
            newDesignValueForm.acceptValue = (DesignValue)valueListView.SelectedItems[0].Tag;
            if (newDesignValueForm.ShowDialog() == DialogResult.OK)
            {
                UpdateValueList();
                design.DocumentChanged( true );
            }
        }

        private void DeleteSelectedValue()
        {
            if (selectedMessage == null)
            {
                return;
            }
            if (valueListView.SelectedItems.Count < 1)
            {
                return;
            }
            selectedMessage.valueList.Remove( (DesignValue) valueListView.SelectedItems[0].Tag );
            UpdateValueList();
            design.DocumentChanged( true );
        }

        private void valueListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ModifySelectedValue();
        }

        /// <summary>
        /// True when the context menu was opened over the value view, false over the message view.
        /// </summary>
        private bool contextMenuValue;

        private void messageListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                contextMenuValue = false;
                contextMenuStrip.Show( Cursor.Position );
            }
        }

        /// <summary>
        /// With no message selected, a right-click here shows an error instead of the menu, because
        /// every value action needs a selected message.
        /// </summary>
        private void valueListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (selectedMessage == null)
                {
                    MessageBox.Show( "Please select a message first.", "Nothing Selected", MessageBoxButtons.OK, MessageBoxIcon.Error );
                    return;
                }
                contextMenuValue = true;
                contextMenuStrip.Show( Cursor.Position );
            }
        }

        /// <summary>
        /// After CompileDesignMessages runs on the design, both views are refreshed so any messages
        /// or fields it changed are shown.
        /// </summary>
        private void generateCodeButton_Click(object sender, EventArgs e)
        {
            DesignMessage.CompileDesignMessages( design );
            UpdateMessageList();
            UpdateValueList();
        }

    }
}
