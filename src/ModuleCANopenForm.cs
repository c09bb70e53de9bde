/*
 * Reads and writes one CANopen object dictionary entry on a node given as 1 to 127, with index,
 * subindex and data typed in hex. Showing the form calls Connect.Init, each transfer flushes the
 * CANopen message queue before its request, and closing the form closes that queue. Successful
 * results are kept in a list with one row per index and subindex, and picking a row copies its
 * address and data back into the boxes for another read or write.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>Reads and writes a CANopen node's dictionary objects over SDO.</summary>
	class ModuleCANopenForm : DialogForm
	{
		NumericUpDown nodeBox = new NumericUpDown();
		TextBox indexBox = new TextBox();
		TextBox subIndexBox = new TextBox();
		TextBox dataBox = new TextBox();
		Label statusLabel = new Label();
		ListView resultListView = new ListView();

		public ModuleCANopenForm()
		{
			Text = "CANopen";
			FormBorderStyle = FormBorderStyle.Sizable;
			MaximizeBox = MinimizeBox = true;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(560, 360);

			// Node IDs 1 to 127 are the range CANopen gives to devices.
			nodeBox.Minimum = 1;
			nodeBox.Maximum = 127;
			indexBox.Text = "1000";
			subIndexBox.Text = "0";
			AddRow(0, "Node:", nodeBox, 60, 100);
			AddRow(1, "Index (hex):", indexBox, 60, 100);
			AddRow(2, "Subindex (hex):", subIndexBox, 60, 100);
			AddRow(3, "Data (hex):", dataBox, 160, 100);

			Button readButton = new Button();
			readButton.Text = "Read";
			readButton.SetBounds(290, 10, 80, 26);
			readButton.Click += readButton_Click;
			Button writeButton = new Button();
			writeButton.Text = "Write";
			writeButton.SetBounds(290, 94, 80, 26);
			writeButton.Click += writeButton_Click;
			statusLabel.SetBounds(12, 126, 536, 20);

			resultListView.View = View.Details;
			resultListView.FullRowSelect = true;
			resultListView.GridLines = true;
			resultListView.SetBounds(12, 150, 536, 198);
			resultListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			resultListView.Columns.Add("Index", 60);
			resultListView.Columns.Add("Sub", 40);
			resultListView.Columns.Add("Length", 55);
			resultListView.Columns.Add("Value", 90);
			resultListView.Columns.Add("Data", 160);
			resultListView.Columns.Add("Text", 120);
			resultListView.SelectedIndexChanged += resultListView_SelectedIndexChanged;

			Controls.AddRange(new Control[] { readButton, writeButton, statusLabel, resultListView });
			AcceptButton = readButton;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			Connect.Init();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			MessageQueue.CloseQueue(CANopen.queueType);
			base.OnFormClosed(e);
		}

		bool ReadAddress(out int index, out int subIndex)
		{
			subIndex = 0;
			// subIndex is set first because the short-circuit can return before its TryParse
			// assigns it. Text such as 1A00 gives 0x1A00, and 10000 is rejected as above FFFF.
			if (!int.TryParse(indexBox.Text, NumberStyles.HexNumber, null, out index) || index > 0xFFFF ||
				!int.TryParse(subIndexBox.Text, NumberStyles.HexNumber, null, out subIndex) || subIndex > 0xFF)
			{
				statusLabel.Text = "The index must be hex up to FFFF and the subindex hex up to FF.";
				return false;
			}
			return true;
		}

		void readButton_Click(object sender, EventArgs e)
		{
			int index, subIndex, length;
			byte[] buffer;
			if (!ReadAddress(out index, out subIndex)) return;

			// The CANopen queue is emptied before each request, so the reply is looked for among
			// messages that arrive after it.
			MessageQueue.GetQueue(CANopen.queueType).Flush();
			Result result = CANopen.ReadDictionaryObject(Number(nodeBox), index, subIndex, out length, out buffer);
			ShowResult("Read", index, subIndex, result, length, buffer);
		}

		void writeButton_Click(object sender, EventArgs e)
		{
			int index, subIndex;
			if (!ReadAddress(out index, out subIndex)) return;

			// Bytes may be separated by spaces or commas, and repeated separators leave no empty
			// entries; e.g. "01, 2F 0A" gives 0x01, 0x2F, 0x0A. Empty text gives a zero-length
			// write.
			string[] fields = dataBox.Text.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
			byte[] buffer = new byte[fields.Length];
			for (int i = 0; i < fields.Length; i++)
			{
				// Hex byte parsing rejects values above FF such as 100, and the message gives the
				// zero-based position of the bad byte.
				if (!byte.TryParse(fields[i], NumberStyles.HexNumber, null, out buffer[i]))
				{
					statusLabel.Text = string.Format("Data byte {0} must be a hex number up to FF.", i);
					return;
				}
			}

			MessageQueue.GetQueue(CANopen.queueType).Flush();
			Result result = CANopen.WriteDictionaryObject(Number(nodeBox), index, subIndex, buffer.Length, buffer);
			ShowResult("Write", index, subIndex, result, buffer.Length, buffer);
		}

		void ShowResult(string action, int index, int subIndex, Result result, int length, byte[] buffer)
		{
			// The node prints in decimal, the index as four hex digits and the subindex as two,
			// e.g. "Read node 5 1000:00: Success".
			statusLabel.Text = string.Format("{0} node {1} {2:X4}:{3:X2}: {4}", action, nodeBox.Value, index, subIndex,
				(result == Result.Success) ? "Success" : CANopen.ResultToText(result));
			if (result != Result.Success) return;

			CANopenItem item = new CANopenItem { index = index, subIndex = subIndex, length = length, buffer = buffer };
			ListViewItem listViewItem = null;
			// The scan keeps a row with the same index and subindex, so repeating a read or write
			// updates that row instead of adding another.
			foreach (ListViewItem test in resultListView.Items)
			{
				CANopenItem shown = (CANopenItem)test.Tag;
				if (shown.index == index && shown.subIndex == subIndex) listViewItem = test;
			}
			if (listViewItem == null)
			{
				// Six empty cells, one per column, are made before CANopenItem.ToListViewItem
				// fills the row.
				listViewItem = new ListViewItem(new string[] { "", "", "", "", "", "" });
				resultListView.Items.Add(listViewItem);
			}
			listViewItem.Tag = item;
			item.ToListViewItem(listViewItem);
		}

		void resultListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The event also fires when the selection is cleared, which leaves nothing to copy.
			if (resultListView.SelectedItems.Count == 0) return;
			CANopenItem item = (CANopenItem)resultListView.SelectedItems[0].Tag;
			indexBox.Text = string.Format("{0:X4}", item.index);
			subIndexBox.Text = string.Format("{0:X2}", item.subIndex);
			dataBox.Text = item.DataToString();
		}
	}
}
