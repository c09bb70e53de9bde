/*
 * Drives a Dorrevia module over CAN from a WinForms window. The user picks LED, colour, pattern,
 * backlight and brightness settings, which are packed into 8-byte extended frames and sent through
 * Connect, and can read or write numbered Plus1ID values by request and reply. Shown fills every
 * list and selects defaults before it turns on transmit-on-change, so building the lists sends
 * nothing. A 10 ms timer drains the queueType receive queue, optionally logs each frame and hands
 * it to UpdateMessage, which compares switch bits against dataBuffer to report presses. The read,
 * write and test handlers poll the same queue themselves for up to 200 ms on the UI thread, and
 * frames read there go only to their own checks, never to UpdateMessage.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

using Peak.Can.Basic;

namespace CANcreate
{
  public partial class ModuleDorreviaForm : Form
  {
    /// <summary>
    /// Created and started at the end of Shown and stopped in FormClosing; each tick runs on the UI
    /// thread, so it never overlaps the blocking read and write loops.
    /// </summary>
    private System.Windows.Forms.Timer updateTimer;
    private QueueType queueType = QueueType.Dorrevia;
    /// <summary>
    /// Holds the eight data bytes of the last switch frame, so UpdateMessage can report only the
    /// bits that changed since then.
    /// </summary>
    private byte[] dataBuffer = new byte[8];
    /// <summary>
    /// While true, the next switch frame only seeds dataBuffer; this keeps the first frame from
    /// reporting every held switch as a fresh press.
    /// </summary>
    private bool firstReceivedMessage = true;

    /// <summary>
    /// Maps a brightness dropdown index to the byte that is sent. Index 10 gives 254 and index 0
    /// gives 0; the 11 entries match the i &lt;= 10 loop in Shown.
    /// </summary>
    private int[] brightnessTable = new int[] { 0, 2, 4, 6, 8, 16, 32, 64, 128, 192, 254 };

    /// <summary>
    /// OR'd into the expected switch frame ID, for example 0x18A70000 | 0x11 = 0x18A70011.
    /// </summary>
    private int address = 0x11;

    public ModuleDorreviaForm()
    {
      InitializeComponent();
    }

    private void ModuleDorreviaForm_Shown(object sender, EventArgs e)
    {
      // Init runs only once across forms; after it, the main form's indicators are refreshed to
      // match.
      if(!Connect.active)
      {
        Connect.Init();
        Program.mainForm.UpdateConnectIndicators();
      }

      SuspendLayout();

      // The labels run from #1 to #40, while the index runs from 0 to 39; SendLedMessage adds the
      // 1 back when it builds the frame.
      for (int i = 0; i < 40; ++i)
      {
        string s = String.Format("#{0}", i + 1);
        ledIndexComboBox.Items.Add(s);
      }

      ledIndexComboBox.SelectedIndex = 0;

      for (int i = 0; i < 16; ++i)
      {
        string s = String.Format("#{0} - {1}", i, GetDefaultColorName(i, false));
        colorComboBox.Items.Add(s);
      }

      colorComboBox.SelectedIndex = 0;

      // The order of the Add calls sets the list order, and SelectedIndex 0 below picks the first
      // entry.
      identifierComboBox.Items.Add(new Plus1ID("Source Address", 0x101));
      identifierComboBox.Items.Add(new Plus1ID("Config", 0x102));
      identifierComboBox.Items.Add(new Plus1ID("Flash Color", 0x103));
      identifierComboBox.Items.Add(new Plus1ID("CAN Speed", 0x104));
      identifierComboBox.Items.Add(new Plus1ID("Watchdog Color", 0x105));
      identifierComboBox.Items.Add(new Plus1ID("Backlight Level", 0x106));
      identifierComboBox.Items.Add(new Plus1ID("Red Brightness", 0x107));
      identifierComboBox.Items.Add(new Plus1ID("Green Brightness", 0x108));
      identifierComboBox.Items.Add(new Plus1ID("Blue Brightness", 0x109));
      identifierComboBox.Items.Add(new Plus1ID("White Brightness", 0x10A));

      for (int i = 0; i < 16; ++i)
      {
        identifierComboBox.Items.Add(new Plus1ID(String.Format("Main Palette #{0}", i), 0x110 + i));
      }

      for (int i = 0; i < 16; ++i)
      {
        identifierComboBox.Items.Add(new Plus1ID(String.Format("Backlight Palette #{0}", i), 0x120 + i));
      }

      identifierComboBox.Items.Add(new Plus1ID("Address Format", 0xF010));

      identifierComboBox.Items.Add(new Plus1ID("Diagnostic File ID 1", 0xF1FA));
      identifierComboBox.Items.Add(new Plus1ID("Diagnostic File ID 2", 0xF1FB));
      identifierComboBox.Items.Add(new Plus1ID("Diagnostic File ID 3", 0xF1FC));
      identifierComboBox.Items.Add(new Plus1ID("Diagnostic File ID 4", 0xF1FD));
      identifierComboBox.Items.Add(new Plus1ID("Operating System ID", 0xF1FE));

      identifierComboBox.Items.Add(new Plus1ID("Hardware Number", 0xF192));
      identifierComboBox.Items.Add(new Plus1ID("Hardware Ver Number", 0xF193));
      identifierComboBox.Items.Add(new Plus1ID("Software Number", 0xF194));
      identifierComboBox.Items.Add(new Plus1ID("Software Ver Number", 0xF195));
      identifierComboBox.Items.Add(new Plus1ID("Serial Number", 0xF18C));
      identifierComboBox.Items.Add(new Plus1ID("Manufacturing Date", 0xF18B));

      identifierComboBox.SelectedIndex = 0;

      ledTypeComboBox.Items.Add("Off");
      ledTypeComboBox.Items.Add("On");
      ledTypeComboBox.Items.Add("Blink");
      ledTypeComboBox.Items.Add("Breathe");
      ledTypeComboBox.Items.Add("Spin");
      ledTypeComboBox.Items.Add("Ripple");

      ledTypeComboBox.SelectedIndex = 1;

      ledSpeedComboBox.Items.Add("Slow");
      ledSpeedComboBox.Items.Add("Medium");
      ledSpeedComboBox.Items.Add("Fast");

      ledSpeedComboBox.SelectedIndex = 1;

      ledInvertComboBox.Items.Add("No");
      ledInvertComboBox.Items.Add("Yes");

      ledInvertComboBox.SelectedIndex = 0;

      for (int i = 0; i < 16; ++i)
      {
        string s = String.Format("#{0} - {1}", i, GetDefaultColorName(i, true));
        backlightComboBox.Items.Add(s);
      }

      backlightComboBox.SelectedIndex = 7;

      for (int i = 0; i <= 10; ++i)
      {
        string s = String.Format("{0}", brightnessTable[i]);
        redBrightness.Items.Add(s);
        greenBrightness.Items.Add(s);
        blueBrightness.Items.Add(s);
        whiteBrightness.Items.Add(s);
      }

      redBrightness.SelectedIndex = 10;
      greenBrightness.SelectedIndex = 10;
      blueBrightness.SelectedIndex = 10;
      whiteBrightness.SelectedIndex = 10;

      ResumeLayout();

      // This is set only after every SelectedIndex assignment above. Those assignments raise
      // SelectedIndexChanged, and while the box is still unchecked the handlers send nothing.
      transmitOnChangeCheckBox.Checked = true;

      updateTimer = new System.Windows.Forms.Timer();
      // With a 10 ms interval, received frames are processed about a hundred times a second, and
      // each tick empties the whole queue.
      updateTimer.Interval = 10;
      updateTimer.Tick += updateTimer_Tick;
      updateTimer.Start();

      AddMessage("Ready.");
    }

    /// <summary>
    /// Returns the palette name for index, using the backlight list or the main list; the two lists
    /// differ only in entries 0 to 5. An index outside 0 to 15 falls through both switches and
    /// comes back as its decimal text.
    /// </summary>
    private string GetDefaultColorName(int index, bool backlight)
    {
      if (backlight)
      {
        switch (index)
        {
          case  0: return "White";
          case  1: return "Green";
          case  2: return "Red";
          case  3: return "Blue";
          case  4: return "Cyan";
          case  5: return "Yellow";
          case  6: return "Magenta";
          case  7: return "Black";
          case  8: return "Dark Blue";
          case  9: return "Viking Purple";
          case 10: return "Amber";
          case 11: return "Gopher Maroon";
          case 12: return "Teal";
          case 13: return "Light Blue";
          case 14: return "Dark Green";
          case 15: return "Light Green";
        }
      }
      else
      {
        switch (index)
        {
          case 0: return "Green";
          case 1: return "Yellow";
          case 2: return "Red";
          case 3: return "White";
          case 4: return "Cyan";
          case 5: return "Blue";
          case 6: return "Magenta";
          case 7: return "Black";
          case 8: return "Dark Blue";
          case 9: return "Viking Purple";
          case 10: return "Amber";
          case 11: return "Gopher Maroon";
          case 12: return "Teal";
          case 13: return "Light Blue";
          case 14: return "Dark Green";
          case 15: return "Light Green";
        }
      }

      return index.ToString();
    }

    private void updateTimer_Tick(object sender, EventArgs e)
    {
      TCLightMsg msg;
      // Keeps reading until ReceiveMessage returns false, so a burst of frames is handled within a
      // single tick.
      while (Connect.ReceiveMessage(out msg, queueType))
      {
        if (showCanMessages.Checked)
        {
          StringBuilder sb = new StringBuilder();
          // Logs the ID as eight hex digits and the length, then one hex pair per data byte up to
          // Len.
          sb.AppendFormat("{0:X8} - {1} -", msg.ID, msg.Len);
          for (int i = 0; i < msg.Len; i++)
            sb.AppendFormat(" {0:X2}", msg.Data[i]);
          AddMessage(sb.ToString());
        }

        UpdateMessage(msg);
      }
    }

    public void UpdateMessage(TCLightMsg msg)
    {
      // Only the switch frame from address is examined; every other ID is ignored here.
      if (msg.ID == (0x18A70000U | address))
      {
        for (int b = 0; b < 8; ++b)
        {
          if (!firstReceivedMessage)
          {
            for (int s = 0; s < 4; ++s)
            {
              // Each byte carries four switches, tested with masks 0x40, 0x10, 0x04 and 0x01 for s
              // = 0 to 3.
              bool pressed = (msg.Data[b] & (0x40 >> (s * 2))) != 0;
              bool was_pressed = (dataBuffer[b] & (0x40 >> (s * 2))) != 0;

              if (pressed != was_pressed)
              {
                // Numbers run from 1 to 32 across the eight bytes. For example, byte 2 with s = 1
                // is switch 2*4+1+1 = 10.
                int switchNumber = b * 4 + s + 1;
                AddMessage("Switch #{0} {1}.", switchNumber, pressed ? "Pressed" : "Released");
              }
            }
          }

          // The byte is stored even on the first frame, so that the next frame has a baseline to
          // compare against.
          dataBuffer[b] = msg.Data[b];
        }

        firstReceivedMessage = false;
      }
    }

    public void AddMessage(string text)
    {
      messageListBox.Items.Add(text);
      // Selecting the newest item scrolls it into view, and clearing the selection straight away
      // leaves nothing highlighted.
      messageListBox.SelectedIndex = messageListBox.Items.Count - 1;
      messageListBox.SelectedIndex = -1;

      // Once the 501st line is added, the oldest is removed, so the list stays at 500 lines.
      if (messageListBox.Items.Count > 500)
      {
        messageListBox.Items.RemoveAt(0);
      }
    }

    public void AddMessage(string format, params object[] args)
    {
      AddMessage(String.Format(format, args));
    }

    private void ModuleDorreviaForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Closes this form's receive queue before the timer is stopped.
      MessageQueue.CloseQueue(queueType);
      updateTimer.Stop();
    }

    private void SendLedMessage(int index = -1)
    {
      // The default of -1 means the LED currently selected in the list. transmitAllButton_Click
      // passes each index in turn without changing the selection.
      if (index == -1)
        index = ledIndexComboBox.SelectedIndex;

      TCLightMsg msg = new TCLightMsg();
      msg.ID = 0x00EFFF00;
      msg.Len = 8;
      msg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
      msg.Data[0] = 0xCB;
      msg.Data[1] = 0x0F;
      // Converts the zero-based index to the 1-based LED number, so index 0 is sent as 1.
      msg.Data[2] = (byte)(index + 1);
      msg.Data[3] = (byte)(backlightComboBox.SelectedIndex);
      // Packs type into the low bits, speed shifted by 3 and invert shifted by 6. For example,
      // Blink (2), Fast (2) and Yes (1) give 2 | 16 | 64 = 0x52.
      msg.Data[4] = (byte)(ledTypeComboBox.SelectedIndex | (ledSpeedComboBox.SelectedIndex << 3) | (ledInvertComboBox.SelectedIndex << 6));
      msg.Data[5] = (byte)(colorComboBox.SelectedIndex);

      Connect.TransmitMessage(msg);
    }

    private void transmitButton_Click(object sender, EventArgs e)
    {
      SendLedMessage();
    }

    private void ledIndexComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (transmitOnChangeCheckBox.Checked)
        SendLedMessage();
    }

    private void colorComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (transmitOnChangeCheckBox.Checked)
        SendLedMessage();
    }

    private void ledTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (transmitOnChangeCheckBox.Checked)
        SendLedMessage();
    }

    private void ledSpeedComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (transmitOnChangeCheckBox.Checked)
        SendLedMessage();
    }

    private void ledInvertComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (transmitOnChangeCheckBox.Checked)
        SendLedMessage();
    }

    private void backlightComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (transmitOnChangeCheckBox.Checked)
        SendLedMessage();
    }

    public void SendBrightnessMessage(bool saveToEeprom = false)
    {
      TCLightMsg msg = new TCLightMsg();
      msg.ID = 0x00EFFF00;
      msg.Len = 8;
      msg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
      msg.Data[0] = 0xCD;
      msg.Data[1] = 0x0F;
      // Each dropdown index is looked up in brightnessTable, so selecting the last entry sends
      // 254, not 10.
      msg.Data[2] = (byte)(brightnessTable[redBrightness.SelectedIndex]);
      msg.Data[3] = (byte)(brightnessTable[greenBrightness.SelectedIndex]);
      msg.Data[4] = (byte)(brightnessTable[blueBrightness.SelectedIndex]);
      msg.Data[5] = (byte)(brightnessTable[whiteBrightness.SelectedIndex]);
      // Byte 6 is 1 only when called from the Save button; changes made while transmitting on
      // change send 0.
      msg.Data[6] = (byte)(saveToEeprom ? 1 : 0);

      Connect.TransmitMessage(msg);
    }

    private void brightness_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (transmitOnChangeCheckBox.Checked)
        SendBrightnessMessage();
    }

    private void writeButton_Click(object sender, EventArgs e)
    {
      TCLightMsg writeMsg = new TCLightMsg(), msg;

      // The selected item must be a Plus1ID, since the list holds only those.
      int ID = (identifierComboBox.SelectedItem as Plus1ID).ID;
      int length = Global.Atoi(lengthTextBox.Text);
      int value = (int)Global.Hextoi(valueTextBox.Text);

      writeMsg.ID = 0x000007FF;
      writeMsg.Len = 8;
      writeMsg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
      // Byte 0 is 3 plus the data length, so a 2-byte write sends 5.
      writeMsg.Data[0] = (byte)(3 + length);
      writeMsg.Data[1] = 0x2E;
      writeMsg.Data[2] = (byte)(ID >> 8);
      writeMsg.Data[3] = (byte)(ID);
      // The value is sent low byte first in bytes 4 to 7, so 0x1234 goes out as 34 12 00 00
      // regardless of length.
      writeMsg.Data[4] = (byte)(value);
      writeMsg.Data[5] = (byte)(value >> 8);
      writeMsg.Data[6] = (byte)(value >> 16);
      writeMsg.Data[7] = (byte)(value >> 24);

      Connect.TransmitMessage(writeMsg);

      Stopwatch sw = new Stopwatch();
      sw.Start();
      // Blocks the UI thread for up to 200 ms; Sleep(0) gives up the time slice whenever the queue
      // is empty.
      while (sw.ElapsedMilliseconds < 200)
      {
        if (!Connect.ReceiveMessage(out msg, queueType))
          Thread.Sleep(0);
        else
        {
          // Only replies whose low 11 ID bits equal 0xF1 are considered; any other frame read here
          // is skipped.
          if ((msg.ID & 0x7FF) == 0xF1)
          {
            // The replying address is taken from the next 11 bits of the ID and used only in the
            // log text.
            int responseAddress = (int)(msg.ID >> 11) & 0x7FF;

            // A reply with 0x7F in byte 1 is reported as a negative response and ends the wait at
            // once, whichever identifier it concerns.
            if (msg.Data[1] == 0x7F)
            {
              AddMessage("Negative response writing ID {0:X3} to {1:X3}.", ID, responseAddress);
              sw.Stop();
              return;
            }
            else if (msg.Data[0] == 3 && msg.Data[1] == 0x6E && msg.Data[2] == writeMsg.Data[2] && msg.Data[3] == writeMsg.Data[3])
            {
              // Success needs a length byte of 3, code 0x6E and the same two identifier bytes that
              // were sent.
              sw.Stop();
              AddMessage("ID {0:X3} written as {1} to {2:X3}.", ID, FormatHex((uint)value, length), responseAddress);
              return;
            }
          }
        }
      }

      sw.Stop();

      AddMessage("No response writing identifier!");
    }

    private void readButton_Click(object sender, EventArgs e)
    {
      TCLightMsg requestMsg = new TCLightMsg(), msg;

      int ID = (identifierComboBox.SelectedItem as Plus1ID).ID;
      int length = Global.Atoi(lengthTextBox.Text);

      requestMsg.ID = 0x000007FF;
      requestMsg.Len = 8;
      requestMsg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
      requestMsg.Data[0] = (byte)(3 + length);
      requestMsg.Data[1] = 0x22;
      requestMsg.Data[2] = (byte)(ID >> 8);
      requestMsg.Data[3] = (byte)(ID);
      requestMsg.Data[4] = 0x00;
      requestMsg.Data[5] = 0x00;
      requestMsg.Data[6] = 0x00;
      requestMsg.Data[7] = 0x00;

      Connect.TransmitMessage(requestMsg);

      Stopwatch sw = new Stopwatch();
      sw.Start();
      while (sw.ElapsedMilliseconds < 200)
      {
        if (!Connect.ReceiveMessage(out msg, queueType))
          Thread.Sleep(0);
        else
        {
          if ((msg.ID & 0x7FF) == 0xF1)
          {
            int responseAddress = (int)(msg.ID >> 11) & 0x7FF;

            if (msg.Data[1] == 0x7F)
            {
              AddMessage("Negative response reading ID {0:X3} from {1:X3}.", ID, responseAddress);
              sw.Stop();
              return;
            }
            else if (msg.Data[0] == (byte)(3 + length) && msg.Data[1] == 0x62 && msg.Data[2] == requestMsg.Data[2] && msg.Data[3] == requestMsg.Data[3])
            {
              // This handler assembles the reply low byte first from bytes 4 to 7, then trims only
              // the displayed digits with FormatHex.
              int value = msg.Data[4];
              value |= msg.Data[5] << 8;
              value |= msg.Data[6] << 16;
              value |= msg.Data[7] << 24;

              sw.Stop();

              AddMessage("ID {0:X3} read as {1} from {2:X3}.", ID, FormatHex((uint)value, length), responseAddress);
              valueTextBox.Text = FormatHex((uint)value, length);
              return;
            }
          }
        }
      }

      sw.Stop();

      AddMessage("No response reading identifier!");
    }

    public bool ReadPlus1ID(int ID, int dataLength, out uint value)
    {
      TCLightMsg requestMsg = new TCLightMsg(), msg;

      value = 0;

      requestMsg.ID = 0x000007FF;
      requestMsg.Len = 8;
      requestMsg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
      requestMsg.Data[0] = (byte)(3 + dataLength);
      requestMsg.Data[1] = 0x22;
      requestMsg.Data[2] = (byte)(ID >> 8);
      requestMsg.Data[3] = (byte)(ID);
      requestMsg.Data[4] = 0x00;
      requestMsg.Data[5] = 0x00;
      requestMsg.Data[6] = 0x00;
      requestMsg.Data[7] = 0x00;

      Connect.TransmitMessage(requestMsg);

      Stopwatch sw = new Stopwatch();
      sw.Start();
      while (sw.ElapsedMilliseconds < 200)
      {
        if (!Connect.ReceiveMessage(out msg, queueType))
          Thread.Sleep(0);
        else
        {
          if ((msg.ID & 0x7FF) == 0xF1)
          {
            int responseAddress = (int)(msg.ID >> 11) & 0x7FF;

            if (msg.Data[1] == 0x7F)
            {
              AddMessage("Negative response reading ID {0:X3} from {1:X3}.", ID, responseAddress);
              sw.Stop();
              return false;
            }
            else if (msg.Data[1] == 0x62 && msg.Data[2] == requestMsg.Data[2] && msg.Data[3] == requestMsg.Data[3])
            {
              // When the reply's length byte differs from the request, the reply's own length is
              // used for decoding and display.
              if (msg.Data[0] != requestMsg.Data[0])
              {
                dataLength = msg.Data[0] - 3;
                AddMessage("Data length does not match! Received {0}.", dataLength);
              }

              value = 0;
              // Unlike readButton_Click, this assembles the value with byte 4 as the most
              // significant. For example, length 2 with bytes 12 34 gives 0x1234. Any length other
              // than 1 to 4 leaves value at 0.
              switch (dataLength)
              {
                case 1: value = msg.Data[4]; break;
                case 2: value = (uint)(msg.Data[5] | (msg.Data[4] << 8)); break;
                case 3: value = (uint)(msg.Data[6] | (msg.Data[5] << 8) | (msg.Data[4] << 16)); break;
                case 4: value = (uint)(msg.Data[7] | (msg.Data[6] << 8) | (msg.Data[5] << 16) | (msg.Data[4] << 24)); break;
              }

              // Updates the text box as a side effect, so a caller's read also shows up in the
              // form.
              valueTextBox.Text = FormatHex(value, dataLength);
              
              sw.Stop();
              AddMessage("ID {0:X3} read as {1} from {2:X3}.", ID, valueTextBox.Text, responseAddress);

              return true;
            }
          }
        }
      }

      sw.Stop();

      AddMessage("No response reading identifier!");
      return false;
    }

    public string FormatHex(uint value, int length)
    {
      // Pads to two hex digits per byte for lengths 2 to 4; any other length uses at least two
      // digits, so a value of 0x1234 with length 1 still prints in full.
      switch (length)
      {
        case 2: return String.Format("{0:X4}", value);
        case 3: return String.Format("{0:X6}", value);
        case 4: return String.Format("{0:X8}", value);
      }
      return String.Format("{0:X2}", value);
    }

    private void transmitAllButton_Click(object sender, EventArgs e)
    {
      // Sends all 40 LEDs using the current settings, waiting 2 ms between frames, which holds the
      // UI thread for about 80 ms.
      for (int i = 0; i < 40; ++i)
      {
        SendLedMessage(i);
        System.Threading.Thread.Sleep(2);
      }
    }

    private void interrogateButton_Click(object sender, EventArgs e)
    {
      // The empty line separates this interrogation's output from earlier log lines.
      AddMessage("");

      if (!CAN.InterrogateModule())
      {
        AddMessage("No response interrogating module!");
        return;
      }

      AddMessage("Module Interrogated As: {0}", CAN.GetModuleDescription());
    }

    private void backlightLevelTrackBar_ValueChanged(object sender, EventArgs e)
    {
      SendBacklightLevel(backlightLevelTrackBar.Value, false);
    }

    private void saveBacklightButton_Click(object sender, EventArgs e)
    {
      SendBacklightLevel(backlightLevelTrackBar.Value, true);
    }

    private void SendBacklightLevel(int level, bool save)
    {
      TCLightMsg msg = new TCLightMsg();
      msg.ID = 0x00EFFF00;
      msg.Len = 8;
      msg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
      msg.Data[0] = 0xC9;
      msg.Data[1] = 0x0F;
      // Scales the 0 to 100 trackbar value to 0 to 254 using integer division, so 100 gives 254,
      // 50 gives 127 and 1 gives 2.
      msg.Data[2] = (byte)(level * 254 / 100);
      msg.Data[3] = (byte)(save ? 1 : 0);
      msg.Data[4] = 0x00;
      msg.Data[5] = 0x00;

      Connect.TransmitMessage(msg);
    }

    private void saveBrightnessButton_Click(object sender, EventArgs e)
    {
      SendBrightnessMessage(true);
    }

    private void testChangeButton_Click(object sender, EventArgs e)
    {
      uint softwareVersionNumber;

      // Reads identifier 0xF195 as 4 bytes through ReadPlus1ID, which decodes byte 4 as the most
      // significant.
      bool result = ReadPlus1ID(0xF195, 4, out softwareVersionNumber);
      
      if (!result)
      {
        MessageBox.Show("ERROR: Unable to read Plus+1 ID!");
        return;
      }

      // Only these two exact values are recognised; any other value falls through to the error box
      // below.
      if (softwareVersionNumber == 0x312E3030)
      {
        MessageBox.Show("Module has OLD v1.0 firmware.");
        return;
      }
      else if (softwareVersionNumber == 0x312E3020)
      {
        MessageBox.Show("Module has NEW v1.0 firmware.");
        return;
      }

      MessageBox.Show(String.Format("ERROR: Unrecognized software version number: {0:X8}", softwareVersionNumber));
    }
  }
}
