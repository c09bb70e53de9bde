using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Management;
using System.Linq;

namespace CanalUSB2CAN
{
  public class CanalInterop
  {
    // functions

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalOpen")]
    public static extern Int32 CanalOpen
    (
     string config,	// device serial number is generated in korlan 
					// "SerialNumber ; Baudrate"
	   uint flags	// flags the only value that is valid is 0
    );
    // Success: return a positive number
    // Error: return negative number

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalClose")]
    public static extern Int32 CanalClose
    (
     int handle  // handle returned from CanalOpen
    );
    // Success: return positive 
    // Error: return ERROR_CANAL_INVALID_HANDLE or others

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalSend")]
    public static extern Int32 CanalSend
    (
       int handle,     // handle returned from CanalOpen
       ref CanalMsg msg	 // message content
    );
    // Success return
    //	CANAL_ERROR_SUCCESS
    // Error return
    // 	CANAL_ERROR_BUS_OFF
    // 	CANAL_ERROR_BUS_PASSIVE	
    // 	CANAL_ERROR_HW		
    // 	CANAL_ERROR_MEMORY
    // 	CANAL_ERROR_TIMEOUT

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalBlockingSend")]
    public static extern Int32 CanalBlockingSend
    (
      int handle,     //handle returned from CanalOpen
      ref CanalMsg msg,	 // message content 
			uint timeout	 // time waiting for message to be sent
    );
    // Success return
    //	CANAL_ERROR_SUCCESS
    // Error return
    // 	CANAL_ERROR_BUS_OFF
    // 	CANAL_ERROR_BUS_PASSIVE	
    // 	CANAL_ERROR_HW		
    // 	CANAL_ERROR_MEMORY
    // 	CANAL_ERROR_TIMEOUT

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalReceive")]
    public static extern Int32 CanalReceive
    (
     int handle,	    // handle returned from CanalOpen
     ref CanalMsg msg    // store information of red out message	
    );
    // If success, return CANAL_ERROR_SUCCESS
    // If fail, return CANAL_ERROR_BUS_OFF,CANAL_ERROR_BUS_PASSIVE, 
    //			CANAL_ERROR_HW, CANAL_ERROR_MEMORY, CANAL_ERROR_FIFO_EMPTY

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalBlockingReceive")]
    public static extern Int32 CanalBlockingReceive
    (
     int handle,	    // handle returned from CanalOpen
     ref CanalMsg msg,	// store information of red out message	
	   uint timeout	  // time waiting for message to be sent
    );
    // If success, return CANAL_ERROR_SUCCESS
    // If fail, return CANAL_ERROR_BUS_OFF,CANAL_ERROR_BUS_PASSIVE, 
    //			CANAL_ERROR_HW, CANAL_ERROR_MEMORY, CANAL_ERROR_FIFO_EMPTY

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalDataAvailable")]
    public static extern Int32 CanalDataAvailable
    (
      int handle	// handle returned from CanalOpen
    );
    // if PASS, return 1
    // else return CANAL_ERROR_FIFO_EMPTY

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalGetStatus")]
    public static extern Int32 CanalGetStatus
    (
     int handle,		 // handle returned from CanalOpen
     ref	CanalStatus msg   // store returned status information
    );
    // If PASS, return CANAL_ERROR_SUCCESS
    // If fail, return CANAL_ERROR_INVALID_HANDLE, CANAL_ERROR_GENERIC_ERROR
    //		CANAL_ERROR_MEMORY

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalSetFilter")]
    public static extern Int32 CanalSetFilter
    (
        int handle,	// handle returned from CanalOpen()
        uint filter	// define which message is permitted to access
    );
    // If success, return CANAL_ERROR_SUCCESS
    // If fail, return CANAL_ERROR_HW, CAUTION(how can the return value be CAUTION?)
    // else CANAL_ERROR_INVALID_HANDLE

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalSetMask")]
    public static extern Int32 CanalSetMask
    (
    int handle,	   // handle returned from CanalOpen
    uint mask	   // define which bit is care about in initial message
    );
    // If success, return CANAL_ERROR_SUCCESS
    // If fail, return CANAL_ERROR_HW, CAUTION(how can the return value be CAUTION?)
    // else CANAL_ERROR_INVALID_HANDLE

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalSetBaudrate")]
    public static extern Int32 CanalSetBaudrate
    (
     int handle,	// handle returned from CanalOpen()  
	 uint baudrate	// baudrate ranges from 1kbps to 1000 kbps
    );
    // If success, return CANAL_ERROR_SUCCESS
    // Return ERROR value
    //	CANAL_ERROR_INVALID_BAUDRATE
    // 	CANAL_ERROR_HW

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalGetVersion")]
    public static extern Int32 CanalGetVersion();

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalGetDllVersion")]
    public static extern Int32 CanalGetDllVersion();

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalGetVendorString")]
    private static extern IntPtr CanalGetVendorStringPtr(); //char*

    public static string CanalGetVendorString()
    {
      return Marshal.PtrToStringAnsi(CanalGetVendorStringPtr());
    }

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalGetReceiveHandle")]
    public static extern Int32 CanalGetReceiveHandle
    (
     Int32 index
    );

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalGetDriverInfo")]
    private static extern IntPtr CanalGetDriverInfoPtr(); //char*

    public static string CanalGetDriverInfo()
    {
      return Marshal.PtrToStringAnsi(CanalGetDriverInfoPtr());
    }

    [DllImport("korlanusb2can.dll", EntryPoint = "CanalGetLevel")]
    public static extern Int32 CanalGetLevel(Int32 handle);
  }


  class Canal
  {
    public string serialNumber = "FE3A5498"; // should suit for all devices
    public string speed = "250"; // Conserve kbit

    public Stopwatch stopwatch = new Stopwatch();

    public Int32 Connect()
    {
      // The config string has the form "serial ; speed", for example "FE3A5498 ; 250". A positive
      // return is a valid handle and a negative one is an error code. Either way, it is stored in
      // handle.
      handle = CanalInterop.CanalOpen(serialNumber + " ; " + speed, 0);
      // Starts the pacing interval, so the first Send after connecting also waits about 0.95 ms.
      stopwatch.Restart();

      return handle;
    }

    public CanalResult Close()
    {
      if (!IsConnected)
        return CanalResult.NotOpen;
      else
      {
        CanalResult returnValue = (CanalResult)CanalInterop.CanalClose(handle);
        // Resetting to 0 makes IsConnected false, so later calls return NotOpen instead of using a
        // closed handle.
        handle = 0; // reset handle

        stopwatch.Stop(); // needed for the wait in Send

        return returnValue;
      }
    }

    /// <summary>
    /// Wait a minimum interval after the previous frame, then send.
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    public CanalResult Send(CanalMsg msg)
    {
      if (!IsConnected)
        return CanalResult.NotOpen;

      // Close stops the stopwatch. Starting it again here lets the wait loop measure time when
      // Send runs on a stopped stopwatch.
      if (!stopwatch.IsRunning)
        stopwatch.Start();
      // Spins until at least 0.95 ms has passed since the previous send or Connect. Sleep(0) gives
      // up the rest of the time slice without a fixed millisecond delay.
      while (stopwatch.Elapsed.TotalMilliseconds < 0.95)
        System.Threading.Thread.Sleep(0);
      // The restart comes before the native call, so the next frame's interval counts from this
      // send attempt, whether or not it succeeds.
      stopwatch.Restart();

      return (CanalResult)CanalInterop.CanalSend(handle, ref msg);
    }

    public CanalResult Receive(out CanalMsg msg)
    {
      // msg is assigned before the connection check because an out parameter must be set on every
      // return path.
      msg = new CanalMsg();

      if (!IsConnected)
        return CanalResult.NotOpen;
      else
      {
        CanalResult returnValue = (CanalResult)CanalInterop.CanalReceive(handle, ref msg);

        // justReceived is set on every result except FifoEmpty, and that includes error results.
        // Nothing in this class clears it.
        if (returnValue != CanalResult.FifoEmpty)
          justReceived = true;

        return returnValue;
      }
    }

    public uint GetStatus()
    {
      // 0 is returned both when not connected and when the status has no flags set, so callers
      // can't tell the two apart.
      if (!IsConnected)
        return 0;

      CanalStatus status;
      status = new CanalStatus();

      // The return code is ignored. If the call fails, the flags field of the new, zeroed
      // CanalStatus is returned.
      CanalInterop.CanalGetStatus(handle, ref status);
      return status.flags;
    }
    
    // Properties

    public bool IsConnected
    {
      get
      {
        // CanalOpen returns negative numbers for errors, so only a positive handle counts as
        // connected.
        return handle > 0;
      }
    }


    public int handle;

    public bool justReceived = false;


    /// <summary>
    /// Find the serials of all USB2CAN devices on my computer
    /// </summary>
    /// <returns></returns>
    public static List<string> FindSerialNumbers()
    {
      List<string> serialNos = new List<string>();
      // errorMessage is cleared at the start of each search, so afterwards it only holds an error
      // from this call.
      errorMessage = null;

      try
      {
        ConnectionOptions oConn = new ConnectionOptions();
        oConn.Impersonation = ImpersonationLevel.Impersonate;

        string path = string.Format("\\\\{0}\\root\\cimv2", Environment.MachineName);
        ManagementScope oMs = new ManagementScope(path, oConn);
        oMs.Connect();

        ObjectQuery oQuery = new ObjectQuery(
                                "SELECT * FROM Win32_USBControllerDevice");
        ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);

        // USB CAN looks like "-2147483641;USB\\VID_0483&PID_1234\\FE3A5498" so needs to be filtered
        ManagementObjectCollection oReturnCollection = oSearcher.Get();

        foreach (ManagementObject oReturn in oReturnCollection)
        {
          string device = (string)oReturn["Dependent"];
          // The verbatim string keeps the doubled backslashes, which matches the escaped form that
          // WMI uses inside the Dependent object path.
          if (device.Contains(@"USB\\VID_0483&PID_1234\\"))
          {
            // Takes the 8 characters that sit just before the final character of the path, which
            // WMI writes as a closing quote after the device ID.
            string serialNo = device.Substring(device.Length - 9, 8);
            serialNos.Add(serialNo);
          }
        }
      }
      catch (Exception exp)
      {
        // On any WMI failure the serials found so far are still returned, and the cause is left in
        // errorMessage.
        errorMessage = exp.Message;
      }

      return serialNos;
    }


    /// <summary>
    /// This field is static and shared by all callers, so concurrent searches overwrite each
    /// other's message.
    /// </summary>
    public static string errorMessage = null;
  }
}
