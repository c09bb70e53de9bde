// Stand-in for the CANAL API's types used by src/CanalUSB2CAN/CanalUSB2CAN.cs (the USB2CAN
// adapter's driver DLL is called there through DllImport; it is a device driver not on this
// machine). Only the types and members that file uses.
using System.Runtime.InteropServices;

namespace CanalUSB2CAN
{
	[StructLayout(LayoutKind.Sequential)]
	public struct CanalMsg
	{
		public uint flags;
		public uint obid;
		public uint id;
		public byte sizeData;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] data;
		public uint timestamp;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct CanalStatus
	{
		public uint flags;
	}

	public enum CanalResult
	{
		Success = 0,
		FifoEmpty = 8,
		NotOpen = 33,
	}
}
