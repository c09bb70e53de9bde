/*
 * Drives a USB-to-CAN adapter over a byte stream, using either a serial port or an FTDI device as
 * chosen by the static serialPortMode flag, at 500000 baud with RTS/CTS flow control. Init opens
 * the link, sets active, drains stale input with Flush, then sends the enable command; Close
 * disables the adapter and releases the handle. Commands and frames go out through WriteData.
 * Incoming bytes are pulled one at a time by ReadValue into receiveQueue, which Receive parses
 * into CAN frames or interrogate replies. serialPortMode must not change between Init and Close,
 * because Close, WriteData and ReadValue each branch on it.
 */
using System;
using Peak.Can.Basic;
using System.IO.Ports;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;

namespace CANcreate
{
    class HSCA
    {
        const int baudRate = 500000;
        /// <summary>
        /// Every send and read helper checks active; Init sets it before Flush and Enable so that
        /// those calls go through.
        /// </summary>
        public bool active = false;
        FTD2XX_NET.FTDI ftdi = null;
        SerialPort serialPort = null;
       
        Stopwatch receiveTimer = new Stopwatch();
        /// <summary>
        /// Holds bytes already read from the device but not yet consumed as a complete frame, so
        /// partial frames carry over between Receive calls.
        /// </summary>
        List<byte> receiveQueue = new List<byte>();
        /// <summary>
        /// Filled by the DataReceived event on a separate thread and drained by ReadValueSerial, so
        /// both lock on this list.
        /// </summary>
        List<byte> serialQueue = new List<byte>();
        public static bool serialPortMode = false;

        public HSCA()
        {
        }

        public bool Init()
        {
            if(serialPortMode)
                return InitSerial();
            else
                return InitFTDI();
        }
        public bool InitSerial()
        {
            try
            {
                // Any exception from creating or opening the port is reported to ErrorForm and
                // makes Init return false.
                serialPort = new SerialPort("COM21", baudRate, Parity.None, 8, StopBits.One);
                serialPort.Handshake = Handshake.RequestToSend;
                serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
                serialPort.Open();
                active = true;
                Flush();
                Enable(true);
            }
            catch(Exception e)
            {
                ErrorForm.AddMessage("Init 615UTC Error: " + e.Message);
                return false;
            }
            return true;
        }
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // The port is copied to a local after these checks so that Close setting serialPort to
            // null cannot fault the read; if the port closes mid-read, the
            // InvalidOperationException drops that batch.
            if (!active)
                return;
            SerialPort port = serialPort;
            if(port == null)
                return;
            if(!port.IsOpen)
                return;
            byte[] buffer;
            try
            {
                int count = port.BytesToRead;
                buffer = new byte[count];
                port.Read(buffer, 0, count);
            }
            catch(InvalidOperationException)
            {
                return;
            }
            lock(serialQueue)
            {
                serialQueue.AddRange(buffer);
            }
        }

        public bool InitFTDI()
        {
            ftdi = new FTD2XX_NET.FTDI();
            // Opens the first FTDI device found; on failure the status is reported and active
            // stays false.
            FTD2XX_NET.FTDI.FT_STATUS state = ftdi.OpenByIndex(0);
            if (state != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                ErrorForm.AddMessage("Init 615UTC Error: " + state.ToString());
                return false;
            }
            ftdi.SetBaudRate(baudRate);
            ftdi.SetDataCharacteristics(FTD2XX_NET.FTDI.FT_DATA_BITS.FT_BITS_8, FTD2XX_NET.FTDI.FT_STOP_BITS.FT_STOP_BITS_1,
                FTD2XX_NET.FTDI.FT_PARITY.FT_PARITY_NONE);
            ftdi.SetFlowControl(FTD2XX_NET.FTDI.FT_FLOW_CONTROL.FT_FLOW_RTS_CTS, 0, 0);
            // A short latency timer makes the driver return small replies, such as the one-byte
            // enable acknowledgement, quickly.
            ftdi.SetLatency(2); //2ms
            ftdi.SetTimeouts(1000, 1000); // read=1s, write=1s
            active = true;
            Flush();
            Enable(true);
            return true;
        }

        public bool Close()
        {
            Enable(false);
            if(serialPortMode)
            {
                if(serialPort != null)
                {
                    serialPort.Close();
                    serialPort.Dispose();
                    serialPort = null;
                }
            }
            else
            {
                if(ftdi != null)
                {
                    ftdi.Close();
                    ftdi = null;
                }
            }
            active = false;
            return true;
        }

        /// <summary>
        /// Returns true only if the first byte read within 250 ms equals 0x11, the command's own
        /// first byte. Any other byte is consumed and lost. Close calls this while active is still
        /// true.
        /// </summary>
        public bool Enable(bool state)
        {
            if(!active)
                return false;
            byte[] outBuf = new byte[4];
            outBuf[0] = 0x11;
            outBuf[1] = (byte)'Z';
            outBuf[2] = 0xC9;
            outBuf[3] = (byte)(state ? 1 : 0);
            WriteData(outBuf, 4);
            int input = ReadValueTime();
            if (input == -1)
                return false;            
            if (input != 0x11)
                return false;
            return true;
        }

        /// <summary>
        /// Returns null once the command is sent; the reply, which starts with 0x10, is later
        /// parsed by Receive through ReadInterrogateResponse.
        /// </summary>
        public string Interrogate()
        {
            if (!active)
                return "Not Connected";
            byte[] outBuf = new byte[4];
            outBuf[0] = 0x10;
            outBuf[1] = 0xA5;
            outBuf[2] = 0x9C;
            outBuf[3] = 0xD7;
            WriteData(outBuf, 4);
            // Response is read by regular read routine
            return null;
            
        }

        /// <summary>
        /// Returns false when the serial port is missing or closed, or when the FTDI status is not
        /// OK.
        /// </summary>
        public bool WriteData (byte[] buffer, int count)
        {
            if(serialPortMode)
            {
                if(serialPort == null)
                    return false;
                if(!serialPort.IsOpen)
                    return false;
                serialPort.Write(buffer, 0, count);
            }
            else
            {
                uint numBytesWritten = 0;
                FTD2XX_NET.FTDI.FT_STATUS state = ftdi.Write(buffer, count, ref numBytesWritten);
                if (state != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                    return false;
            }
            return true;

        }

        /// <summary>
        /// Packet layout: 0x20, the ID little-endian in bytes 1 to 4, the length, then the data.
        /// For example, ID 0x18FEF100 goes out as 00 F1 FE 18. Only 6 + Len bytes are written, so 8
        /// data bytes exactly fill the buffer. MsgType is not sent.
        /// </summary>
        public bool Transmit(TCLightMsg msg)
        {
            if (!active)
                return false;

            byte[] outBuf = new byte[14];
            outBuf[0] = 0x20;

            // ID
            outBuf[1] = (byte)(msg.ID);
            outBuf[2] = (byte)(msg.ID >> 8);
            outBuf[3] = (byte)(msg.ID >> 16);
            outBuf[4] = (byte)(msg.ID >> 24);
            outBuf[5] = msg.Len;
            for (int i = 0; i < msg.Len; i++)
                outBuf[6 + i] = msg.Data[i];
            WriteData(outBuf, 6 + msg.Len);
            return true;
        }

        /// <summary>
        /// For example, symbol 'T' with bytes 0x20 and 0x05 prints "T 20 05".
        /// </summary>
        public void WriteDebug(char symbol, byte[] buffer, int counter)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(symbol);
            for(int i = 0; i < counter; i++)
            {
                sb.AppendFormat(" {0:X2}", buffer[i]);
            }
            Console.WriteLine(sb.ToString());
        }

        public void ReadInterrogateResponse()
        {
            // Until all four bytes have arrived, they stay queued and Receive retries on later
            // calls. Byte 1 selects the ModuleInfo, and bytes 2 and 3 form the version: 10 xx 02
            // 05 shows "v2.5".
            if(receiveQueue.Count < 4)
                return;
            ShowReceiveBuffer("Interrogate");
            ModuleInfo info = ModuleInfo.Get((int)receiveQueue[1]);
            if (info == null)
                info = new ModuleInfo();
            string message = string.Format("USB To CAN interrogated as: {0} v{1}.{2}", info.description,
                receiveQueue[2], receiveQueue[3]);
            receiveQueue.RemoveRange(0, 4);
            // The bytes are removed before this blocking dialog, so the reply is not shown twice.
            MessageBox.Show(message, "Result", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void ShowReceiveBuffer(string label)
        {
        }

        /// <summary>
        /// First drains every available byte, then parses at most one item from the front of
        /// receiveQueue. Frames start with 0x30 (extended) or 0x31 (standard), followed by the ID
        /// in bytes 1 to 4 little-endian, the length in byte 5, then the data. Returns true only
        /// when a whole frame is present.
        /// </summary>
        public bool Receive(out TCLightMsg msg)
        {
            int input;

            // The out parameter must be set before any return, so callers get an empty message
            // whenever the result is false.
            msg = new TCLightMsg();

            while((input = ReadValue()) != -1)
            {
                receiveQueue.Add((byte)input);
            }

            if(receiveQueue.Count < 1)
                return false;

            TPCANMessageType msgType;

            switch(receiveQueue[0])
            {
                case 0x10: // read response
                    ReadInterrogateResponse();
                    return false;
                case 0x30:
                    msgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
                    break;
                case 0x31:
                    msgType = TPCANMessageType.PCAN_MESSAGE_STANDARD;
                    break;
                // Removing one byte at a time lets the parser resynchronise on the next 0x10, 0x30
                // or 0x31.
                default:
                    ShowReceiveBuffer("Unknown");
                    // Drop this character. No Valid Message
                    receiveQueue.RemoveAt(0);
                    return false;
            }
            if(receiveQueue.Count < 6)
                return false;
            // The length is capped at 8, so a length byte of 12 consumes only 8 data bytes, making
            // a 14-byte frame.
            int len = Math.Min(8, (int)receiveQueue[5]);
            if(receiveQueue.Count < 6 + len)
                return false;
            ShowReceiveBuffer("Receive");
            msg = new TCLightMsg();
            msg.MsgType = msgType;
            msg.ID = (uint)receiveQueue[1];
            msg.ID |= ((uint)receiveQueue[2] << 8);
            msg.ID |= ((uint)receiveQueue[3] << 16);
            msg.ID |= ((uint)receiveQueue[4] << 24);
            msg.Len = (byte)len;
            for (int i = 0; i < len; i++)
                msg.Data[i] = receiveQueue[6 + i];
            receiveQueue.RemoveRange(0, 6 + len);
            return true;
        }

        private int ReadValue()
        {
            if (!active)
                return -1;
            if(serialPortMode)
                return ReadValueSerial();
            else
                return ReadValueFTDI();
        }

        private int ReadValueSerial()
        {
            lock(serialQueue)
            {
                // Takes from the front so bytes leave in arrival order; returns -1 when the queue
                // is empty.
                if (serialQueue.Count == 0)
                    return -1;
                byte value = serialQueue[0];
                serialQueue.RemoveAt(0);
                return value;
            }
        }
        private int ReadValueFTDI()
        {
            if (ftdi == null)
                return -1;
            int input = -1;
            byte[] inBuf = new byte[1];
            FTD2XX_NET.FTDI.FT_STATUS state;
            uint nb = 0;
            // Checking the available count first keeps Read from blocking for up to the 1 s read
            // timeout; this returns -1 when nothing is waiting or on any error.
            state = ftdi.GetRxBytesAvailable(ref nb);
            if (state == FTD2XX_NET.FTDI.FT_STATUS.FT_OK && nb > 0)
            {
                state = ftdi.Read(inBuf, 1, ref nb);
                if (state == FTD2XX_NET.FTDI.FT_STATUS.FT_OK && nb == 1)
                    input = inBuf[0];
            }
            return input;
        }

        private int ReadValueTime()
        {
            if(!active)
                return -1;
            int	input = -1;
            receiveTimer.Restart();
            // Polls continuously without sleeping until a byte arrives or 250 ms pass, returning
            // -1 on timeout.
            while(input == -1 && receiveTimer.ElapsedMilliseconds < 250)
            {
                input = ReadValue();
            }
            receiveTimer.Stop();
            return input;
        }

        // Note: Interface seems to have trouble flushing the first time
        void Flush()
        {
            // Runs all 100 rounds even when the input is empty, so it takes at least about 100 ms.
            // Each round sleeps, then discards up to 1000 bytes, ending early when none remain.
            for (int j = 0; j < 100; j++)
            {
                System.Threading.Thread.Sleep(1);
                for (int i = 0; i < 1000; i++)
                {
                    if (ReadValue() == -1)
                        break;
                }
            }
        }
    }
}
