using System;
using System.IO;

namespace CANcreate
{
	/// <summary>Conversions of published code for the display modules that run it from flash.</summary>
	static class Embedded
	{
		/// <summary>Writes the whole binary file as Intel HEX, its first byte at baseAddress.</summary>
		public static bool BinaryToIntelHex(string binaryFile, string intelHexFile, int baseAddress)
		{
			byte[] binary;
			try
			{
				binary = File.ReadAllBytes(binaryFile);
			}
			catch (Exception e)
			{
				Publish.AddMessage("Error: Unable to read " + binaryFile + ": " + e.Message, "");
				return false;
			}

			IntelHex intelHex = new IntelHex();
			for (int i = 0; i < binary.Length; i++)
			{
				intelHex.SetByte(baseAddress + i, binary[i], false);
			}
			return intelHex.SaveIntelHexFile(intelHexFile, false);
		}
	}
}
