namespace CANcreate
{
	/// <summary>A library image as one publish writes it: its size, transparency and file name.</summary>
	class PublishedImage
	{
		public MyImage image;
		public string imageName;
		public bool transparent;
		public int width;
		public int height;
		public string publishFilename;
	}
}
