/*
 * Sets CanLog's shared static fields and has a 10 ms timer call CanLog.Update, then shows the
 * state that Update leaves behind. The controls only write flags: Play and Loop mirror
 * enableTransmit and enableLoop, Step adds to stepForward, and Restart or a newly chosen file sets
 * needsInit. After each Update the status line reads currentMessage, messageList, ellapsedTime,
 * startTime, totalTime and playCount. The connection is initialised when the form is first shown,
 * and closing the form stops the timer and clears the transmit and step fields.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CANcreate
{
	/// <summary>Replays a CAN log file ("time_ms id len data..." lines) onto the bus through CanLog.</summary>
	class CanPlayerForm : Form
	{
		TextBox fileBox = new TextBox();
		CheckBox playCheck = new CheckBox();
		CheckBox loopCheck = new CheckBox();
		Label statusLabel = new Label();
		Label reportLabel = new Label();
		/// <summary>
		/// This is a Windows Forms timer, so every Tick, and the CanLog.Update inside it, runs on
		/// the UI thread between user events, every 10 ms while the dialog is open.
		/// </summary>
		Timer updateTimer = new Timer();

		public CanPlayerForm()
		{
			Text = "Log Player";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(470, 160);

			Label fileLabel = new Label();
			fileLabel.Text = "Log file:";
			fileLabel.SetBounds(12, 15, 60, 20);
			fileBox.SetBounds(75, 12, 300, 20);
			fileBox.ReadOnly = true;
			// The controls start from CanLog's static fields, not from defaults, so reopening the
			// dialog shows the playback state that the previous one left.
			fileBox.Text = CanLog.fileName;
			Button browseButton = AddButton("Browse...", 381, 10);
			browseButton.Click += browseButton_Click;

			playCheck.Text = "Play";
			playCheck.Appearance = Appearance.Button;
			playCheck.TextAlign = ContentAlignment.MiddleCenter;
			playCheck.SetBounds(75, 44, 80, 26);
			playCheck.Checked = CanLog.enableTransmit;
			playCheck.CheckedChanged += delegate { CanLog.enableTransmit = playCheck.Checked; };
			Button stepButton = AddButton("Step", 161, 44);
			stepButton.Click += delegate { CanLog.stepForward++; };
			Button restartButton = AddButton("Restart", 247, 44);
			restartButton.Click += delegate { CanLog.needsInit = true; };
			loopCheck.Text = "Loop";
			loopCheck.SetBounds(335, 48, 60, 20);
			loopCheck.Checked = CanLog.enableLoop;
			loopCheck.CheckedChanged += delegate { CanLog.enableLoop = loopCheck.Checked; };
			Button reportButton = AddButton("Create Report", 75, 78);
			reportButton.Width = 110;
			reportButton.Click += reportButton_Click;
			statusLabel.SetBounds(12, 112, 450, 20);
			reportLabel.SetBounds(12, 134, 450, 20);

			Controls.AddRange(new Control[] { fileLabel, fileBox, playCheck, loopCheck, statusLabel, reportLabel });

			updateTimer.Interval = 10;
			updateTimer.Tick += updateTimer_Tick;
			updateTimer.Start();
		}

		Button AddButton(string text, int x, int y)
		{
			Button button = new Button();
			button.Text = text;
			button.SetBounds(x, y, 80, 26);
			Controls.Add(button);
			return button;
		}

		void browseButton_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = "Open CAN Log";
			openFileDialog.Filter = "CAN Logs|*.txt;*.log;*.csv|All Files|*.*";
			if (openFileDialog.ShowDialog(this) != DialogResult.OK) return;

			CanLog.fileName = openFileDialog.FileName;
			CanLog.needsInit = true;
			fileBox.Text = CanLog.fileName;
		}

		void reportButton_Click(object sender, EventArgs e)
		{
			// Init runs only when a restart or a new file is pending; if it fails, no report is
			// created.
			if (CanLog.needsInit && !CanLog.Init()) return;
			CanLog.createReport = true;
			CanLog.CreateReport();
			reportLabel.Text = "Report written to " + Path.GetFullPath("MessageReport.csv");
		}

		void updateTimer_Tick(object sender, EventArgs e)
		{
			CanLog.Update();
			statusLabel.Text = string.Format("{0}Message {1} of {2}, {3:0} of {4:0} ms, {5} passes",
				Connect.active ? "" : "Not connected. ", CanLog.currentMessage, CanLog.messageList.Count,
				CanLog.ellapsedTime - CanLog.startTime, CanLog.totalTime, CanLog.playCount);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			Connect.Init();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// CanLog's fields outlive this form, so transmitting and pending steps are cleared
			// once the timer has stopped; otherwise the next dialog would open with Play already
			// checked.
			updateTimer.Stop();
			CanLog.enableTransmit = false;
			CanLog.stepForward = 0;
			base.OnFormClosed(e);
		}
	}
}
