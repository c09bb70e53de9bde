namespace CANcreate
{
	/// <summary>A script's receive filter on one port: a frame passes when (ID &amp; Mask) == (filter ID &amp; Mask).</summary>
	public class MessageFilter
	{
		public int Port;
		public int ID;
		public int Mask;

		public MessageFilter(int port, int id, int mask)
		{
			Port = port;
			ID = id;
			Mask = mask;
		}
	}
}
