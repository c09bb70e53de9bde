/*
 * Turns a switch's small transmit and receive state codes into a state count and display labels.
 */
namespace CANcreate.Designer
{
	class PkuSwitch
	{
		public int transmitIndex = 0;
		public int transmitStates = 0;
		public uint radioControlMask = 0;
		public int receiveIndex = 0;
		public int receiveStates = 0;

		public int maxStates {
			get {
				// Receive codes 0 to 3 give 2, 4, 8 or 16 states, which is two to the power of
				// code plus one; any other code falls back to 2, as GetReceiveType falls back to
				// "Two".
				switch (receiveStates)
				{
					case 0: return 2;
					case 1: return 4;
					case 2: return 8;
					case 3: return 16;
					default: return 2;
				}
			}
		}

		public string GetTransmitType()
		{
			switch (transmitStates)
			{
				case 0: return "Momentary";
				case 1: return "Toggle";
				case 2: return "Toggle x3";
				case 3: return "Toggle x4";
				default: return "???";
			}
		}

		public string GetReceiveType()
		{
			switch (receiveStates)
			{
				case 1: return "Four";
				case 2: return "Eight";
				case 3: return "Sixteen";
				default: return "Two";
			}
		}
	}
}
