/*
 * Moves files between a local folder and a remote module over CAN, driven by a 20 ms Windows Forms
 * timer that runs on the UI thread. Each tick starts at most one queued copy job once the link has
 * been idle for queueDelayLimit ticks, drains up to 128 file-transfer messages, and sends up to 64
 * outgoing data packets. A transfer begins with a 7-byte command through SendFileCommand, whose
 * first byte selects the operation, and the name or path then goes out as data packets. Module
 * responses in ProcessMessage advance a write to its contents phase, or open a receive window
 * whose packets ProcessReceivedData reassembles. The transmit*, receive* and file* fields hold the
 * state of the one job in progress, which the timer and these handlers share.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Threading;

using Peak.Can.Basic;

namespace CANcreate
{
    public partial class ModuleFileForm : Form
    {
        /// <summary>
        /// Window size in bytes for packet addressing: 2048 standard CAN IDs (0x000 to 0x7FF) times
        /// 8 data bytes gives 16384. Outgoing data IDs wrap modulo this window, and incoming IDs
        /// are mapped back into it through receivePage0 and receivePage1.
        /// </summary>
        const int canBufferSize = 16384;

        /// <summary>
        /// Counted in timer ticks, so at the 20 ms interval the queue waits about 200 ms after the
        /// last activity before it starts another job.
        /// </summary>
        private const int queueDelayLimit = 10;

        private System.Windows.Forms.Timer updateTimer;
        private ListViewColumnSorter sourceSorter = new ListViewColumnSorter(3);
        private ListViewColumnSorter targetSorter = new ListViewColumnSorter(3);

        /// <summary>
        /// Receive state for the current FolderContents or ReadFileContents transfer.
        /// StartReceiveMode resets it, and ReceiveDataComplete clears expectedReceiveCount back to
        /// zero, which makes later data packets be ignored.
        /// </summary>
        private int receivedPackets;
        private int expectedReceiveCount;
        private int expectedReceivePackets;
        private ReceiveMode receiveMode;
        private List<byte> receiveBuffer = new List<byte>(65536);
        /// <summary>
        /// Byte offsets added to incoming indexes. receivePage0 applies to IDs below 0x400 (the
        /// first 8192 bytes of the window) and receivePage1 to IDs from 0x400 up.
        /// </summary>
        private int receivePage0;
        private int receivePage1;

        /// <summary>
        /// Outgoing bytes, sent 8 per packet from transmitIndex until it reaches transmitCount. A
        /// transmitCount of zero or a transmitMode of None means nothing is being sent.
        /// </summary>
        private byte[] transmitBuffer;
        private int transmitIndex;
        private int transmitCount;
        private TransmitMode transmitMode;

        /// <summary>
        /// Whole contents of the file being written to the module. The filePath built here is also
        /// where a file read from the module is saved.
        /// </summary>
        private byte[] fileBuffer;
        private int fileSize;
        private string filePath;
        private string fileName;

        /// <summary>
        /// Set only while SendFileCommand waits on CAN.SendFileCommand, so any timer tick in that
        /// window skips queue and message processing.
        /// </summary>
        private bool disableUpdate;
        private int queueDelay;
        private Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Names waiting to be copied. UpdateQueue takes one name at a time from the front, and
        /// handles every pending copy-to before any copy-from.
        /// </summary>
        private List<string> copyToFileList = new List<string>();
        private List<string> copyFromFileList = new List<string>();

        public ModuleFileForm()
        {
            InitializeComponent();
        }

        private void ModuleFileForm_Shown(object sender, EventArgs e)
        {
            // The timer is created on Shown rather than in the constructor, and it is stopped and
            // disposed in FormClosing.
            updateTimer = new System.Windows.Forms.Timer();
            updateTimer.Interval = 20;
            updateTimer.Tick += updateTimer_Tick;
            updateTimer.Start();

            // Init is called only when the shared connection is not already active, so reopening
            // the form does not reinitialise it.
            if( !Connect.active )
            {
                Connect.Init();
            }

            // Add columns to source and target list views.

            for( int i = 0; i < 2; i++ )
            {
                ListView listView = (i == 0) ? sourceListView : targetListView;
                // The three columns line up with the sub-items added later: the name as item text,
                // then size, then modified time.
                listView.Columns.Add( "File:", 320 );
                listView.Columns.Add( "Size:", 100, HorizontalAlignment.Right );
                listView.Columns.Add( "Modified:", 200, HorizontalAlignment.Right );
            }

            sourceListView.ListViewItemSorter = sourceSorter;
            targetListView.ListViewItemSorter = targetSorter;

            AddMessage( "Ready." );
        }

        /// <summary>
        /// With the Conditional attribute, calls to this method are compiled out of builds that do
        /// not define DEBUG.
        /// </summary>
        [Conditional( "DEBUG" )]
        private void DebugMessage( string format, params object[] args )
        {
            AddMessage( "DEBUG: " + String.Format( format, args ) );
        }

        private void AddMessage( string text )
        {
            // A null text is dropped without adding a line.
            if( text == null )
            {
                return;
            }

            messageListBox.Items.Add( text );

            // Maximum text lines is 128.

            if( messageListBox.Items.Count > 128 )
            {
                // Removes the oldest line, so at most 128 lines are kept.
                messageListBox.Items.RemoveAt( 0 );
            }

            // Select the last line to auto-scroll the message box.

            messageListBox.SelectedIndex = messageListBox.Items.Count - 1;
            // Selecting the last item scrolls it into view. Setting the index to -1 right
            // afterwards removes the highlight again.
            messageListBox.SelectedIndex = -1;
        }

        private void AddMessage( string format, params object[] args )
        {
            AddMessage( String.Format( format, args ) );
        }

        private void ModuleFileForm_Resize( object sender, EventArgs e )
        {
            // Measures the gaps in the current layout: between the source list and the centre
            // buttons, right of the target list, and between the path box and its browse button.
            // The resize keeps these gaps and only moves and stretches controls.
            int left = copyFromButton.Left - (sourceListView.Left + sourceListView.Width);
            int right = this.Width - (targetListView.Left + targetListView.Width);
            int space = sourceBrowseButton.Left - sourceFilePath.Right;

            // Centres both arrow buttons and then sizes the two lists around them symmetrically,
            // using the measured gap on each side.
            copyToButton.Left = (this.Width / 2) - (copyToButton.Width / 2);
            copyFromButton.Left = (this.Width / 2) - (copyFromButton.Width / 2);

            sourceListView.Width = copyFromButton.Left - left - sourceListView.Left;
            targetListView.Left = copyFromButton.Left + copyFromButton.Width + left;
            targetListView.Width = this.Width - right - targetListView.Left;

            targetFilePath.Left = targetListView.Left;

            sourceBrowseButton.Left = sourceListView.Left + sourceListView.Width - sourceBrowseButton.Width;

            sourceFilePath.Width = sourceBrowseButton.Left - sourceFilePath.Left - space;
            targetFilePath.Width = targetBrowseButton.Left - targetFilePath.Left - space;

            sourceRefreshButton.Left = sourceBrowseButton.Left;
        }

        private void interrogateButton_Click( object sender, EventArgs e )
        {
            // Adds a blank line to separate this result from earlier messages.
            AddMessage( " " );

            if( CAN.InterrogateModule() == false )
            {
                AddMessage( "Unable to interrogate module!" );
                return;
            }

            AddMessage( "Module Interrogated As: {0}", CAN.GetModuleDescription() );
        }

        private void updateTimer_Tick( object sender, EventArgs e )
        {
            // The countdown runs even while disableUpdate is set, so the idle delay still elapses
            // during a blocking command.
            if( queueDelay > 0 )
            {
                queueDelay--;
            }

            if( disableUpdate )
            {
                return;
            }

            // Runs before messages are read, so a job can be started on this tick and its first
            // packets sent by ProcessTransmitBuffer at the end of the same tick.
            UpdateQueue();

            // Receive messages from module.

            TCLightMsg msg;
            // Reads at most 128 messages per tick so the UI thread is not held indefinitely. Each
            // message received pushes back the start of the next queued job.
            for( int i = 0; i < 128; i++ )
            {
                if( Connect.ReceiveMessage( out msg, QueueType.FileTransfer ) == false )
                {
                    break;
                }

                ProcessMessage( msg );
                queueDelay = queueDelayLimit;
            }

            // Send messages to module.

            ProcessTransmitBuffer();
        }

        /// <summary>
        /// Fills the list with zeros up to index so that packets arriving out of order can be
        /// stored at their own position. For example, a write at index 10 into an empty list first
        /// adds 11 zeros.
        /// </summary>
        private void SetFileReceiveBuffer( int index, byte value )
        {
            while( receiveBuffer.Count < index + 1 )
            {
                receiveBuffer.Add( 0 );
            }

            receiveBuffer[index] = value;
        }

        private void ProcessMessage( TCLightMsg msg )
        {
            // Received data packet.

            if( msg.ID <= 0x7FF )
            {
                // Every ID from 0 to 0x7FF is treated as file data here. The command-ID check
                // below is a separate test, so a single message can go through both paths.
                ProcessReceivedData( msg );
            }

            // Handle response packet.

            if ( msg.ID == CAN.commandID )
            {
                // Only replies whose first byte is 0xC2 are decoded, and the second byte gives the
                // Response code.
                if ( msg.Data[0] == 0xC2 )
                {
                    Response response = (Response)msg.Data[1];

                    switch ( response )
                    {
                        case Response.ReadyForContents:
                            // The module has accepted the file name, so the file contents are
                            // queued for sending next.
                            SendWriteFileContents();
                            break;

                        case Response.WriteComplete:
                            WriteComplete();
                            break;

                        case Response.ReadFile:
                            break;

                        case Response.SendFileContents:
                            // The module reports the file size, which opens a receive window for
                            // the contents.
                            SendReadFileContents( msg );
                            break;

                        case Response.SendRemotePath:
                            break;

                        case Response.InvalidPath:
                            AddMessage( "Invalid path." );
                            break;

                        case Response.UnableToWrite:
                            AddMessage( "Unable to write file." );
                            break;
                    }
                }
            }
        }

        private void ProcessReceivedData( TCLightMsg msg )
        {
            // Data packets that arrive while no receive is active are dropped, but still count as
            // activity in updateTimer_Tick.
            if ( expectedReceiveCount == 0 )
            {
                return;
            }

            int messageId = (int)msg.ID;
            // The ID gives the packet's byte offset within the 16384-byte window. The page offset
            // below then places it within the whole transfer.
            int messageIndex = messageId * 8;

            receivedPackets++;

            if ( messageId < 0x400 )
            {
                messageIndex += receivePage0;

                // The pages advance halfway through the opposite half of the window. Example: at
                // the start both pages are 0. A packet with ID 0x600 (byte 12288) sets
                // receivePage0 to 16384, so the wrapped ID 0x000 maps to byte 16384. Then ID 0x200
                // sets receivePage1 to 16384, so ID 0x400 maps to 8192 + 16384 = 24576.
                if ( messageId >= 0x200 && messageId < 0x300 &&
                    receivePage1 != receivePage0 )
                {
                    receivePage1 = receivePage0;
                }
            }
            else
            {
                messageIndex += receivePage1;

                if ( messageId >= 0x600 && messageId < 0x700 &&
                    receivePage0 != receivePage1 + canBufferSize )
                {
                    receivePage0 = receivePage1 + canBufferSize;
                }
            }

            // Progress is a percentage of packets received. For example, 30 of 120 packets gives
            // 25.
            Global.SetProgressBarFast( progressBar, (receivedPackets * 100) / expectedReceivePackets );

            // Takes the smaller of the declared length and the data array length, so a bad Len
            // cannot read past the array.
            int length = Math.Min( (int)msg.Len, msg.Data.Length );

            for ( int j = 0; j < length; j++ )
            {
                int index = messageIndex + j;

                // An index outside the expected range ends the receive immediately. The packet
                // count check in ReceiveDataComplete then decides whether the data is used.
                if ( index < 0 || index >= expectedReceiveCount )
                {
                    ReceiveDataComplete();
                    return;
                }

                SetFileReceiveBuffer( index, msg.Data[j] );

                // The receive ends as soon as the last expected byte is stored. This holds even if
                // that packet was not the last one to arrive.
                if ( index + 1 >= expectedReceiveCount )
                {
                    ReceiveDataComplete();
                    return;
                }
            }
        }

        private void ReceiveDataComplete()
        {
            // Fewer packets than expected means some were lost. In that case the data is reported
            // and discarded rather than dispatched.
            if ( receivedPackets < expectedReceivePackets )
            {
                AddMessage( "Error: Only received {0:n0} of {1:n0} packets! ({2}%)",
                    receivedPackets, expectedReceivePackets,
                    (receivedPackets * 100) / expectedReceivePackets );
            }
            else
            {
                // Pads the buffer to the full expected size. This matters when the final bytes
                // came in before earlier positions were filled, or when the count is zero.
                while ( receiveBuffer.Count < expectedReceiveCount )
                {
                    receiveBuffer.Add( 0 );
                }

                switch ( receiveMode )
                {
                    case ReceiveMode.FolderContents:
                        ProcessFolderContents();
                        break;

                    case ReceiveMode.ReadFileContents:
                        ProcessFileContents();
                        break;
                }
            }

            // Clearing both fields here ends the transfer whether it succeeded or not, which lets
            // UpdateQueue start the next job.
            expectedReceiveCount = 0;
            receiveMode = ReceiveMode.None;
        }

        private void ProcessFolderContents()
        {
            // Clear target list view.

            targetListView.Items.Clear();

            // Put parsed file list entries into a list.

            List<string> fileList = new List<string>();
            StringBuilder s = new StringBuilder();

            // The listing is a run of fields, each ending in '|'. Any text after the last '|' is
            // never added to the list.
            for ( int i = 0; i < expectedReceiveCount; i++ )
            {
                char c = (char)receiveBuffer[i];

                if ( c == '|' )
                {
                    fileList.Add( s.ToString() );
                    s.Clear();
                }
                else
                {
                    s.Append( c );
                }
            }

            // Parse file list entries and put them into list view.

            for ( int i = 0; i < fileList.Count; i += 3 )
            {
                ListViewItem item = new ListViewItem( fileList[i] );

                if ( i + 1 < fileList.Count )
                {
                    // The raw size is kept in Tag alongside the formatted text. The remote
                    // modified text is shown as received, with no Tag.
                    long length = Global.Atol( fileList[i + 1] );
                    var sub = new ListViewItem.ListViewSubItem(
                        item, FormatFileSize( length ) );
                    sub.Tag = length;
                    item.SubItems.Add( sub );
                }

                if ( i + 2 < fileList.Count )
                {
                    var sub = new ListViewItem.ListViewSubItem(
                        item, fileList[i + 2] );
                    item.SubItems.Add( sub );
                }

                targetListView.Items.Add( item );
            }

            // Sort the items in the target list view using the column
            // sorter data for the selected column.

            targetListView.Sort();
        }

        private void ShowReceivedData()
        {
            // Reads the received bytes as single-byte characters up to the first zero byte or the
            // expected count.
            StringBuilder s = new StringBuilder();

            for ( int i = 0; i < expectedReceiveCount; i++ )
            {
                byte value = receiveBuffer[i];

                if ( value == 0 )
                {
                    break;
                }

                s.Append( (char)value );
            }

            AddMessage( s.ToString() );
        }

        private void sourceBrowseButton_Click( object sender, EventArgs e )
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Title = "Source File Path";
            openFileDialog.FileName = sourceFilePath.Text;
            openFileDialog.Filter = "All Files|*.*";

            // Any error from an unusable InitialDirectory is swallowed, and the dialog still
            // opens.
            if ( String.IsNullOrWhiteSpace( sourceFilePath.Text ) )
            {
                try
                {
                    openFileDialog.InitialDirectory = Application.StartupPath;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    openFileDialog.InitialDirectory = sourceFilePath.Text;
                }
                catch
                {
                }
            }

            if ( openFileDialog.ShowDialog() != DialogResult.OK )
            {
                return;
            }

            // Only the folder of the chosen file is kept, because the source list always shows a
            // whole directory.
            sourceFilePath.Text = Path.GetDirectoryName( openFileDialog.FileName );
            RefreshSourceFiles();
        }

        private void targetBrowseButton_Click( object sender, EventArgs e )
        {
        }

        public void RefreshSourceFiles()
        {
            string pathName = sourceFilePath.Text;
            string[] fileEntries = null;

            try
            {
                // Failures such as a missing or invalid folder are reported in the message box. In
                // that case the current list is left unchanged.
                fileEntries = Directory.GetFiles( pathName );
            }
            catch ( Exception e )
            {
                AddMessage( " " );
                AddMessage( e.Message );
                return;
            }

            sourceListView.Items.Clear();

            foreach ( string fileName in fileEntries )
            {
                ListViewItem item = new ListViewItem( Path.GetFileName( fileName ) );
                FileInfo fileInfo = new FileInfo( fileName );

                var sub1 = new ListViewItem.ListViewSubItem(
                    item, FormatFileSize( fileInfo.Length ) );
                // The size and the LastWriteTime ticks are kept in Tag as numbers next to the
                // formatted text.
                sub1.Tag = fileInfo.Length;
                item.SubItems.Add( sub1 );

                var sub2 = new ListViewItem.ListViewSubItem(
                    item, FormatDate( fileInfo.LastWriteTime ) );
                sub2.Tag = fileInfo.LastWriteTime.Ticks;
                item.SubItems.Add( sub2 );

                sourceListView.Items.Add( item );
            }
        }

        private string FormatFileSize( long length )
        {
            return String.Format( "{0:n0}", length );
        }

        private string FormatDate( DateTime date )
        {
            return String.Format( "{0} {1}",
                date.ToShortDateString(), date.ToShortTimeString() );
        }

        private void sourceFilePath_Leave( object sender, EventArgs e )
        {
            RefreshSourceFiles();
        }

        private void sourceFilePath_KeyPress( object sender, KeyPressEventArgs e )
        {
            // Enter refreshes right away. Leaving the box refreshes as well, through the Leave
            // handler.
            if ( e.KeyChar == '\r' )
            {
                RefreshSourceFiles();
            }
        }

        private void sourceListView_ColumnClick( object sender, ColumnClickEventArgs e )
        {
            sourceSorter.ClickColumn( e.Column );
            sourceListView.Sort();
        }

        private void enableButton_Click( object sender, EventArgs e )
        {
            SetEnableFileTransfers( true );
        }

        private void disableButton_Click( object sender, EventArgs e )
        {
            SetEnableFileTransfers( false );
        }

        private bool SetEnableFileTransfers( bool state )
        {
            // Command 1 enables or disables transfers. Byte 1 is 1 for enable and 0 for disable,
            // and the other bytes stay zero.
            byte[] data = new byte[7];

            data[0] = 1;
            data[1] = (byte)(state ? 1 : 0);

            AddMessage( "" );

            if ( SendFileCommand( data ) == false )
            {
                AddMessage( "No response sending {0} command.", state ? "enable" : "disable" );
                return false;
            }

            AddMessage( "Success {0} file transfers.",
                state ? "enabling" : "disabling" );

            return true;
        }

        private void sourceRefresh_Click( object sender, EventArgs e )
        {
            RefreshSourceFiles();
        }

        private void targetRefresh_Click( object sender, EventArgs e )
        {
            RefreshTargetFiles();
        }

        private void RefreshTargetFiles()
        {
            // Command 2 asks the module for its folder listing.
            byte[] data = new byte[7];

            data[0] = 2;
            data[1] = 0;

            AddMessage( "" );

            if ( SendFileCommand( data ) == false )
            {
                AddMessage( "No response sending refresh command." );
                return;
            }

            // After the call, bytes 1 to 4 of the same array are read as a little-endian byte
            // count. For example, bytes 0x10, 0x27, 0, 0 give 10000.
            int count = data[1] |
                (data[2] << 8) |
                (data[3] << 16) |
                (data[4] << 24);

            StartReceiveMode( ReceiveMode.FolderContents, count );
        }

        private void StartReceiveMode( ReceiveMode mode, int count )
        {
            // The upper bound keeps count + 7 below int overflow when the packet count is rounded
            // up.
            if ( count < 0 || count > int.MaxValue - 7 )
            {
                AddMessage( "Invalid receive size: {0:n0} bytes.", count );
                expectedReceiveCount = 0;
                receiveMode = ReceiveMode.None;
                return;
            }

            receiveMode = mode;
            expectedReceiveCount = count;
            // Rounds up to whole 8-byte packets. For example, 20 bytes needs 3 packets.
            expectedReceivePackets = (expectedReceiveCount + 7) / 8;

            receivedPackets = 0;
            receivePage0 = 0;
            receivePage1 = 0;
            AddMessage( "expectedReceiveCount = {0:n0} bytes  ({1:n0} packets)",
                expectedReceiveCount, expectedReceivePackets );

            // A zero-byte transfer gets no data packets, so it completes here. With 0 of 0 packets
            // it counts as success, so an empty listing clears the target list and an empty file
            // is written.
            if ( expectedReceiveCount == 0 )
            {
                ReceiveDataComplete();
            }
        }

        private void targetListView_ColumnClick( object sender, ColumnClickEventArgs e )
        {
            targetSorter.ClickColumn( e.Column );
            targetListView.Sort();
        }

        private void copyToButton_Click( object sender, EventArgs e )
        {
            // This only queues names, and duplicates are allowed. UpdateQueue starts each copy
            // later, one at a time.
            foreach ( ListViewItem item in sourceListView.SelectedItems )
            {
                copyToFileList.Add( item.Text );
            }
        }

        private void copyFromButton_Click( object sender, EventArgs e )
        {
            foreach ( ListViewItem item in targetListView.SelectedItems )
            {
                copyFromFileList.Add( item.Text );
            }
        }

        private bool StartFileTransfer( string fileName )
        {
            AddMessage( "" );
            AddMessage( "Starting write of {0}...", fileName );
            stopwatch.Restart();

            this.fileName = fileName;
            // Joins the source folder and the name with a backslash.
            filePath = String.Format( "{0}\\{1}", sourceFilePath.Text, fileName );

            fileBuffer = null;
            fileSize = 0;

            try
            {
                FileStream fileStream = new FileStream( filePath, FileMode.Open, FileAccess.Read );
                // The length is cast to int, and the four size bytes sent below hold those 32 bits
                // in little-endian order.
                fileSize = (int)fileStream.Length;
                fileBuffer = new byte[fileSize];
                fileStream.Read( fileBuffer, 0, fileSize );
                fileStream.Close();
            }
            catch ( Exception e )
            {
                AddMessage( "Error reading file:" );
                AddMessage( e.Message );
                return false;
            }

            AddMessage( "Opened file of size {0:n0} bytes.", fileSize );

            byte[] data = new byte[7];

            // Command 3 starts a write. Byte 1 is the name length, and bytes 2 to 5 are the file
            // size, lowest byte first.
            data[0] = 3;
            data[1] = (byte)fileName.Length;
            data[2] = (byte)(fileSize >> 0);
            data[3] = (byte)(fileSize >> 8);
            data[4] = (byte)(fileSize >> 16);
            data[5] = (byte)(fileSize >> 24);
            data[6] = 0;

            if ( SendFileCommand( data ) == false )
            {
                AddMessage( "No response sending write file command." );
                return false;
            }

            // Once the command is accepted, the name is sent as data packets. Each char is
            // narrowed to its low byte.
            transmitIndex = 0;
            transmitCount = fileName.Length;
            transmitMode = TransmitMode.SendFileNameForWrite;
            transmitBuffer = new byte[fileName.Length];

            for ( int i = 0; i < fileName.Length; i++ )
            {
                transmitBuffer[i] = (byte)fileName[i];
            }

            return true;
        }

        private bool SendFileCommand( byte[] data )
        {
            // Resetting queueDelay stops a queued job from starting right after the command
            // returns.
            queueDelay = queueDelayLimit;
            disableUpdate = true;

            bool success = CAN.SendFileCommand( data );

            disableUpdate = false;
            return success;
        }

        private void SendWriteFileContents()
        {
            AddMessage( "Received response, sending file contents..." );

            // The file buffer is sent in place. WriteComplete, or reaching the end of the buffer,
            // resets the transmit state.
            transmitIndex = 0;
            transmitCount = fileSize;
            transmitMode = TransmitMode.WriteFileContents;
            transmitBuffer = fileBuffer;
        }

        private void ProcessTransmitBuffer()
        {
            if ( transmitCount == 0 )
            {
                return;
            }

            if ( transmitMode == TransmitMode.None )
            {
                return;
            }

            // Send up to 64 messages of 8 bytes each.

            int count;
            bool slow = slowTransferCheckBox.Checked;
            // Time of the last send in this tick. Because it starts at 0, the first packet of each
            // tick only waits until the stopwatch passes 20 ms.
            double lastMs = 0;

            if ( slow && !stopwatch.IsRunning )
            {
                stopwatch.Start();
            }

            for ( count = 0; count < 64; count++ )
            {
                // Length of data for this message.

                int dataLength = Math.Min( 8, transmitCount - transmitIndex );
                if ( dataLength <= 0 )
                {
                    break;
                }

                if( slow )
                {
                    // In slow mode this busy-waits about 20 ms between packets on the UI thread. A
                    // full tick of 64 packets can therefore block for about 1.3 s.
                    while( stopwatch.Elapsed.TotalMilliseconds < lastMs + 20 )
                    {
                        Thread.Sleep( 0 );
                    }
                }

                TCLightMsg msg = new TCLightMsg();

                msg.MsgType = TPCANMessageType.PCAN_MESSAGE_STANDARD;
                // The ID is the packet's 8-byte slot within the 16384-byte window. For example,
                // transmitIndex 16392 wraps to ID 1, which the receiver maps using its page
                // offsets.
                msg.ID = (uint)(transmitIndex % canBufferSize) / 8;
                msg.Len = (byte)dataLength;

                for( int i = 0; i < dataLength; i++ )
                {
                    msg.Data[i] = transmitBuffer[transmitIndex + i];
                }

                // If a send fails, the loop stops and transmitIndex is not advanced, so the next
                // tick retries the same packet.
                if( !Connect.TransmitMessage( msg ) )
                {
                    break;
                }

                if( slow )
                {
                    lastMs = stopwatch.Elapsed.TotalMilliseconds;
                }

                // Advances by 8 even after a short final packet. With a count of 20, for example,
                // the index ends at 24.
                transmitIndex += 8;
            }

            Global.SetProgressBarFast( progressBar, (transmitIndex * 100) / transmitCount );

            // Uses >= because the index can go past the count. Ending the mode here lets
            // UpdateQueue proceed.
            if ( transmitIndex >= transmitCount )
            {
                AddMessage( "Transmit buffer complete. {0}", transmitMode );
                transmitCount = 0;
                transmitMode = TransmitMode.None;
            }
        }

        private void ModuleFileForm_FormClosing( object sender, FormClosingEventArgs e )
        {
            if ( updateTimer != null )
            {
                // Stopping the timer ensures no later tick runs while the form is being torn down.
                updateTimer.Stop();
                updateTimer.Dispose();
                updateTimer = null;
            }
        }

        private void WriteComplete()
        {
            stopwatch.Stop();
            AddMessage( "Write file complete successfully." );
            AddMessage( "Transfer time: {0:0.00}s", stopwatch.Elapsed.TotalSeconds );

            // Clears the transmit state even if sending has not reached the end of the buffer.
            transmitCount = 0;
            transmitIndex = 0;
            transmitMode = TransmitMode.None;
        }

        private bool StartFileReceive( string fileName )
        {
            AddMessage( "" );
            AddMessage( "Starting read of {0}...", fileName );
            stopwatch.Restart();

            this.fileName = fileName;
            filePath = String.Format( "{0}\\{1}", sourceFilePath.Text, fileName );

            fileBuffer = null;
            fileSize = 0;

            byte[] data = new byte[7];

            // Command 6 starts a read. Byte 1 is the name length, and the name then follows as
            // data packets.
            data[0] = 6;
            data[1] = (byte)fileName.Length;
            data[2] = 0;
            data[3] = 0;
            data[4] = 0;
            data[5] = 0;
            data[6] = 0;

            if ( SendFileCommand( data ) == false )
            {
                AddMessage( "No response sending read file command." );
                return false;
            }

            transmitIndex = 0;
            transmitCount = fileName.Length;
            transmitMode = TransmitMode.SendFileNameForRead;
            transmitBuffer = new byte[fileName.Length];

            for ( int i = 0; i < fileName.Length; i++ )
            {
                transmitBuffer[i] = (byte)fileName[i];
            }

            return true;
        }

        private void SendReadFileContents( TCLightMsg msg )
        {
            // The size is taken from bytes 2 to 5 in little-endian order. This local value hides
            // the fileSize field, which stays zero during a read.
            int fileSize = msg.Data[2] |
                (msg.Data[3] << 8) |
                (msg.Data[4] << 16) |
                (msg.Data[5] << 24);

            AddMessage( "Reading a file of size {0:n0}.", fileSize );
            StartReceiveMode( ReceiveMode.ReadFileContents, fileSize );
        }

        private void ProcessFileContents()
        {
            // Only called after every expected packet arrived. The buffer is written to filePath,
            // which points into the source folder, replacing any existing file.
            stopwatch.Stop();
            AddMessage( "Receive file complete." );
            AddMessage( "Transfer time: {0:0.00}s", stopwatch.Elapsed.TotalSeconds );

            try
            {
                FileStream fileStream = new FileStream(
                    filePath, FileMode.Create, FileAccess.Write );
                fileStream.Write( receiveBuffer.ToArray(),
                    0, expectedReceiveCount );
                fileStream.Close();
            }
            catch ( Exception e )
            {
                AddMessage( "Error writing file:" );
                AddMessage( e.Message );
            }

            // Refreshes the source list so the newly received file appears.
            RefreshSourceFiles();
        }

        private void UpdateQueue()
        {
            // Don't do anything if we're already transmitting or receiving.

            if ( transmitMode != TransmitMode.None )
            {
                // Keeps resetting the delay while a job is active. This way the next job waits the
                // full queueDelayLimit ticks after the current one ends.
                queueDelay = queueDelayLimit;
                return;
            }

            if ( receiveMode != ReceiveMode.None )
            {
                queueDelay = queueDelayLimit;
                return;
            }

            if ( queueDelay > 0 )
            {
                return;
            }

            // Do we have any files left to copy to target?

            if ( copyToFileList.Count > 0 )
            {
                // Jobs are taken first-in first-out.
                string fileName = copyToFileList[0];
                copyToFileList.RemoveAt( 0 );
                StartFileTransfer( fileName );
                return;
            }

            // Do we have any files left to copy from target?

            if ( copyFromFileList.Count > 0 )
            {
                string fileName = copyFromFileList[0];
                copyFromFileList.RemoveAt( 0 );
                StartFileReceive( fileName );
                return;
            }
        }

        private void setRemotePathButton_Click( object sender, EventArgs e )
        {
            SetRemoteHostPath( targetFilePath.Text );
        }

        private bool SetRemoteHostPath( string pathName )
        {
            // Remove trailing delimiter.

            pathName = pathName.TrimEnd( new char[] { '/' } );

            byte[] data = new byte[7];

            // Command 8 sets the remote path. Byte 1 is the path length, and the path then follows
            // as data packets, each char narrowed to its low byte.
            data[0] = 8;
            data[1] = (byte)pathName.Length;
            data[2] = 0;
            data[3] = 0;
            data[4] = 0;
            data[5] = 0;
            data[6] = 0;

            if ( SendFileCommand( data ) == false )
            {
                AddMessage( "No response sending set remote path command." );
                return false;
            }

            transmitIndex = 0;
            transmitCount = pathName.Length;
            transmitMode = TransmitMode.SendRemotePath;
            transmitBuffer = new byte[pathName.Length];

            for ( int i = 0; i < pathName.Length; i++ )
            {
                transmitBuffer[i] = (byte)pathName[i];
            }

            return true;
        }
    }
}
