namespace CANcreate
{
	/// <summary>
	/// One connection point of a placed part, in its base part's pin order.
	/// </summary>
	class Pin
	{
		public Part part;
		public int pin;
		public Wire connectedWire;
		public bool isInput;
		public bool isInverted;
		public MemoryType memoryType;
		public bool errorMessageFlag;
		public int tempIndex = -1;

		public Pin(Part part, int pin)
		{
			this.part = part;
			this.pin = pin;
			isInput = Database.GetPartPinIsInput(part.basePartIndex, pin);
			memoryType = Database.GetPartPinType(part.basePartIndex, pin);
		}

		/// <summary>
		/// Worked out from the part each time, since moving or rotating changes only the part.
		/// </summary>
		public Position position
		{
			get { return part.GetPinPosition(pin); }
		}
	}
}
