/*
 * Dialog that edits one placed part: Init adds a row only for each field its base part's Enable
 * flags allow, plus width and height for display elements and images. The caller sets part and
 * design and calls Init before showing the form. Each control field stays null unless its row was
 * added, and okButton_Click writes back only through non-null controls. The OK button closes the
 * form without validation, and for display elements the design then bounds the draw position and
 * marks the page changed.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>
	/// Edits a placed part: only the fields its base part's Enable flags allow, plus the size of
	/// display elements and images.
	/// </summary>
	internal class PartProperties : DialogForm
	{
		/// <summary>
		/// Used only on OK, when the edited part is a display element.
		/// </summary>
		public Design design;
		public Part part;

		/// <summary>
		/// Each control stays null when its row is not added, and okButton_Click relies on that to
		/// skip the part field.
		/// </summary>
		private TextBox drawXText, drawYText, drawPageText, widthText, heightText, filenameText, customText;
		private TextBox canIDText, canMaskText, constantText, timerText, decimalText;
		private ComboBox imageCombo, fontCombo;
		private CheckBox transparentCheck, padZerosCheck, disableOverflowCheck, tenthsCheck, verticalCheck;
		private Button colorButton, backgroundButton;

		public PartProperties()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.InitRowDialog(324);
			this.AddOkCancel(40, 75, 23, DialogResult.OK).Click += new EventHandler(this.okButton_Click);
			this.Name = "PartProperties";
			this.Text = "Part Properties";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Only red, green and blue are put on the button, and ToMyColor builds the colour back
		/// from those three.
		/// </summary>
		private Button AddColor(string text, MyColor color)
		{
			Button button = new Button();
			button.BackColor = System.Drawing.Color.FromArgb(color.R, color.G, color.B);
			button.Click += new EventHandler(this.colorButton_Click);
			return AddRow(text, button);
		}

		public void Init()
		{
			BasePart basePart = Database.partList[part.basePartIndex];
			Text = string.Format("Part Properties - {0} {1}", part.name, part.refDesText);
			// X and Y rows are always added together, so okButton_Click tests only drawXText
			// before reading both.
			if (basePart.enableDrawPosition)
			{
				drawXText = AddText("Display X:", part.draw.X.ToString());
				drawYText = AddText("Display Y:", part.draw.Y.ToString());
			}
			if (basePart.enablePage) drawPageText = AddText("Display page:", part.drawPage.ToString());
			if (basePart.displayElement || basePart.enableImage)
			{
				widthText = AddText("Width:", part.width.ToString());
				heightText = AddText("Height:", part.height.ToString());
			}
			if (basePart.enableFilename) filenameText = AddText("File name:", part.filename);
			// An empty textLabel on the base part falls back to the plain label "Text:"; the
			// constant row below works the same way.
			if (basePart.enableText) customText = AddText(basePart.textLabel != "" ? basePart.textLabel : "Text:", part.customText);
			if (basePart.enableCan) canIDText = AddText("CAN ID (hex):", part.canID.ToString("X"));
			if (basePart.enableCanMask) canMaskText = AddText("CAN mask (hex):", part.canMask.ToString("X"));
			if (basePart.enableConstant) constantText = AddText(basePart.constantLabel != "" ? basePart.constantLabel : "Constant:", part.constant.ToString());
			if (basePart.enableTimer) timerText = AddText("Time (ms):", part.timer.ToString());
			if (basePart.enableImage)
			{
				imageCombo = new ComboBox();
				imageCombo.DropDownStyle = ComboBoxStyle.DropDownList;
				foreach (MyImage image in Library.imageCollection)
				{
					imageCombo.Items.Add(image.name);
				}
				MyImage current = Library.GetImageWithNameNoEmpty(part.image);
				// With no matching image the first entry is selected, and okButton_Click stores an
				// empty image name for index 0, so that entry stands for no image.
				imageCombo.SelectedIndex = current == null ? 0 : Library.imageCollection.IndexOf(current);
				AddRow("Image:", imageCombo);
				Button browseButton = new Button();
				browseButton.Text = "Browse...";
				browseButton.Click += new EventHandler(this.browseButton_Click);
				AddRow("", browseButton);
			}
			if (basePart.enableColor)
			{
				colorButton = AddColor("Colour:", part.color);
				backgroundButton = AddColor("Background:", part.background);
			}
			if (basePart.enableTransparent) transparentCheck = AddCheck("Transparent:", part.transparent);
			if (basePart.enablePadZeros) padZerosCheck = AddCheck("Pad zeros:", part.padZeros);
			if (basePart.enableDisableOverflow) disableOverflowCheck = AddCheck("Disable overflow:", part.disableOverflow);
			if (basePart.enableTenths) tenthsCheck = AddCheck("Tenths:", part.tenths);
			if (basePart.enableVertical) verticalCheck = AddCheck("Vertical:", part.vertical);
			if (basePart.enableFont)
			{
				fontCombo = new ComboBox();
				fontCombo.DropDownStyle = ComboBoxStyle.DropDownList;
				// Fonts go in in enum order from Small up to MAX, and Init and okButton_Click
				// convert between list index and DisplayFont by casting.
				for (DisplayFont font = DisplayFont.Small; font < DisplayFont.MAX; font++)
				{
					fontCombo.Items.Add(font.ToString());
				}
				fontCombo.SelectedIndex = (int)part.font;
				AddRow("Font:", fontCombo);
			}
			if (basePart.enableDecimal) decimalText = AddText("Decimal places:", part.decimalPos.ToString());
			// The check treats rowTop still at 12 as no row added, and then shows one line of text
			// instead of an empty form.
			if (rowTop == 12)
			{
				AddRow("This part has no properties.", new Label());
			}
		}

		/// <summary>
		/// Parses trimmed hex digits with the invariant culture; "7FF" gives 2047, while "xyz" or
		/// "0x7FF" fails and returns defaultValue, so the part keeps its old value.
		/// </summary>
		private static uint ParseHex(string text, uint defaultValue)
		{
			uint value;
			return uint.TryParse(text.Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		private static MyColor ToMyColor(Button button)
		{
			return new MyColor(button.BackColor.R, button.BackColor.G, button.BackColor.B);
		}

		/// <summary>
		/// Every write is guarded by its control being non-null, so fields the base part does not
		/// enable are never touched.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			if (drawXText != null)
			{
				part.draw.X = Global.Atoi(drawXText.Text);
				part.draw.Y = Global.Atoi(drawYText.Text);
			}
			if (drawPageText != null) part.drawPage = Global.Atoi(drawPageText.Text);
			if (widthText != null)
			{
				part.width = Global.Atoi(widthText.Text);
				part.height = Global.Atoi(heightText.Text);
			}
			if (filenameText != null) part.filename = filenameText.Text;
			if (customText != null) part.customText = customText.Text;
			if (canIDText != null) part.canID = ParseHex(canIDText.Text, part.canID);
			if (canMaskText != null) part.canMask = ParseHex(canMaskText.Text, part.canMask);
			if (constantText != null) part.constant = Global.Atoi(constantText.Text);
			if (timerText != null) part.timer = Global.Atoi(timerText.Text);
			// Index 0, or -1 with nothing selected, stores an empty name; any other entry stores
			// the image's name.
			if (imageCombo != null) part.image = imageCombo.SelectedIndex <= 0 ? "" : (string)imageCombo.SelectedItem;
			if (colorButton != null)
			{
				part.color = ToMyColor(colorButton);
				part.background = ToMyColor(backgroundButton);
			}
			if (transparentCheck != null) part.transparent = transparentCheck.Checked;
			if (padZerosCheck != null) part.padZeros = padZerosCheck.Checked;
			if (disableOverflowCheck != null) part.disableOverflow = disableOverflowCheck.Checked;
			if (tenthsCheck != null) part.tenths = tenthsCheck.Checked;
			if (verticalCheck != null) part.vertical = verticalCheck.Checked;
			if (fontCombo != null) part.font = (DisplayFont)fontCombo.SelectedIndex;
			if (decimalText != null) part.decimalPos = Global.Atoi(decimalText.Text);
			// For display elements the new size and position go to design.BoundDrawPosition, and
			// pageChanged is set so the page is drawn again.
			if (part.isDisplayElement)
			{
				design.BoundDrawPosition(part);
				design.pageChanged = true;
			}
		}

		/// <summary>
		/// Both colour buttons share this handler and sender tells them apart; the chosen colour
		/// stays on the button until OK copies it to the part.
		/// </summary>
		private void colorButton_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = button.BackColor;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				button.BackColor = colorDialog.Color;
			}
		}

		private void browseButton_Click(object sender, EventArgs e)
		{
			ImageBrowserForm browser = new ImageBrowserForm();
			// With nothing selected, index -1, the browser starts on the first image.
			browser.acceptImage = Library.imageCollection[Math.Max(0, imageCombo.SelectedIndex)];
			if (browser.ShowDialog() == DialogResult.OK && browser.acceptImage != null)
			{
				// The browser's choice is selected by its place in the collection, which the image
				// combo lists in the same order.
				imageCombo.SelectedIndex = Library.imageCollection.IndexOf(browser.acceptImage);
			}
		}
	}
}
