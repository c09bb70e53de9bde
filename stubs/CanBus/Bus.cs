// Stand-in for a CAN bus with adapters plugged into it: the virtual bus that the PCAN-Basic
// stand-in (stubs/PCANBasic) links to over TCP on 127.0.0.1, with one stand-in module on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CanBus
{
	/// <summary>One CAN frame; on the wire one text line "IIIIIIII TT L DD..": ID, message type
	/// (0x00 standard, 0x01 RTR, 0x02 extended), length, data bytes in hex.</summary>
	public class Frame
	{
		public const byte Standard = 0x00, Rtr = 0x01, Extended = 0x02;

		public uint ID;
		public byte Type;
		public byte Len;
		public byte[] Data = new byte[8];

		public Frame() { }

		public Frame(uint id, params byte[] data)
		{
			ID = id;
			Type = (id > 0x7FF) ? Extended : Standard;
			Len = (byte)data.Length;
			Array.Copy(data, Data, data.Length);
		}

		public override string ToString()
		{
			StringBuilder text = new StringBuilder();
			text.AppendFormat("{0:X8} {1:X2} {2}", ID, Type, Len);
			if (Len > 0) text.Append(' ');
			for (int i = 0; i < Len; i++) text.AppendFormat("{0:X2}", Data[i]);
			return text.ToString();
		}

		public static Frame Parse(string line)
		{
			string[] parts = line.Trim().Split(' ');
			try
			{
				Frame frame = new Frame();
				frame.ID = Convert.ToUInt32(parts[0], 16);
				frame.Type = Convert.ToByte(parts[1], 16);
				frame.Len = byte.Parse(parts[2]);
				if (frame.Len > 8) return null;
				for (int i = 0; i < frame.Len; i++) frame.Data[i] = Convert.ToByte(parts[3].Substring(i * 2, 2), 16);
				return frame;
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException || e is OverflowException)
			{
				return null;
			}
		}
	}

	/// <summary>
	/// Listens on 127.0.0.1:port (0: a free port, set in port on Start). Each frame an adapter sends goes to every other adapter and to the
	/// module; what the module sends goes to every adapter.
	/// </summary>
	public class Bus
	{
		class Link
		{
			public TcpClient client;
			public StreamWriter writer;
		}

		TcpListener listener;
		List<Link> links = new List<Link>();
		public readonly Module module;
		public int port;
		public bool log;

		public Bus(int port, Module module)
		{
			this.port = port;
			this.module = module;
			module.bus = this;
		}

		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Thread thread = new Thread(AcceptLoop);
			thread.IsBackground = true;
			thread.Start();
			module.Start();
		}

		public void Stop()
		{
			module.Stop();
			listener.Stop();
			lock (links)
			{
				foreach (Link link in links) link.client.Close();
				links.Clear();
			}
		}

		public int adapterCount { get { lock (links) return links.Count; } }

		void AcceptLoop()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					client.NoDelay = true;
					Link link = new Link { client = client, writer = new StreamWriter(client.GetStream(), Encoding.ASCII) };
					link.writer.NewLine = "\n";
					lock (links) links.Add(link);
					if (log) Console.WriteLine("Adapter connected ({0} on the bus).", adapterCount);
					Thread thread = new Thread(() => ReadLoop(link));
					thread.IsBackground = true;
					thread.Start();
				}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
		}

		void ReadLoop(Link link)
		{
			try
			{
				StreamReader reader = new StreamReader(link.client.GetStream(), Encoding.ASCII);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					Frame frame = Frame.Parse(line);
					if (frame == null) continue;
					if (log) Console.WriteLine("> {0}", frame);
					Send(frame, link);
					module.Receive(frame);
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			Drop(link);
		}

		void Drop(Link link)
		{
			bool dropped;
			lock (links) dropped = links.Remove(link);
			link.client.Close();
			if (dropped && log) Console.WriteLine("Adapter disconnected ({0} on the bus).", adapterCount);
		}

		/// <summary>Delivers a frame to every adapter but the one it came from (null: the module).</summary>
		void Send(Frame frame, Link from)
		{
			string line = frame.ToString();
			Link[] targets;
			lock (links) targets = links.ToArray();
			foreach (Link link in targets)
			{
				if (link == from) continue;
				try
				{
					lock (link.writer)
					{
						link.writer.WriteLine(line);
						link.writer.Flush();
					}
				}
				catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					Drop(link);
				}
			}
		}

		internal void SendFromModule(Frame frame)
		{
			if (log) Console.WriteLine("< {0}", frame);
			Send(frame, null);
		}
	}
}
