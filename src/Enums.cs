/*
 * Enumerations shared across the program: the receive queue a caller names to
 * Connect.ReceiveMessage, where messages come from, the file transfer's reply codes, the module a
 * design is published for, and the editor's tool, drag and selection states. Only Response,
 * ModuleID and DesignMessageType set values explicitly; the others count from 0 in declaration
 * order.
 */
namespace CANcreate
{
	/// <summary>The receive queue each window reads (MessageQueue); Server has none.</summary>
	public enum QueueType { MessageForm, Server, SwitchForm, TestForm, WICDForm, VPCForm, Bluetooth, Dorrevia, MIPForm, FileTransfer, CANopenForm, ProgramForm, NMEA2000, CAN, Simulator }

	/// <summary>Where a message came from or goes to: the design ports Design1..User3 are contiguous.</summary>
	public enum MessageSource { None, Design1, Design2, Design3, User1, User2, User3, Hardware, Wifi, Bluetooth }

	public enum CANMessageType { Standard, Extended, RTR, Status }

	public enum Result { Success, TimeOut, TransmitFail, UnknownResponse, UnknownIndex, UnknownSubIndex, ReadOnly, Disabled, IncorrectLength, InvalidLength, ToggleNotAlternated, UnknownError }

	/// <summary>The file transfer's reply codes (Data[1] of a 0xC2 frame).</summary>
	public enum Response { ReadyForContents = 1, WriteComplete, ReadFile, SendFileContents, SendRemotePath, InvalidPath, UnableToWrite }

	public enum ReceiveMode { None, FolderContents, ReadFileContents }

	public enum TransmitMode { None, SendRemotePath, SendFileNameForWrite, WriteFileContents, SendFileNameForRead }

	/// <summary>
	/// Values are set explicitly, so reordering these members does not change them.
	/// </summary>
	public enum ModuleID { WICD568 = 1, WCBI577 = 2 }

	/// <summary>The module a design is published for.</summary>
	public enum Module { Module516CAND, Module550MDI, Module700MDI, Module750MDI, ModuleMobile, ModulePKD, ModuleEmbedded, ModuleSAMC21 }

	/// <summary>
	/// MAX follows the real members, so its value, 4, is their count.
	/// </summary>
	public enum MemoryType { None, Boolean, Int32, Auto, MAX }

	public enum PinDirection { Auto, Input, Output, MAX }

	public enum DisplayFont { Small, Medium, Large, Huge, MAX, Begin }

	public enum ToolMode { Select, DrawWire, DrawDot, DrawPart, DrawLabel }

	public enum DragMode { None, Active, Horizontal, Vertical }

	/// <summary>
	/// Clip.Paste marks the first pasted part or segment Primary and every later one Secondary.
	/// </summary>
	public enum Selection { None, Primary, Secondary }

	public enum InvalidateMode { None, Erase }

	public enum BackgroundMode { Opaque, Background }

	public enum MySpriteEffects { None, FlipHorizontally, FlipVertically }

	public enum ProfilerID { DocForm_Draw }

	public enum ParseMode { None, Tag, Value }

	public enum DesignMessageType { None = 0, Receive, Transmit }

	/// <summary>
	/// Count follows the real members, so its value, 3, is their count.
	/// </summary>
	public enum AuxIOType { None, Standard, Extended, Count }

	public enum TestState { Waiting, StartSwitch, PressButtons, ConfirmColors, EndSwitch, Passed }

	public enum StackItemType { None, Loop, If }
}
