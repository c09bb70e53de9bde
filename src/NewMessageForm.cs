/*
 * Dialog that edits a MessageDetails in place, or builds a new one when message is null. OnLoad
 * shows the message, or a default with source User1 and length 8, and okButton_Click checks the ID
 * and data bytes before writing the fields back. The caller reads message after an OK result; a
 * new message is created only then.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>Edits a raw message of the message window: a new one when message is null, else in place.</summary>
	class NewMessageForm : DialogForm
	{
		public MessageDetails message;

		ComboBox typeBox = new ComboBox();
		ComboBox sourceBox = new ComboBox();
		TextBox idBox = new TextBox();
		NumericUpDown lenBox = new NumericUpDown();
		TextBox[] dataBoxes = new TextBox[8];
		NumericUpDown periodBox = new NumericUpDown();

		public NewMessageForm()
		{
			ShowInTaskbar = false;
			ClientSize = new Size(380, 222);

			typeBox.DropDownStyle = ComboBoxStyle.DropDownList;
			typeBox.Items.AddRange(new object[] { CANMessageType.Standard, CANMessageType.Extended, CANMessageType.RTR });
			sourceBox.DropDownStyle = ComboBoxStyle.DropDownList;
			// Lists every MessageSource from Design1 through User3 in enum order.
			for (MessageSource source = MessageSource.Design1; source <= MessageSource.User3; source++)
				sourceBox.Items.Add(source);
			lenBox.Maximum = 8;
			// Changing the length turns the matching data boxes on or off straight away.
			lenBox.ValueChanged += delegate { UpdateDataBoxes(); };
			periodBox.Maximum = int.MaxValue;

			AddRow(0, "Type:", typeBox, 120);
			AddRow(1, "Source:", sourceBox, 120);
			AddRow(2, "ID (hex):", idBox, 120);
			AddRow(3, "Length:", lenBox, 60);
			AddDataRow(4, dataBoxes);
			AddRow(5, "Period (ms):", periodBox, 90);
			AddOkCancel(186, 76, 26, DialogResult.None).Click += okButton_Click;
		}

		void UpdateDataBoxes()
		{
			// Boxes below the length are enabled; a length of 3 enables boxes 0 to 2 and greys out
			// 3 to 7.
			for (int i = 0; i < 8; i++)
				dataBoxes[i].Enabled = i < lenBox.Value;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			MessageDetails shown = message ?? new MessageDetails { Source = MessageSource.User1, Len = 8 };
			// The type list has no Status entry, so a Status message is shown, and saved on OK, as
			// Extended.
			typeBox.SelectedItem = (shown.Type == CANMessageType.Status) ? CANMessageType.Extended : shown.Type;
			// A drop-down list can only select an item it holds, so a source outside
			// Design1..User3 is added first.
			if (!sourceBox.Items.Contains(shown.Source))
				sourceBox.Items.Add(shown.Source);
			sourceBox.SelectedItem = shown.Source;
			idBox.Text = string.Format("{0:X}", shown.ID);
			lenBox.Value = shown.Len;
			for (int i = 0; i < 8; i++)
				dataBoxes[i].Text = string.Format("{0:X2}", shown.DataBuffer[i]);
			// The period spinner starts at 0, so a negative period is shown as 0.
			periodBox.Value = Math.Max(0, shown.Period);
			UpdateDataBoxes();
		}

		void okButton_Click(object sender, EventArgs e)
		{
			uint id;
			int len = Number(lenBox);
			byte[] data = new byte[8];
			CANMessageType type = (CANMessageType)typeBox.SelectedItem;
			// Standard IDs have 11 bits and the other types 29: hex "800" is refused for Standard
			// but allowed for Extended or RTR.
			uint maxID = (type == CANMessageType.Standard) ? 0x7FFu : 0x1FFFFFFFu;
			// NumberStyles.HexNumber takes bare hex digits only, so a "0x" prefix fails the parse.
			if (!uint.TryParse(idBox.Text, NumberStyles.HexNumber, null, out id) || id > maxID)
			{
				MessageBox.Show(this, string.Format("The ID must be a hex number up to {0:X}.", maxID), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// A false result stops here without closing the dialog.
			if (!ReadData(dataBoxes, len, data))
				return;

			// The new message is built only after every check passes, so a cancelled new message
			// leaves message null.
			if (message == null)
				message = new MessageDetails();
			message.Type = type;
			message.Source = (MessageSource)sourceBox.SelectedItem;
			message.ID = id;
			message.Len = len;
			message.SetDataText(data);
			message.Period = Number(periodBox);
			DialogResult = DialogResult.OK;
		}
	}
}
