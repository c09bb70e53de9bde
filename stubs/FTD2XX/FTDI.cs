// Stand-in for FTDI's D2XX .NET wrapper (FTD2XX_NET), used by src/HSCA.cs. It is a device driver:
// this machine has no FTDI device, so OpenByIndex reports that none is there and every other call
// answers FT_DEVICE_NOT_OPENED. Only the members HSCA.cs calls.
namespace FTD2XX_NET
{
	public class FTDI
	{
		public enum FT_STATUS { FT_OK, FT_INVALID_HANDLE, FT_DEVICE_NOT_FOUND, FT_DEVICE_NOT_OPENED }
		public enum FT_DATA_BITS { FT_BITS_8 = 8 }
		public enum FT_STOP_BITS { FT_STOP_BITS_1 = 0 }
		public enum FT_PARITY { FT_PARITY_NONE = 0 }
		public enum FT_FLOW_CONTROL { FT_FLOW_RTS_CTS = 0x0100 }

		public FT_STATUS OpenByIndex(uint index) { return FT_STATUS.FT_DEVICE_NOT_FOUND; }
		FT_STATUS Status { get { return FT_STATUS.FT_DEVICE_NOT_OPENED; } }
		public FT_STATUS SetBaudRate(uint baudRate) { return Status; }
		public FT_STATUS SetDataCharacteristics(FT_DATA_BITS dataBits, FT_STOP_BITS stopBits, FT_PARITY parity) { return Status; }
		public FT_STATUS SetFlowControl(FT_FLOW_CONTROL flowControl, byte xon, byte xoff) { return Status; }
		public FT_STATUS SetLatency(byte latency) { return Status; }
		public FT_STATUS SetTimeouts(uint readTimeout, uint writeTimeout) { return Status; }
		public FT_STATUS Close() { return FT_STATUS.FT_OK; }
		public FT_STATUS Write(byte[] buffer, int count, ref uint written) { written = 0; return Status; }
		public FT_STATUS GetRxBytesAvailable(ref uint count) { count = 0; return Status; }
		public FT_STATUS Read(byte[] buffer, uint count, ref uint read) { read = 0; return Status; }
	}
}
