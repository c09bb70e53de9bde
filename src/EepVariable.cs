using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CANcreate
{
    internal enum EepVariableType
    {
        TextBox,
        DropList
    }

    /// <summary>
    /// One drop list entry: its text and the value it stands for.
    /// </summary>
    internal class EepItem
    {
        public string text;
        public uint value;

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// One field of Config.xml: where its value sits in the EEPROM image and how it is edited.
    /// A drop list's entries are &lt;Item&gt; elements written "value=text", e.g. "2=Blue".
    /// </summary>
    internal class EepVariable
    {
        public int index;
        public int address;
        public int bytes = 1;
        public int width = 100;
        public string name = "";
        public string units = "";
        public uint defaultValue;
        public bool isNextColumn;
        public EepVariableType type = EepVariableType.TextBox;
        public TextBox textBox;
        public ComboBox comboBox;
        public List<string> itemList = new List<string>();

        public void FromParse()
        {
            name = Parse.ReadString("Name", name);
            address = (int)ParseValue(Parse.ReadString("Address", "0"));
            bytes = Parse.ReadInt32("Bytes", bytes);
            width = Parse.ReadInt32("Width", width);
            units = Parse.ReadString("Units", units);
            defaultValue = ParseValue(Parse.ReadString("Default", "0"));
            isNextColumn = Parse.ReadBoolean("NextColumn", false);
            type = (EepVariableType)Enum.Parse(typeof(EepVariableType), Parse.ReadString("Type", "TextBox"), true);
            for (string item; (item = Parse.ReadString("Item", null)) != null; )
                itemList.Add(item);
        }

        /// <summary>
        /// Decimal, or hex with a 0x prefix; text that is neither gives 0.
        /// </summary>
        public static uint ParseValue(string text)
        {
            text = text.Trim();
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Global.Hextoi(text) : Global.AtoUInt32(text);
        }

        /// <summary>
        /// Null when the entry has no "=".
        /// </summary>
        public EepItem CreateItem(string text)
        {
            int split = text.IndexOf('=');
            if (split < 0) return null;
            EepItem item = new EepItem();
            item.value = ParseValue(text.Substring(0, split));
            item.text = text.Substring(split + 1).Trim();
            return item;
        }

        public uint GetValue()
        {
            if (type == EepVariableType.DropList)
            {
                EepItem item = comboBox.SelectedItem as EepItem;
                return item == null ? defaultValue : item.value;
            }
            return ParseValue(textBox.Text);
        }

        public void SetValue(uint value)
        {
            if (type == EepVariableType.TextBox)
            {
                textBox.Text = value.ToString();
                return;
            }
            comboBox.SelectedIndex = -1;
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                if (((EepItem)comboBox.Items[i]).value == value)
                {
                    comboBox.SelectedIndex = i;
                    break;
                }
            }
        }
    }
}
