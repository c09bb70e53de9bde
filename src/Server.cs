/*
 * Bridges TCP clients and a CAN connection by exchanging newline-terminated ASCII hex lines. A
 * background thread accepts connections on a fixed port and adds Client objects to clientList,
 * which every method locks through Monitor on the list itself. Update is called repeatedly: it
 * pulls queued Server messages from Connect and runs each active client, removing clients that go
 * inactive. SendMessage encodes a frame for every client, while ProcessTcpReceive splits received
 * bytes into lines for ProcessCommand, which transmits a frame or, for lines starting with 'C',
 * reconnects at a new speed. Init must run first; Close stops the listener and waits for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;
using Peak.Can.Basic;

namespace CANcreate
{
    static class Server
    {
        public const int serverPort = 42360;
        /// <summary>
        /// Largest encoded frame: 'R', 8 ID digits, 1 length digit, 16 data digits, CR and LF,
        /// which is 1 + 8 + 1 + 16 + 2 = 28 bytes.
        /// </summary>
        public const int packetSize = 28;

        public static TcpListener serverSocket = null;
        public static List<Client> clientList = new List<Client>();

        public static bool shutdown = false;
        /// <summary>
        /// Written by the listener thread and polled by Close on another thread, hence volatile.
        /// </summary>
        public static volatile bool shutdownComplete = true;
        public static bool active = false;

        static Thread listenThread;
        static Stopwatch updateStopwatch = new Stopwatch();
        public static bool anyConnection
        {
            get
            {
                // Returns without taking the lock while the server is inactive.
                if (!active)
                    return false;

                bool returnVal = false;
                try
                {
                    Monitor.Enter(clientList);
                    if (clientList.Count > 0)
                        returnVal = true;
                }
                finally
                {
                    Monitor.Exit(clientList);
                }
                return returnVal;
            }
        }

        public static void Init()
        {
            if (active) return;
            // The server stays inactive while Connect.enableForceChannel is set.
            if (Connect.enableForceChannel) return;

            shutdown = false;
            shutdownComplete = false;
            active = true;

            serverSocket = new TcpListener(IPAddress.Any, serverPort);

            listenThread = new Thread(new ThreadStart(ListenForClients));
            listenThread.Name = "ListenThread";
            // A background thread does not keep the process alive on exit.
            listenThread.IsBackground = true;
            listenThread.Start();

            Global.AddMessage("Server initialized on port {0}.", serverPort);
        }

        private static void ListenForClients()
        {
            shutdownComplete = false;

            try
            {
                // If Start throws, for example because the port is taken, shutdownComplete is set
                // so Close does not wait its full timeout.
                serverSocket.Start();
            }
            catch (Exception e)
            {
                ErrorForm.AddMessage("Unable to listen for connections:");
                ErrorForm.AddMessage(e.Message);
                shutdownComplete = true;
                return;
            }

            while (!shutdown)
            {
                // Pending is polled with a 1 ms sleep instead of blocking in AcceptTcpClient, so
                // the loop can see the shutdown flag.
                if (serverSocket.Pending() == false)
                {
                    Thread.Sleep(1);
                    continue;
                }

                TcpClient tcpClient = serverSocket.AcceptTcpClient();

                Client newClient = CreateClient(tcpClient);
                // The description is set after CreateClient has already added the client to the
                // shared list.
                newClient.description = tcpClient.Client.RemoteEndPoint.ToString();

                Global.AddMessage("Connection formed on {0}.", newClient.description);
            }

            serverSocket.Stop();
            serverSocket = null;

            shutdownComplete = true;
        }

        public static void Close()
        {
            shutdown = true;
            // One last Update pass runs while active is still true, before the flag is cleared.
            Update();
            active = false;

            int attempt;
            for (attempt = 0; attempt < 500; attempt++)
            {
                if (shutdownComplete == true)
                    break;

                Thread.Sleep(1);
            }

            // The loop ends with attempt equal to 500 only when it never saw shutdownComplete,
            // about 500 ms of 1 ms sleeps.
            if (attempt == 500)
                Global.ShowErrorWindow("CANcreate Server:\n\nUnable to shutdown listen thread!");
        }

        public static Client CreateClient(TcpClient tcpClient)
        {
            Client client;
            try
            {
                Monitor.Enter(clientList);
                client = new Client(tcpClient);
                // The index is the list count at insertion; after RemoveAt in Update it can stop
                // matching the client's position.
                client.index = clientList.Count;
                client.Init();
                clientList.Add(client);
            }
            finally
            {
                Monitor.Exit(clientList);
            }
            return client;
        }

        public static void Update()
        {
            if (!active)
                return;

            updateStopwatch.Restart();

            // Each call loops for about 20 ms, alternating queue draining and client updates.
            while (updateStopwatch.ElapsedMilliseconds < 20)
            {
                if (Connect.active)
                {
                    TCLightMsg msg;

                    // At most 128 messages per pass; stops at the first empty read.
                    for (int c = 0; c < 128; c++)
                    {
                        if (!Connect.ReceiveMessage(out msg, QueueType.Server))
                            break;
                    }
                }

                try
                {
                    Monitor.Enter(clientList);

                    for (int c = 0; c < clientList.Count; c++)
                    {
                        Client client = clientList[c];

                        if (client.active)
                            client.Update();

                        if (!client.active)
                        {
                            clientList.RemoveAt(c);
                            // Stepping back revisits index c, which now holds the element shifted
                            // down by RemoveAt.
                            c--;
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(clientList);
                }

                // Yields the rest of the time slice without pausing the 20 ms loop.
                Thread.Sleep(0);
            }
        }

        public static void SendMessage(TCLightMsg msg)
        {
            if (!active)
                return;

            // Example: ID 0x123, Len 2, Data AB 01 gives "R00000123" + "2" + "AB01" + CR LF, 16
            // bytes sent.
            byte[] buffer = new byte[packetSize];

            buffer[0] = (byte)'R';

            UIntToBuffer(msg.ID, 8, buffer, 1);

            // A single character carries the length, which fits because Len is at most 8.
            buffer[9] = (byte)('0' + msg.Len);

            int position = 10;
            for (int c = 0; c < msg.Len; c++)
            {
                UIntToBuffer(msg.Data[c], 2, buffer, position);
                position += 2;
            }

            buffer[position++] = (byte)'\r';
            buffer[position++] = (byte)'\n';

            SendPacketToAllClients(buffer, 0, position);
        }

        private static void SendPacketToAllClients(byte[] buffer, int offset, int size)
        {
            try
            {
                Monitor.Enter(clientList);

                foreach (Client client in clientList)
                {
                    client.WriteBuffer(buffer, offset, size);
                }
            }
            finally
            {
                Monitor.Exit(clientList);
            }
        }

        /// <summary>
        /// Runs each complete line in buffer[0..count) and moves the bytes after the last handled
        /// newline to the front, returning how many remain. Example: "R000001232AB01\nR00" with
        /// count 18 has its newline at i = 14, so movedBytes = 18 - 14 - 1 = 3, "R00" is copied to
        /// the front and 3 is returned. With no newline the buffer is unchanged and count is
        /// returned.
        /// </summary>
        public static int ProcessTcpReceive(byte[] buffer, int count)
        {
            int c;
            int i;
            char x;
            int movedBytes = count;
            StringBuilder commandBuilder = new StringBuilder();

            for (i = 0; i < count; i++)
            {
                x = (char)buffer[i];

                if (x == '\r')
                {
                    continue;
                }
                else if (x == '\n')
                {
                    if (commandBuilder.Length > 0)
                    {
                        ProcessCommand(commandBuilder);
                        // Counts the bytes after this newline, which are still unconsumed.
                        movedBytes = count - i - 1;
                        commandBuilder.Clear();
                    }
                    continue;
                }
                else
                {
                    commandBuilder.Append(x);
                }
            }

            if (count != movedBytes)
            {
                if (movedBytes > 0)
                {
                    int start = count - movedBytes;
                    for (c = 0; c < movedBytes; c++)
                    {
                        buffer[c] = buffer[c + start];
                    }
                }

                count = movedBytes;
            }

            return count;
        }

        public static void ProcessCommand(StringBuilder command)
        {
            if (command.Length == 0)
                return;

            // A line starting with 'C' is a speed change, not a frame.
            if (command[0] == 'C')
            {
                ProcessConnect(command);
                return;
            }

            // Fewer than 10 characters cannot hold the 8-digit ID and length digit; the first
            // character is not checked beyond not being 'C'.
            if (command.Length < 10) return;

            TCLightMsg msg = new TCLightMsg();
            msg.MsgType = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
            msg.ID = BufferToUInt(command, 1, 8);
            // IDs up to 2047 (0x7FF, the 11-bit maximum) are sent as standard frames, larger ones
            // as extended.
            if (msg.ID <= 2047)
                msg.MsgType = TPCANMessageType.PCAN_MESSAGE_STANDARD;

            msg.Len = (byte)BufferToUInt(command, 9, 1);
            if (msg.Len < 0)
                msg.Len = 0;
            // A hex length digit can reach 15, so it is capped at the 8-byte CAN data limit.
            if (msg.Len > 8)
                msg.Len = 8;

            int offset;
            for (int c = 0; c < msg.Len; c++)
            {
                offset = 10 + c * 2;

                // Stops when the line ends before a full pair of digits for this byte.
                if (command.Length < offset + 2)
                    break;

                msg.Data[c] = (byte)BufferToUInt(command, 10 + c * 2, 2);
            }

            // Up to 10 attempts 50 ms apart, with ResetIfError before each, so a failing transmit
            // blocks the caller for about 450 ms.
            int transmitRetry = 0;

            while (true)
            {
                Connect.ResetIfError();

                if (Connect.TransmitMessage(msg))
                    return;

                transmitRetry++;

                if (transmitRetry >= 10)
                {
                    Global.AddMessage("Server transmit message failed!  Deadman exceeded!");
                    return;
                }
                
                Thread.Sleep(50);
            }
        }

        static void ProcessConnect(StringBuilder builder)
        {
            // Everything after 'C' is the speed, e.g. "C500" gives "500" for Global.Atoi.
            string speedStr = builder.ToString().Substring(1);
            int speed = Global.Atoi(speedStr);
            if (speed <= 0)
                return;

            // The old connection is closed before the new speed is stored and Init reconnects with
            // it.
            Connect.Close(false);
            Settings.connectionSpeed = speed;
            Connect.Init();
            Program.mainForm.UpdateConnectIndicators();
        }

        public static void UIntToBuffer(uint value, int digits, byte[] buffer, int offset)
        {
            for (int c = 0; c < digits; c++)
            {
                // Takes 4-bit groups from most to least significant; value 0x1A3 with 8 digits
                // gives "000001A3", and bits beyond digits * 4 are dropped.
                uint digit = ((value >> (((digits - c - 1) * 4)))) & 0xF;

                if (digit <= 9)
                    buffer[offset + c] = (byte)('0' + digit);
                else
                    buffer[offset + c] = (byte)('A' + (digit - 10));
            }
        }

        public static uint BufferToUInt(StringBuilder buffer, int offset, int digits)
        {
            char c;
            uint value = 0;
            int i;

            for (i = 0; i < digits; i++)
            {
                c = buffer[offset + i];
                value <<= 4;

                // Digits and uppercase A to F map to their hex values; e.g. "1A" accumulates 1,
                // then 1 * 16 + 10 = 26.
                if (c <= '9')
                    value += ((uint)(c - '0'));
                else
                    value += ((uint)(c - 'A') + 10);
            }

            return value;
        }
    }
}
