/*
 * Wraps one accepted TCP connection that is polled by repeated Update calls once Init has obtained
 * its stream. A stream error, a disconnect or a server shutdown sets shutdown, and the next Update
 * then closes the socket and clears active. Reads and WriteBuffer share clientLock, so they never
 * overlap.
 */
using System;
using System.Net.Sockets;

namespace CANcreate {
	class Client {
		public const int	receiveBufferSize = 4096 * 16;

		public volatile bool active = true;
		public volatile bool shutdown;
		public int index = -1;
		public object clientLock = new object();
		public TcpClient tcpClient;
		public NetworkStream networkStream;
		public string description = "";
		public int counter;
		public byte[]	receiveBuffer = new byte[receiveBufferSize];
		public int		receiveBufferCount;

		public Client(TcpClient client) {
			tcpClient = client;
		}

		public void Init() {
			lock (clientLock) {
				try {
					networkStream = tcpClient.GetStream();
				}
				catch (InvalidOperationException) {
					shutdown = true;
					return;
				}
			}
		}

		public void Update() {
			Int32 count = 0;
			lock (clientLock) {
				counter++;
				if (networkStream == null) {
					Global.AddMessage("networkStream = null");
					shutdown = true;
				}
				if (!tcpClient.Connected) {
					shutdown = true;
				}
				if (Server.shutdown) {
					shutdown = true;
				}
				if (shutdown) {
					try {
						tcpClient.Close();
					}
					catch {
					}
					Global.AddMessage(string.Format("Connection {0} closed.", description));
					active = false;
					return;
				}
				try {
					if (networkStream.DataAvailable) {
						// New bytes are appended after those still held, and the read is limited
						// to the buffer's free space.
						count = networkStream.Read(receiveBuffer, receiveBufferCount, receiveBufferSize - receiveBufferCount);
					}
					if (count > 0) {
						receiveBufferCount += count;
					}
				}
				catch {
					shutdown = true;
				}

			}
			if (receiveBufferCount > 0) {
				// This runs outside the lock. The returned count replaces receiveBufferCount, so
				// the server decides how many bytes stay for the next pass.
				receiveBufferCount = Server.ProcessTcpReceive(receiveBuffer, receiveBufferCount);
			}
		}

		public void WriteBuffer(byte[] buffer, int offset, int size) {
			lock (clientLock) {
				try {
					networkStream.Write(buffer, offset, size);
				}
				catch {
					shutdown = true;
				}
			}
		}
	}
}
