/*
 * Reads and writes CANopen object dictionary entries through SDO requests sent with Connect over a
 * PCAN interface. Requests go to COB-ID 0x600 plus the node ID, and only standard 8-byte frames
 * from 0x580 plus the node ID count as answers. Reads accept expedited replies of up to 4 bytes or
 * longer segmented uploads with toggle bits. Writes send only expedited downloads of 1 to 4 bytes.
 * Abort replies become Result values through GetErrorCode. The static stopwatch, timeoutLimit and
 * queueType are shared by every call.
 */
using System;
using System.Diagnostics;

using Peak.Can.Basic;

namespace CANcreate
{
  internal static class CANopen
  {
    /// <summary>
    /// SDO abort codes as 32-bit values, with the same top bytes that GetErrorCode checks.
    /// </summary>
    public const uint UnknownIndexError       = 0b00000110_00000010_00000000_00000000;
    public const uint UnknownSubIndexError    = 0b00000110_00001001_00000000_00010001;
    public const uint IncorrectLengthError    = 0b00000110_00000111_00000000_00010010;
    public const uint ReadOnlyError           = 0b00000110_00000001_00000000_00000000;

    /// <summary>
    /// In milliseconds; a read or write that waits longer gives Result.TimeOut.
    /// </summary>
    public static int timeoutLimit = 250;
    public static QueueType queueType = QueueType.CANopenForm;
    static Stopwatch stopwatch = new Stopwatch();

    public static Result ReadDictionaryObject(int nodeID, int index, int subIndex, out int length, out byte[] buffer)
    {
      int packetCount = 0;

      length = 0;
      buffer = null;

      if (!Connect.active) return Result.Disabled;

      TCLightMsg txMsg = new TCLightMsg();

      txMsg.ID = (uint)(0b00000110_00000000 | nodeID);
      txMsg.MsgType = TPCANMessageType.PCAN_MESSAGE_STANDARD;
      txMsg.Len = 8;
      // Initiate-upload request; bytes 1 and 2 hold the index little-endian and byte 3 the
      // sub-index.
      txMsg.Data[0] = 0b01000000;
      txMsg.Data[1] = (byte)index;
      txMsg.Data[2] = (byte)(index >> 8);
      txMsg.Data[3] = (byte)subIndex;
      txMsg.Data[4] = 0;
      txMsg.Data[5] = 0;
      txMsg.Data[6] = 0;
      txMsg.Data[7] = 0;

      if (!Connect.TransmitMessage(txMsg)) return Result.TransmitFail;

      // The timer starts once here, so timeoutLimit limits the whole segmented transfer, not each
      // segment.
      stopwatch.Restart();

      while (true)
      {
        if (stopwatch.ElapsedMilliseconds > timeoutLimit) return Result.TimeOut;

        TCLightMsg rxMsg;

        if (!Connect.ReceiveMessage(out rxMsg, queueType)) continue;

        if (rxMsg.MsgType != TPCANMessageType.PCAN_MESSAGE_STANDARD) continue;
        if (rxMsg.ID != (0b00000101_10000000 | nodeID)) continue;
        if (rxMsg.Len != 8) continue;

        // Expedited replies store 4 minus n data bytes, n being the two size bits: 0x43 gives 4
        // and 0x4F gives 1.
        switch (rxMsg.Data[0])
        {
          case 0b01000011: length = 4; break;
          case 0b01000111: length = 3; break;
          case 0b01001011: length = 2; break;
          case 0b01001111: length = 1; break;
        }

        if ((length > 0) && (length <= 4))
        {
          buffer = new byte[length];

          for (int i = 0; i < length; i++)
          {
            buffer[i] = rxMsg.Data[4 + i];
          }

          return Result.Success;
        }

        // 0x80 is an abort, carrying its 32-bit code in bytes 4 to 7.
        if (rxMsg.Data[0] == 0b10000000)
        {
          return GetErrorCode(rxMsg.Data, 4);
        }

        // 0x41 starts a segmented upload: bytes 4 to 7 give the total size, and the buffer grows
        // as segments arrive.
        if (rxMsg.Data[0] == 0b01000001)
        {
          length = (int)CANopenItem.FromBuffer(rxMsg.Data, 4);

          if (length < 0) return Result.InvalidLength;

          buffer = new byte[0];

          Global.AddMessage("Data Length = {0}", length);
        }
        else
        {
          // Segments count only after the initiate reply, and only when the top three command bits
          // are zero.
          if (packetCount <= 0) continue;
          if ((rxMsg.Data[0] & 0b11100000) != 0) continue;

          bool alternate = ((rxMsg.Data[0] & 0b00010000) != 0) ? true : false;

          Global.AddMessage("Packet {0} {1}", packetCount, alternate);

          // Segment k must have toggle bit clear when k is odd and set when even; a wrong segment
          // is dropped without a new request, so the loop waits until timeout.
          if (((packetCount % 2) == 0) != alternate)
          {
            Global.AddMessage("Mismatch");
            continue;
          }

          // Segment k fills bytes (k-1)*7 onward: with length 10, segment 1 fills 0 to 6 and
          // segment 2 fills 7 to 9, then stops at byte 10.
          int end = (int)Math.Min((long)length, (long)packetCount * 7);

          if (buffer.Length < end) Array.Resize(ref buffer, end);

          for (int i = 0; i < 7; i++)
          {
            int j = ((packetCount - 1) * 7) + i;

            if (j >= length) return Result.Success;

            buffer[j] = rxMsg.Data[1 + i];
          }

          // Bit 0 marks the last segment, which can fill the buffer exactly (a multiple of 7 bytes).
          if ((rxMsg.Data[0] & 0b00000001) != 0) return Result.Success;
        }

        // The next segment request carries toggle 0 after the initiate reply (packetCount 0), then
        // alternates: 0x60, 0x70, 0x60.
        txMsg.Data[0] = ((packetCount % 2) == 0) ? (byte)0b01100000 : (byte)0b01110000;

        if (!Connect.TransmitMessage(txMsg)) return Result.TransmitFail;

        packetCount++;            
      }
    }

    /// <summary>
    /// Reads the abort code little-endian: for 0x06090011, high is 0x06, low is 0x09 and error is
    /// 0x0011, giving UnknownSubIndex. ReadOnly, UnknownIndex and IncorrectLength match on the top
    /// two bytes only.
    /// </summary>
    public static Result GetErrorCode(byte[] buffer, int offset)
    {
      int high = buffer[offset + 3];
      int low = buffer[offset + 2];
      int error = buffer[offset] + buffer[offset + 1] * 256;

      if ((high == 0x05) && (low == 0x03)) return Result.ToggleNotAlternated;

      if (high == 0x06)
      {
        if (low == 0x01) return Result.ReadOnly;
        if (low == 0x02) return Result.UnknownIndex;
        if (low == 0x07) return Result.IncorrectLength;

        if (low == 0x09)
        {
          switch (error)
          {
            case 0x0011: return Result.UnknownSubIndex;
          }
        }
      }

      return Result.UnknownError;
    }

    /// <summary>
    /// Results not listed, such as Success, fall back to their enum name.
    /// </summary>
    public static string ResultToText(Result result)
    {
      switch (result)
      {
        case Result.TimeOut: return "Time Out";
        case Result.TransmitFail: return "Transmit Fail";
        case Result.UnknownError: return "Unknown Error";
        case Result.UnknownIndex: return "Unknown Index";
        case Result.UnknownSubIndex: return "Unknown Sub Index";
        case Result.ReadOnly: return "Read Only";
        case Result.InvalidLength: return "Invalid Length";
        case Result.UnknownResponse: return "Unknown Response";
        case Result.IncorrectLength: return "Incorrect Length";
        case Result.ToggleNotAlternated: return "Toggle Bit Not Alternated";
      }

      return result.ToString();
    }

    public static Result WriteDictionaryObject(int nodeID, int index, int subIndex, int length, byte[] buffer)
    {
      if (!Connect.active) return Result.Disabled;

      TCLightMsg txMsg = new TCLightMsg();

      txMsg.ID = (uint)(0b00000110_00000000 | nodeID);
      txMsg.MsgType = TPCANMessageType.PCAN_MESSAGE_STANDARD;
      txMsg.Len = 8;

      // The command byte encodes how many of the 4 data bytes are unused; any length outside 1 to
      // 4 is refused before anything is sent.
      switch (length)
      {
        case 1: txMsg.Data[0] = 0b00101111; break;
        case 2: txMsg.Data[0] = 0b00101011; break;
        case 3: txMsg.Data[0] = 0b00100111; break;
        case 4: txMsg.Data[0] = 0b00100011; break;
        default: return Result.InvalidLength;
      }

      txMsg.Data[1] = (byte)index;
      txMsg.Data[2] = (byte)(index >> 8);
      txMsg.Data[3] = (byte)subIndex;
      txMsg.Data[4] = 0;
      txMsg.Data[5] = 0;
      txMsg.Data[6] = 0;
      txMsg.Data[7] = 0;

      // buffer must hold at least length bytes; the unused data bytes stay zero.
      for (int i = 0; i < Math.Min(4, length); i++)
      {
        txMsg.Data[4 + i] = buffer[i];
      }

      if (!Connect.TransmitMessage(txMsg)) return Result.TransmitFail;

      TCLightMsg rxMsg;

      stopwatch.Restart();

      // Frames that fail to arrive, or come with the wrong type, ID or length, are skipped until a
      // match arrives or the time limit passes.
      do
      {
        if (stopwatch.ElapsedMilliseconds > timeoutLimit) return Result.TimeOut;
      }
      while (!Connect.ReceiveMessage(out rxMsg, queueType) || (rxMsg.MsgType != TPCANMessageType.PCAN_MESSAGE_STANDARD) || (rxMsg.ID != (0b00000101_10000000 | nodeID)) || rxMsg.Len != 8);

      // 0x60 confirms the download.
      if (rxMsg.Data[0] == 0b01100000)
      {
        return Result.Success;
      }

      if (rxMsg.Data[0] == 0b10000000)
      {
        return GetErrorCode(rxMsg.Data, 4);
      }

      return Result.UnknownResponse;
    }
  }
}
