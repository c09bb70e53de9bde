/*
 * Holds one CAN frame (identifier, message type, length, data bytes, port) that can be copied from
 * another TCLightMsg or from a PCAN-Basic TPCANMsg, and renders it as one line of hex text.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using Peak;
using Peak.Can.Basic;

namespace CANcreate
{
  public class TCLightMsg
  {
    public UInt32 ID;
    public TPCANMessageType MsgType;
    public Byte Len;
    public byte[] Data;
    public Int32 Port;

    public TCLightMsg()
    { Data = new byte[8]; }

    /// <summary>
    /// Copies exactly eight data bytes into a new array, so copy.Data must hold at least eight
    /// entries.
    /// </summary>
    public TCLightMsg(TCLightMsg copy)
    {
      ID = copy.ID;
      MsgType = copy.MsgType;
      Len = copy.Len;
      Data = new byte[8];
      for (int loop = 0; loop < 8; loop++)
        Data[loop] = copy.Data[loop];
      Port = copy.Port;
    }

		public TCLightMsg(TPCANMsg copy)
		{
			ID = copy.ID;
			MsgType = copy.MSGTYPE;
			// Capping Len at DATA.Length keeps the copy loop inside the source array, e.g. LEN 12
			// with an 8-byte DATA gives Len 8.
			Len = (byte)Math.Min(copy.LEN,copy.DATA.Length);
			Data = new byte[Math.Max((byte)8,Len)];
			for (int loop = 0; loop < Len; loop++)
				Data[loop] = copy.DATA[loop];
		}

    override
    public string ToString()
    {
      StringBuilder StrB = new StringBuilder();

      switch (MsgType)
      {
        case TPCANMessageType.PCAN_MESSAGE_EXTENDED: StrB.Append("Ext"); break;
        case TPCANMessageType.PCAN_MESSAGE_STANDARD: StrB.Append("Std"); break;
        case TPCANMessageType.PCAN_MESSAGE_RTR: StrB.Append("Rtr"); break;
        case TPCANMessageType.PCAN_MESSAGE_STATUS: StrB.Append("Sta"); break;
        default: StrB.Append(MsgType.ToString()); break;
      }
      // Yields text such as "Std 00000123 - 2 - 0A FF".
      StrB.AppendFormat(" {0:X8}", ID);
      StrB.AppendFormat(" - {0} -", Len);

      for (int loop = 0; loop < Len; loop++)
        StrB.AppendFormat(" {0:X2}", Data[loop]);

      return StrB.ToString();
    }
  }
}
