/*
 * Switches 122 LEDs from check boxes, one per LED, which are created the first time the form is
 * shown. Toggling a box writes a brightness value to register 10 plus the box's index through
 * CAN.WriteRegister. All On and All Off set every box and write each register with retries. A 10
 * ms timer drains the form's message queue and, with Cycle Test checked, steps one lit box around
 * the list. Closing the form closes that queue and stops the timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CANcreate
{
    public class Module632MIPForm : Form
    {
        /// <summary>
        /// Created and started in the Shown handler, so it is null until the form is first shown.
        /// </summary>
        public Timer updateTimer;
        /// <summary>
        /// Index of the box the cycle test lights next; it wraps to 0 after the last box.
        /// </summary>
        private int cycleIndex = 0;
        /// <summary>
        /// Timer ticks left before the next cycle step.
        /// </summary>
        private int cycleDelay = 0;

        private QueueType queueType = QueueType.MIPForm;

        /// <summary>
        /// Filled in creation order, so list position, Tag and LED index are the same number for
        /// each box.
        /// </summary>
        public List<CheckBox> checkBoxList = new List<CheckBox>();
        private System.ComponentModel.IContainer components;
        private ListBox messageListBox;
        private TrackBar brightnessTrackBar;
        private Label label1;
        private Label label2;
        private CheckBox cycleTest;
        private Button allOnButton;
        private Button allOffButton;

        public Module632MIPForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the connection first if none is active and refreshes the main form's indicators.
        /// Boxes 0 to 100 go into five columns 120 px apart: box 45 lands at x 30+50+240=320, y
        /// 30+40+5*20=170. The third column holds 21 boxes (40 to 60), the others 20. Boxes 101 to
        /// 121 form a row at y 30, starting at x 110.
        /// </summary>
        private void Module632MIPForm_Shown(object sender, EventArgs e)
        {
            if (Connect.active == false)
            {
                Connect.Init();
                Program.mainForm.UpdateConnectIndicators();
            }

            SuspendLayout();

            const int xOrigin = 30;
            const int yOrigin = 30;

            const int xStart = 50;
            const int xOffset = 120;
            const int yOffset = 40;
            const int yStep = 20;

            for (int i = 0; i < 122; ++i)
            {
                CheckBox newCheckBox = new CheckBox();
                Point location = new Point( xOrigin, yOrigin );

                if (i < 20)
                {
                    location.X += xStart;
                    location.Y += yOffset + ( i * yStep );
                }
                else if (i < 40)
                {
                    location.X += xStart + xOffset;
                    location.Y += yOffset + ( ( i - 20 ) * yStep );
                }
                else if (i < 61)
                {
                    location.X += xStart + xOffset + xOffset;
                    location.Y += yOffset + ( ( i - 40 ) * yStep );
                }
                else if (i < 81)
                {
                    location.X += xStart + xOffset + xOffset + xOffset;
                    location.Y += yOffset + ( ( i - 61 ) * yStep );
                }
                else if (i < 101)
                {
                    location.X += xStart + xOffset + xOffset + xOffset + xOffset;
                    location.Y += yOffset + ( ( i - 81 ) * yStep );
                }
                else if (i < 122)
                {
                    location.X += 80 + ( ( i - 101 ) * yStep );
                }

                newCheckBox.Location = location;
                newCheckBox.AutoSize = true;
                newCheckBox.Name = string.Format( "led{0}", i );
                newCheckBox.Size = new Size( 15, 14 );
                newCheckBox.TabIndex = 1 + i;
                newCheckBox.UseVisualStyleBackColor = true;
                newCheckBox.CheckedChanged += led_CheckedChanged;
                newCheckBox.Tag = i;
                Controls.Add( newCheckBox );
                checkBoxList.Add( newCheckBox );
            }

            ResumeLayout();

            updateTimer = new Timer();
            updateTimer.Interval = 10;
            updateTimer.Tick += updateTimer_Tick;
            updateTimer.Start();

            AddMessage( "Ready." );
        }

        /// <summary>
        /// Each tick first empties the queue, discarding every message. During the cycle test, a
        /// step unchecks the previous box (index 121 when cycleIndex is 0) and checks the current
        /// one. Each change reaches SetLED through led_CheckedChanged. The reset to 5 means the
        /// delay counts down 4, 3, 2, 1, 0, so a step happens every fifth tick.
        /// </summary>
        void updateTimer_Tick( object sender, EventArgs e )
        {
            TCLightMsg message;

            while (Connect.ReceiveMessage( out message, queueType ))
            {
            }

            if (cycleTest.Checked)
            {
                if (cycleDelay > 0)
                {
                    --cycleDelay;
                }

                if (cycleDelay <= 0)
                {
                    int checkIndex = cycleIndex - 1;
                    if (checkIndex < 0)
                    {
                        checkIndex += checkBoxList.Count;
                    }

                    checkBoxList[checkIndex].Checked = false;
                    checkBoxList[cycleIndex].Checked = true;

                    ++cycleIndex;
                    if (cycleIndex >= checkBoxList.Count)
                    {
                        cycleIndex = 0;
                    }

                    cycleDelay = 5;
                }
            }
        }

        /// <summary>
        /// Selecting the new last line scrolls it into view, and setting -1 then clears the
        /// highlight. Once an add makes 501 lines, the oldest is removed, keeping at most 500.
        /// </summary>
        public void AddMessage( string text )
        {
            messageListBox.Items.Add( text );
            messageListBox.SelectedIndex = messageListBox.Items.Count - 1;
            messageListBox.SelectedIndex = -1;

            if (messageListBox.Items.Count > 500)
            {
                messageListBox.Items.RemoveAt( 0 );
            }
        }

        public void AddMessage( string format, params object[] args )
        {
            AddMessage( string.Format( format, args ) );
        }

        /// <summary>
        /// Stopping the timer ends further queue reads and cycle steps once the queue is closed.
        /// </summary>
        private void Module632MIPForm_FormClosing( object sender, FormClosingEventArgs e )
        {
            MessageQueue.CloseQueue( queueType );
            updateTimer.Stop();
        }

        /// <summary>
        /// The Tag set at creation holds the box's index, which SetLED turns into a register
        /// number.
        /// </summary>
        private void led_CheckedChanged( object sender, EventArgs e )
        {
            CheckBox checkBox = sender as System.Windows.Forms.CheckBox;
            if (checkBox != null)
            {
                int index = (int) checkBox.Tag;
                SetLED( index, checkBox.Checked );
            }
        }

        /// <summary>
        /// Brightness is read only here, so moving the slider changes nothing until an LED is
        /// written. Integer scaling maps the slider onto 0 to 255: the default 20 of 100 gives
        /// 20*255/100 = 51. Box 0 writes register 10 and box 121 register 131. A negative result
        /// from WriteRegister counts as failure.
        /// </summary>
        private bool SetLED( int index, bool active )
        {
            uint value;
            if (active)
            {
                value = (uint) ( brightnessTrackBar.Value * 255 / brightnessTrackBar.Maximum );
            }
            else
            {
                value = 0;
            }
            return ( CAN.WriteRegister( 10 + index, value ) >= 0 );
        }

        private void allOffButton_Click( object sender, EventArgs e )
        {
            SetAllToState( false );
        }

        private void allOnButton_Click( object sender, EventArgs e )
        {
            SetAllToState( true );
        }

        /// <summary>
        /// Setting Checked writes through led_CheckedChanged when the state changes, then the LED
        /// is written again here with up to three attempts. If all three fail, an error is logged
        /// and the loop stops, leaving later boxes and LEDs untouched.
        /// </summary>
        private void SetAllToState( bool state )
        {
            for (int i = 0; i < 122; ++i)
            {
                checkBoxList[i].Checked = state;
                int j;
                for (j = 0; j < 3; ++j)
                {
                    if (SetLED( i, state ))
                    {
                        break;
                    }
                }
                if (j >= 3)
                {
                    AddMessage( "" );
                    AddMessage( "Unable to set LED state!" );
                    return;
                }
            }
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
            this.messageListBox = new System.Windows.Forms.ListBox();
            this.brightnessTrackBar = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cycleTest = new System.Windows.Forms.CheckBox();
            this.allOnButton = new System.Windows.Forms.Button();
            this.allOffButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.brightnessTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // messageListBox
            // 
            this.messageListBox.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.messageListBox.FormattingEnabled = true;
            this.messageListBox.Location = new System.Drawing.Point( 12, 586 );
            this.messageListBox.Name = "messageListBox";
            this.messageListBox.Size = new System.Drawing.Size( 641, 95 );
            this.messageListBox.TabIndex = 0;
            // 
            // brightnessTrackBar
            // 
            this.brightnessTrackBar.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.brightnessTrackBar.AutoSize = false;
            this.brightnessTrackBar.Location = new System.Drawing.Point( 74, 548 );
            this.brightnessTrackBar.Maximum = 100;
            this.brightnessTrackBar.Name = "brightnessTrackBar";
            this.brightnessTrackBar.Size = new System.Drawing.Size( 239, 32 );
            this.brightnessTrackBar.TabIndex = 2;
            this.brightnessTrackBar.TickFrequency = 10;
            this.brightnessTrackBar.Value = 20;
            // 
            // label1
            // 
            this.label1.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 12, 555 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 59, 13 );
            this.label1.TabIndex = 3;
            this.label1.Text = "Brightness:";
            // 
            // label2
            // 
            this.label2.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 319, 555 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 153, 13 );
            this.label2.TabIndex = 4;
            this.label2.Text = "(Only updates on LED change)";
            // 
            // cycleTest
            // 
            this.cycleTest.AutoSize = true;
            this.cycleTest.Location = new System.Drawing.Point( 577, 554 );
            this.cycleTest.Name = "cycleTest";
            this.cycleTest.Size = new System.Drawing.Size( 76, 17 );
            this.cycleTest.TabIndex = 5;
            this.cycleTest.Text = "Cycle Test";
            this.cycleTest.UseVisualStyleBackColor = true;
            // 
            // allOnButton
            // 
            this.allOnButton.Location = new System.Drawing.Point( 543, 525 );
            this.allOnButton.Name = "allOnButton";
            this.allOnButton.Size = new System.Drawing.Size( 52, 23 );
            this.allOnButton.TabIndex = 6;
            this.allOnButton.Text = "All On";
            this.allOnButton.UseVisualStyleBackColor = true;
            this.allOnButton.Click += new System.EventHandler( this.allOnButton_Click );
            // 
            // allOffButton
            // 
            this.allOffButton.Location = new System.Drawing.Point( 601, 525 );
            this.allOffButton.Name = "allOffButton";
            this.allOffButton.Size = new System.Drawing.Size( 52, 23 );
            this.allOffButton.TabIndex = 7;
            this.allOffButton.Text = "All Off";
            this.allOffButton.UseVisualStyleBackColor = true;
            this.allOffButton.Click += new System.EventHandler( this.allOffButton_Click );
            // 
            // Module632MIPForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 665, 693 );
            this.Controls.Add( this.allOffButton );
            this.Controls.Add( this.allOnButton );
            this.Controls.Add( this.cycleTest );
            this.Controls.Add( this.label2 );
            this.Controls.Add( this.label1 );
            this.Controls.Add( this.brightnessTrackBar );
            this.Controls.Add( this.messageListBox );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MinimizeBox = false;
            this.Name = "Module632MIPForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "632MIP";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.Module632MIPForm_FormClosing );
            this.Shown += new System.EventHandler( this.Module632MIPForm_Shown );
            ( ( System.ComponentModel.ISupportInitialize )( this.brightnessTrackBar ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }
    }
}
