/*
 * Gathers error messages in a pending list guarded by a lock, and shows them in one shared log
 * window. AddMessage only queues text. UpdateMessages moves queued text into the permanent list,
 * appends it to a live window, then opens a window if none is live. A newly shown window replays
 * the whole permanent list, and Clear empties both the list and the window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CANcreate
{
	public class ErrorForm : Form
	{
		static List<string> messageList = new List<String>();
		public static ErrorForm errorForm = null;

		public bool				isClosed = false;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox errorListBox;
		private System.Windows.Forms.Button clearButton;

		public ErrorForm()
		{
			InitializeComponent();
		}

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
			errorListBox = new System.Windows.Forms.ListBox();
			clearButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// errorListBox
			// 
			errorListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			errorListBox.FormattingEnabled = true;
			errorListBox.ItemHeight = 16;
			errorListBox.Location = new System.Drawing.Point(16, 47);
			errorListBox.Margin = new Padding(4, 4, 4, 4);
			errorListBox.Name = "errorListBox";
			errorListBox.Size = new System.Drawing.Size(703, 388);
			errorListBox.TabIndex = 1;
			// 
			// clearButton
			// 
			clearButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			clearButton.Location = new System.Drawing.Point(619, 11);
			clearButton.Margin = new Padding(4, 4, 4, 4);
			clearButton.Name = "clearButton";
			clearButton.Size = new System.Drawing.Size(100, 28);
			clearButton.TabIndex = 0;
			clearButton.Text = "Clear";
			clearButton.UseVisualStyleBackColor = true;
			clearButton.Click += new System.EventHandler(this.clearButton_Click);
			// 
			// ErrorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(736, 450);
			this.Controls.Add(clearButton);
			this.Controls.Add(errorListBox);
			this.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			Margin = new Padding(4, 4, 4, 4);
			MaximizeBox = false;
			this.Name = "ErrorForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Error Log";
			this.FormClosing += new FormClosingEventHandler(this.ErrorForm_FormClosing);
			this.Shown += new System.EventHandler(this.ErrorForm_Shown);
			this.ResumeLayout(false);
		}

		void AddListBoxMessage(string text)
		{
			if (String.IsNullOrWhiteSpace(text))
				return;
			errorListBox.Items.Add(text);
			// Selecting the new last item scrolls it into view. Resetting to -1 then leaves
			// nothing highlighted.
			errorListBox.SelectedIndex = errorListBox.Items.Count - 1;
			errorListBox.SelectedIndex = -1;
		}

		void ErrorForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			isClosed = true;
		}

		void ErrorForm_Shown(object sender, EventArgs e)
		{
			for (int i = 0; i < messageList.Count; i++)
				AddListBoxMessage(messageList[i]);
		}

		void clearButton_Click(object sender, EventArgs e)
		{
			messageList.Clear();
			errorListBox.Items.Clear();
		}

		static List<string> newMessageList = new List<String>();

		public static void UpdateMessages()
		{
			lock (newMessageList)
			{
				// Returning here means the window is only opened or recreated when there is new
				// text.
				if (newMessageList.Count == 0)
					return;

				foreach (var text in newMessageList)
				{
					messageList.Add(text);
					if (errorForm != null && !errorForm.isClosed)
						errorForm.AddListBoxMessage(text);
				}
				newMessageList.Clear();
			}
			ShowErrorForm();
		}

		public static void ShowErrorForm()
		{
			// A closed form cannot be shown again, so it is dropped and a fresh one is built,
			// which replays messageList when shown.
			if (errorForm != null && errorForm.isClosed)
				errorForm = null;

			if (errorForm == null)
			{
				errorForm = new ErrorForm();
				errorForm.Show(Program.mainForm);
			}
		}

		public static void AddMessage(string text)
		{
			lock (newMessageList)
				newMessageList.Add(text);
		}

		public static void AddMessage(string format, params object[] args)
		{
			AddMessage(String.Format(format, args));
		}
	}
}
