namespace CANcreate
{
	/// <summary>A PLUS+1 parameter identifier as listed in the Dorrevia window's combo box.</summary>
	class Plus1ID
	{
		public string name;
		public int ID;

		public Plus1ID(string name, int id)
		{
			this.name = name;
			ID = id;
		}

		public override string ToString() { return name; }
	}
}
