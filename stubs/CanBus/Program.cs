// Stand-in for a CAN bus and a module on it, for running CANcreate without CAN hardware.
using System;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CanBus
{
	public static class Program
	{
		const string usage =
			"CanBus [--port N] [--module-id ID] [--version MAJOR.MINOR] [--node N] [--log]\n" +
			"  --port       TCP port on 127.0.0.1 (default $CANBUS_PORT, else 42370)\n" +
			"  --module-id  ID the module reports when interrogated (default 0x10)\n" +
			"  --version    firmware version it reports (default 1.0)\n" +
			"  --node       CANopen node ID of its SDO server (default 1)\n" +
			"  --log        print every frame (> from an adapter, < from the module)\n" +
			"Commands on standard input:\n" +
			"  input ADDR VALUE          set an input register (16 voltage .. 20 switches, 21 relay feedback, 22 add-on keys)\n" +
			"  object INDEX SUB TEXT     set a CANopen object to the text's bytes\n" +
			"  registers                 show the registers written to the module\n" +
			"  quit";

		public static int DefaultPort
		{
			get
			{
				int port;
				return int.TryParse(Environment.GetEnvironmentVariable("CANBUS_PORT"), out port) ? port : 42370;
			}
		}

		public static int ParseNumber(string text)
		{
			if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
				return int.Parse(text.Substring(2), NumberStyles.HexNumber);
			return int.Parse(text);
		}

		public static int Main(string[] args)
		{
			int port = DefaultPort;
			Module module = new Module();
			bool log = false;
			try
			{
				for (int i = 0; i < args.Length; i++)
				{
					switch (args[i])
					{
						case "--port": port = ParseNumber(args[++i]); break;
						case "--module-id": module.moduleID = ParseNumber(args[++i]); break;
						case "--node": module.node = ParseNumber(args[++i]); break;
						case "--log": log = true; break;
						case "--version":
							string[] parts = args[++i].Split('.');
							module.major = byte.Parse(parts[0]);
							module.minor = byte.Parse(parts[1]);
							break;
						default:
							Console.WriteLine(usage);
							return (args[i] == "--help") ? 0 : 2;
					}
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
			{
				Console.WriteLine(usage);
				return 2;
			}

			Bus bus = new Bus(port, module);
			bus.log = log;
			try
			{
				bus.Start();
			}
			catch (SocketException e)
			{
				Console.Error.WriteLine("Unable to listen on 127.0.0.1:{0}: {1}", port, e.Message);
				return 1;
			}
			Console.WriteLine("CAN bus on 127.0.0.1:{0}. Module ID 0x{1:X2} v{2}.{3}, CANopen node {4}.", port, module.moduleID, module.major, module.minor, module.node);

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(new char[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				try
				{
					if (words[0] == "quit") break;
					else if (words[0] == "input" && words.Length == 3) module.SetInput(ParseNumber(words[1]), (uint)ParseNumber(words[2]));
					else if (words[0] == "object" && words.Length == 4) module.SetObject(ParseNumber(words[1]), ParseNumber(words[2]), Encoding.ASCII.GetBytes(words[3]));
					else if (words[0] == "registers")
					{
						foreach (var pair in module.GetRegisters()) Console.WriteLine("{0,5}: 0x{1:X8}", pair.Key, pair.Value);
					}
					else Console.WriteLine(usage);
				}
				catch (Exception e) when (e is FormatException || e is OverflowException)
				{
					Console.WriteLine(e.Message);
				}
			}
			// No console (started in the background): run until stopped.
			if (line == null) Thread.Sleep(Timeout.Infinite);

			bus.Stop();
			return 0;
		}
	}
}
