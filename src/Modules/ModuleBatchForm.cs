/*
 * Builds a live table of bus modules keyed by the low byte of each CAN ID. A 100 ms timer drains
 * the production queue and hands each message to ProcessMessage, which finds or creates the
 * module's row and updates its counters. The timer then rewrites the changed cells of every row.
 * The queue is flushed when the window loads and closed when it closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CANcreate.Modules;

namespace CANcreate
{
    /// <summary>
    /// Batch listing: one BatchModule row per source address (low byte of the ID) heard on the
    /// bus. Fields only a production step sets (description, serial, timers, restarts) stay at
    /// their defaults.
    /// </summary>
    public class ModuleBatchForm : Form
    {
        // Read through the production queue; the program window does not read the bus.
        private const QueueType queueType = QueueType.ProgramForm;
        /// <summary>
        /// Rows in order of first appearance; each module's index is its position here, so after
        /// Clear numbering restarts at 0.
        /// </summary>
        private List<BatchModule> moduleList = new List<BatchModule>();
        /// <summary>
        /// Time each module was first heard, the base for its frequency.
        /// </summary>
        private Dictionary<BatchModule, DateTime> firstHeard = new Dictionary<BatchModule, DateTime>();
        private ListView listView = new ListView();
        private Timer updateTimer = new Timer();

        public ModuleBatchForm()
        {
            Text = "Batch Modules";
            ClientSize = new Size(1160, 400);

            Button clearButton = new Button();
            clearButton.Text = "Clear";
            clearButton.Location = new Point(10, 10);
            // The three collections are cleared together, so the next message from any address
            // starts a new row with a fresh count and time base.
            clearButton.Click += delegate { listView.Items.Clear(); moduleList.Clear(); firstHeard.Clear(); };

            listView.Location = new Point(10, 42);
            listView.Size = new Size(1140, 348);
            listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listView.View = View.Details;
            listView.FullRowSelect = true;
            listView.Font = new Font("Courier New", 9F);
            string[] columns = { "#", "Description", "Serial", "Program", "Count", "CAN ID", "Length", "Data", "Frequency", "Changes", "Switches", "Restarts", "Burn In" };
            int[] widths = { 40, 120, 70, 70, 60, 90, 55, 190, 100, 65, 140, 65, 70 };
            for (int i = 0; i < columns.Length; i++) listView.Columns.Add(columns[i], widths[i]);
            Controls.AddRange(new Control[] { clearButton, listView });

            updateTimer.Interval = 100;
            updateTimer.Tick += updateTimer_Tick;
            // Messages queued before the window opened are discarded, so counts start from now.
            Load += delegate { MessageQueue.GetQueue(queueType).Flush(); updateTimer.Start(); };
            FormClosed += delegate
            {
                // The timer stops before the queue is closed, so no tick reads from a closed
                // queue.
                updateTimer.Stop();
                MessageQueue.CloseQueue(queueType);
            };
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            TCLightMsg msg;
            // At most 256 messages are read per tick, so a busy bus cannot hold the UI thread; the
            // rest wait for the next tick.
            for (int i = 0; i < 256 && Connect.ReceiveMessage(out msg, queueType); i++)
                ProcessMessage(msg);
            listView.BeginUpdate();
            foreach (BatchModule module in moduleList) UpdateItem(module);
            listView.EndUpdate();
        }

        public void ProcessMessage(TCLightMsg msg)
        {
            int sourceAddress = (int)(msg.ID & 0xFF);
            BatchModule module = moduleList.Find(m => m.sourceAddress == sourceAddress);
            if (module == null)
            {
                module = new BatchModule();
                module.index = moduleList.Count;
                module.sourceAddress = sourceAddress;
                module.item = new ListViewItem();
                // Column 0 is the item's own text, so one empty subitem for each remaining column
                // gives UpdateItem a cell for every column.
                for (int i = 1; i < listView.Columns.Count; i++) module.item.SubItems.Add("");
                listView.Items.Add(module.item);
                moduleList.Add(module);
                firstHeard[module] = DateTime.Now;
            }
            byte[] data = new byte[8];
            Array.Copy(msg.Data, data, Math.Min(8, (int)msg.Len));
            // A change is counted only from the second message on, when the length or any of the
            // eight padded bytes differ from the last message.
            if (module.count > 0 && (module.length != msg.Len || !module.data.SequenceEqual(data))) module.changes++;
            module.count++;
            module.canId = (int)msg.ID;
            module.length = msg.Len;
            module.data = data;
            // The first two bytes are the switch bits: each seen set and seen clear is recorded.
            uint state = (uint)(data[0] | data[1] << 8);
            // E.g. bytes 05 00 give state 0x0005: bits 0 and 2 join setState and the other 14 of
            // the low 16 bits join clearState.
            module.setState |= state;
            module.clearState |= ~state & 0xFFFF;
            double seconds = (DateTime.Now - firstHeard[module]).TotalSeconds;
            // The first message only fixes the time base, so it is left out: 11 messages over 2
            // seconds give 10 / 2 = 5 per second.
            module.frequency = seconds > 0 ? (float)((module.count - 1) / seconds) : 0;
        }

        private void UpdateItem(BatchModule module)
        {
            string[] texts = { module.indexText, module.description, module.serialNumber, module.programTimerText,
                module.countText, module.canIdText, module.lengthText, module.dataText, module.frequencyText,
                module.changesText, module.GetSwitchesText(null), module.restartsText, module.burnInTimerText };
            for (int i = 0; i < texts.Length; i++)
                if (module.item.SubItems[i].Text != texts[i]) module.item.SubItems[i].Text = texts[i];
        }
    }
}
