/*
 * Runs compiled script bytecode on a small stack machine and supplies the native functions that
 * scripts call by index. InterpretMethod fetches one opcode at a time and works on the method's
 * Frame operand stack and on the script's shared Memory. Call opcodes go through CallMethodIndex,
 * which either sends an index to a native handler or reaches CallMethod, which carves a new frame
 * below the memory stack pointer and runs InterpretMethod recursively. Native handlers pop their
 * arguments in reverse order, act on the design surface, the Simulator, the file slots or memory,
 * and push a result only when the caller asks for one. Static state (file slots, the one-shot
 * bitmap rotation and the last debug line and column) is shared by every script, and InitScript
 * resets the file slots.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CANcreate;

namespace CodeScript
{

	/// <summary>
	/// All members are static, so every script run in the process shares the fields below.
	/// </summary>
	static class Interpret
	{

		// virtual os
		public const int maxFileStream = 4;

		/// <summary>
		/// Set by GraphicsSetBitmapRotation and cleared by whichever of the three bitmap draw
		/// functions runs next, so a rotation applies to exactly one later draw.
		/// </summary>
		private static bool enableBitmapRotation = false;
		private static int bitmapRotation = 0;
		private static int bitmapOriginX = 0;
		private static int bitmapOriginY = 0;

		/// <summary>
		/// Open file slots shared by all scripts; a script's file handle is the slot index plus
		/// one, so a handle of 0 or below is never valid.
		/// </summary>
		public static System.IO.FileStream[] fileStreamList = new System.IO.FileStream[maxFileStream];

		/// <summary>
		/// Written by the DebugInfo opcode and read by GetDebugLineColumnText when reporting an
		/// unknown opcode.
		/// </summary>
		public static int debugColumn = 0;
		public static int debugLine = 0;



		// --------------------

		// virtual os
		static public bool InterpretMethod(Method method, Frame localFrame, out int returnValue)
		{

			// virtual instruction
			int pc = 0;
			// Scratch registers reused by every opcode case; for binary operators iY always holds
			// the top of stack (right operand) and iX the value beneath it.
			int iX, iY, iZ, iValue;
			uint uiValue;
			byte opcode;
			int opcodeAddress;
			short jumpValue;
			// The bytecode and memory are taken once so the loop reads them directly; memory is
			// shared by all methods of the script, while localFrame belongs to this call alone.
			List<byte> bytecode = method.bytecode;
			Memory memory = method.script.memory;
			// The loop ends when pc runs past the last byte, when a Ret or RetV sets endExecution,
			// or when the time limit is hit.
			int bytecodeSize = bytecode.Count;
			bool endExecution = false;

			// "trace"
			bool enableOutput = false;

			returnValue = 0;


			// Setting enableOutput to true traces the method name here and, after each opcode, its
			// address, opcode and the stack contents.
			if (enableOutput)
			{
				// "trace"
				Results.ShowOutputDebug(method.ToString() + "\n");
			}

			// Each invocation has its own stopwatch, so a nested call's time also counts toward
			// every caller that is still running.
			Stopwatch deadmanCheck = new Stopwatch();
			deadmanCheck.Start();

			// Virtual execution machine kernal
			while (pc < bytecodeSize && !endExecution)
			{
				// After one second in this call the loop breaks and the method still returns true
				// with returnValue unchanged, so callers carry on with a zero result.
				if (deadmanCheck.ElapsedMilliseconds >= 1000)
				{
					Results.ShowOutputDebug("DEADMAN PROGRAM TERMINATION\n");
					break;
				}

				// opcodeAddress keeps the opcode's own position because operand reads advance pc,
				// and relative jumps are measured from the opcode byte.
				opcode = bytecode[pc];
				opcodeAddress = pc;

				switch (opcode)
				{

					// Opcodes 1 to 9 push the constants -1 to 7 without any operand bytes.
					case 1:		// const -1
						localFrame.Push(-1);
						break;

					case 2:		// const 0
						localFrame.Push(0);
						break;

					case 3:		// const 1
						localFrame.Push(1);
						break;

					case 4:		// const 2
						localFrame.Push(2);
						break;

					case 5:		// const 3
						localFrame.Push(3);
						break;

					case 6:		// const 4
						localFrame.Push(4);
						break;

					case 7:		// const 5
						localFrame.Push(5);
						break;

					case 8:		// const 6
						localFrame.Push(6);
						break;

					case 9:		// const 7
						localFrame.Push(7);
						break;

					// Reads one operand byte, pushed as an unsigned value from 0 to 255.
					case (byte)OpCode.PushByte:	// const u8
						pc++;
						localFrame.Push(bytecode[pc]);
						break;

					// Two operand bytes in little-endian order, zero-extended; bytes 0x34 0x12
					// push 0x1234 (4660).
					case (byte)OpCode.PushUShort:	// const u16
						pc++;
						uiValue = bytecode[pc];
						pc++;
						uiValue |= (UInt32)bytecode[pc] << 8;
						localFrame.Push((int)(uiValue));
						break;

					// Four little-endian operand bytes reinterpreted as a signed int, so FF FF FF
					// FF pushes -1.
					case (byte)OpCode.PushInt:	// const x32
						pc++;
						uiValue = bytecode[pc];
						pc++;
						uiValue |= (UInt32)bytecode[pc] << 8;
						pc++;
						uiValue |= (UInt32)bytecode[pc] << 16;
						pc++;
						uiValue |= (UInt32)bytecode[pc] << 24;
						localFrame.Push((int)uiValue);
						break;

					// Pushes the memory stack pointer, which CallMethod has set to the base of the
					// current method's locals.
					case (byte)OpCode.PushSP:	// global pointer
						localFrame.Push(memory.stackPointer);
						break;

					// Turns a local offset into an absolute memory address: offset 8 with stack
					// pointer 984 pushes 992.
					case (byte)OpCode.AddSP:	// global index
						iX = localFrame.Pop();
						localFrame.Push(iX + memory.stackPointer);
						break;

					// Peek leaves the top in place, so the stack gains one copy of it.
					case (byte)OpCode.Dup:	// dup
						iX = localFrame.Peek();
						localFrame.Push(iX);
						break;

					// Copies the second item to the top: [.., y, x] becomes [.., y, x, y].
					case (byte)OpCode.Over:	// dup2
						iX = localFrame.Pop();
						iY = localFrame.Pop();
						localFrame.Push(iY);
						localFrame.Push(iX);
						localFrame.Push(iY);
						break;

					// Copies the third item to the top: [.., z, y, x] becomes [.., z, y, x, z].
					case (byte)OpCode.Dup3:	// dup3
						iX = localFrame.Pop();
						iY = localFrame.Pop();
						iZ = localFrame.Pop();
						localFrame.Push(iZ);
						localFrame.Push(iY);
						localFrame.Push(iX);
						localFrame.Push(iZ);
						break;

					case (byte)OpCode.Drop:	// pop
						localFrame.Pop();
						break;

					case (byte)OpCode.Drop2:	// pop2
						localFrame.Pop();
						localFrame.Pop();
						break;

					// Exchanges the top two items: [.., y, x] becomes [.., x, y].
					case (byte)OpCode.Swap:	// swap
						iX = localFrame.Pop();
						iY = localFrame.Pop();
						localFrame.Push(iX);
						localFrame.Push(iY);
						break;

					// Binary operators take the left operand from deeper in the stack, so pushing
					// 7 then 3 and running Sub gives 4.
					case (byte)OpCode.Add:	// add
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX + iY);
						break;

					case (byte)OpCode.Sub:	// sub
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX - iY);
						break;

					case (byte)OpCode.Mul:	// mul
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX * iY);
						break;

					// A zero divisor pushes 0 instead of throwing, so 5 / 0 leaves 0 and the
					// program continues.
					case (byte)OpCode.Div:	// div
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iY != 0 ? iX / iY : 0);
						break;

					// Same zero rule as Div; C# remainder takes the dividend's sign, so -7 % 3 is
					// -1.
					case (byte)OpCode.Mod:	// mod
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iY != 0 ? iX % iY : 0);
						break;

					case (byte)OpCode.And:	// and
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX & iY);
						break;

					case (byte)OpCode.Xor:	// xor
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX ^ iY);
						break;

					case (byte)OpCode.Or:	// or
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX | iY);
						break;

					// C# masks the shift count to its low five bits, so a count of 33 shifts by 1.
					case (byte)OpCode.Lsh:	// shift left
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX << iY);
						break;

					case (byte)OpCode.Rsh:	// shift right
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX >> iY);
						break;

					case (byte)OpCode.Neg:	// complement
						iX = localFrame.Pop();
						localFrame.Push(~iX);
						break;

					// Both operands are already popped, so neither side is short-circuited; the
					// result goes through Frame's bool overload of Push.
					case (byte)OpCode.LogAnd:	// logical and
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX != 0 && iY != 0);
						break;

					case (byte)OpCode.LogOr:	// logical or
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX != 0 || iY != 0);
						break;

					case (byte)OpCode.LogNot:	// logical not
						iX = localFrame.Pop();
						localFrame.Push(iX == 0);
						break;

					// Comparisons push a bool through the same overload; the left operand is the
					// value beneath the top.
					case (byte)OpCode.Equal:	// ==
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX == iY);
						break;

					case (byte)OpCode.NotEqual:	// !=
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX != iY);
						break;

					case (byte)OpCode.Greater:	// >
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX > iY);
						break;

					case (byte)OpCode.Less:	// <
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX < iY);
						break;

					case (byte)OpCode.GrtEqual:	// >=
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX >= iY);
						break;

					case (byte)OpCode.LssEqual:	// <=
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						localFrame.Push(iX <= iY);
						break;

					case (byte)OpCode.UnaryNeg:	// negate
						iX = localFrame.Pop();
						localFrame.Push(-iX);
						break;

					case (byte)OpCode.UnaryPos:	// unary plus
						iX = localFrame.Pop();
						localFrame.Push(iX);
						break;
					// -----------------

					case (byte)OpCode.Inc:	// increment
						iX = localFrame.Pop();
						localFrame.Push(iX + 1);
						break;

					case (byte)OpCode.Dec:	// decrement
						iX = localFrame.Pop();
						localFrame.Push(iX - 1);
						break;

					// Multiply-by-2 and multiply-by-4 done as left shifts of the top value.
					case (byte)OpCode.MulC2:	// shift left 1
						iX = localFrame.Pop();
						localFrame.Push(iX << 1);
						break;

					case (byte)OpCode.MulC4:	// shift left 2
						iX = localFrame.Pop();
						localFrame.Push(iX << 2);
						break;

					// The offset is a signed 16-bit little-endian value relative to the opcode
					// byte.
					case (byte)OpCode.GotoS:	// relative jump
						pc++;
						jumpValue = bytecode[pc];
						pc++;
						// Casting the shifted high byte to short makes a high byte of 0xFF
						// negative, so bytes FA FF give an offset of -6.
						jumpValue |= (short)(bytecode[pc] << 8);
						// One is subtracted because the pc++ at the bottom of the loop adds it
						// back: an opcode at 20 with offset -6 resumes at 14.
						pc = opcodeAddress + jumpValue - 1;
						break;

					// The condition is popped after the offset bytes are read, so pc already sits
					// past the operands whether or not the jump is taken.
					case (byte)OpCode.JumpZS:	// jump if zero
						pc++;
						jumpValue = bytecode[pc];
						pc++;
						jumpValue |= (short)(bytecode[pc] << 8);
						iX = localFrame.Pop();
						if (iX == 0)
							pc = opcodeAddress + jumpValue - 1;
						break;

					case (byte)OpCode.JumpNZS:	// jump if not zero
						pc++;
						jumpValue = bytecode[pc];
						pc++;
						jumpValue |= (short)(bytecode[pc] << 8);
						iX = localFrame.Pop();
						if (iX != 0)
							pc = opcodeAddress + jumpValue - 1;
						break;

					// Absolute jump whose target is a 32-bit little-endian bytecode index.
					case (byte)OpCode.Goto:	// absolute jump
						pc++;
						iValue = bytecode[pc];
						pc++;
						iValue |= bytecode[pc] << 8;
						pc++;
						iValue |= bytecode[pc] << 16;
						pc++;
						iValue |= bytecode[pc] << 24;
						// Minus one offsets the loop's pc++, so target 40 resumes at 40.
						pc = iValue - 1;
						break;

					// Both call forms read a 16-bit little-endian method index; only CallV asks
					// for the return value to be pushed onto this frame.
					case (byte)OpCode.Call:	// call, discard result
					case (byte)OpCode.CallV:	// call, push result
						pc++;
						iValue = bytecode[pc];
						pc++;
						iValue |= bytecode[pc] << 8;
						// A failed call (unknown index or failure in the callee) stops this method
						// at once and the false propagates up through every caller.
						if (!CallMethodIndex(method, memory, localFrame, iValue, (opcode == (byte)OpCode.CallV))) {
							deadmanCheck.Stop();
							return false;
						}
						break;

					case (byte)OpCode.Ret:	// return

						// Ret leaves returnValue at 0.
						endExecution = true;
						break;

					// The return value is the top of this frame's stack; anything beneath it is
					// dropped along with the frame.
					case (byte)OpCode.RetV:	// return value
						returnValue = localFrame.Pop();
						endExecution = true;
						break;

					// Loads take an address from the stack and push a 1-, 2- or 4-byte value read
					// through Memory.GetValue.
					case (byte)OpCode.LoadByte:	// load byte
						iX = localFrame.Pop();
						iY = memory.GetValue(iX, 1);
						localFrame.Push(iY);
						break;

					case (byte)OpCode.LoadUShort:	// load short
						iX = localFrame.Pop();
						iY = memory.GetValue(iX, 2);
						localFrame.Push(iY);
						break;

					case (byte)OpCode.LoadInt:	// load word
						iX = localFrame.Pop();
						iY = memory.GetValue(iX, 4);
						localFrame.Push(iY);
						break;

					// Stores expect the address pushed first and the value on top: [.., address,
					// value].
					case (byte)OpCode.StoreByte:	// store byte
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						memory.SetValue(iX, 1, iY);
						break;

					case (byte)OpCode.StoreUShort:	// store short
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						memory.SetValue(iX, 2, iY);
						break;

					case (byte)OpCode.StoreInt:	// store word
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						memory.SetValue(iX, 4, iY);
						break;

					// These stores leave the stored value on the stack so an assignment can be
					// used as an expression, as in a = b = 5.
					case (byte)OpCode.StorePushByte:	// store byte, keep value
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						memory.SetValue(iX, 1, iY);
						localFrame.Push(iY);
						break;

					case (byte)OpCode.StorePushUShort:	// store short, keep value
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						memory.SetValue(iX, 2, iY);
						localFrame.Push(iY);
						break;

					case (byte)OpCode.StorePushInt:	// store word, keep value
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						memory.SetValue(iX, 4, iY);
						localFrame.Push(iY);
						break;

					// Checks the top two values without consuming them; the top goes as the first
					// argument and the one beneath as the second, the same order the buffer loops
					// below use for buffer address and element index.
					case (byte)OpCode.DbgPop:	// check array bounds
						iY = localFrame.Pop();
						iX = localFrame.Pop();
						method.script.CheckArrayBounds(method, iY, iX);
						localFrame.Push(iX);
						localFrame.Push(iY);
						break;

					// The line number is pushed first and the column on top.
					case (byte)OpCode.DebugInfo:	// line and column
						debugColumn = localFrame.Pop();
						debugLine = localFrame.Pop();
						break;

					// Both opcodes consume nothing and change nothing.
					case (byte)OpCode.Nop:
					case (byte)OpCode.DebugBreak:
						break;

					// Any unlisted opcode value ends the method with false and prints the last
					// recorded line and column.
					default:
						Results.ShowOutputDebug("Unrecognized OpCode: {0:X2} ({1})", opcode, GetDebugLineColumnText());
						deadmanCheck.Stop();
						return false;
				}

				// Trace output is produced after the opcode has run, so it shows the stack as the
				// opcode left it.
				if (enableOutput)
				{
					// "trace"
					Results.ShowOutputDebug("{0,3} - {1:X2} ", opcodeAddress, opcode);
					Results.ShowOutputDebug(localFrame.AppendStack());
					Results.ShowOutputDebug("\n");
				}
				// Advancing here means every case leaves pc on its own last byte, or one before a
				// jump target.
				pc++;

			}

			// Reached by running off the end, a Ret or RetV, or the time limit; all of these
			// return true.
			deadmanCheck.Stop();

			return (true);
		}

		static public string GetDebugLineColumnText()
		{
			return string.Format("[Line {0}, Column {1}]", debugLine, debugColumn);
		}

		// virtual os
		public static bool CallMethodIndex(Method originMethod, Memory memory, Frame localFrame, int index, bool pushReturn)
		{
			Script script = originMethod.script;

			// A negative index is rejected before any lookup, and the arguments stay on the
			// caller's stack.
			if (index < 0)
				return false;

			// check for native call
			if (index >= script.methodList.Count)
			{
				// Indices at or past the script's method count go to native handlers keyed by
				// fixed numbers; each handler pops its own arguments and pushes a result only when
				// pushReturn is set and it takes that flag.
				switch (index)
				{
					// script super-set functions
					case 50000: return GraphicsDrawBitmap(originMethod, memory, localFrame);
					case 50001: return TextFormat(originMethod, memory, localFrame);
					case 50002: return GraphicsTextOut(originMethod, memory, localFrame);
					case 50003: return GraphicsTextOutColor(originMethod, memory, localFrame);
					case 50004: return GraphicsSetBackgroundMode(originMethod, memory, localFrame);
					case 50005: return GraphicsDrawBackground(originMethod, memory, localFrame);
					case 50006: return CANTransmitMessage(originMethod, memory, localFrame);
					case 50007: return CANReceiveMessage(originMethod, memory, localFrame, pushReturn);
					case 50008: return CANSetSpeed(originMethod, memory, localFrame);
					case 50009: return CANSetFilter(originMethod, memory, localFrame);
					case 50010: return GraphicsDrawLine(originMethod, memory, localFrame);
					case 50011: return GraphicsFillRegion(originMethod, memory, localFrame);
					case 50012: return GraphicsSetFont(originMethod, memory, localFrame);
					case 50013: return FileOpen(originMethod, memory, localFrame, pushReturn);
					case 50014: return FileClose(originMethod, memory, localFrame, pushReturn);
					case 50015: return FileRead(originMethod, memory, localFrame, pushReturn);
					case 50016: return FileWrite(originMethod, memory, localFrame, pushReturn);
					case 50017: return FileGetPosition(originMethod, memory, localFrame, pushReturn);
					case 50018: return FileSetPosition(originMethod, memory, localFrame, pushReturn);
					case 50019: return FileGetSize(originMethod, memory, localFrame, pushReturn);
					case 50020: return GraphicsEraseRegion(originMethod, memory, localFrame);
					case 50021: return VideoSetOptions(originMethod, memory, localFrame);
					case 50022: return FileReadLine(originMethod, memory, localFrame, pushReturn);
					case 50023: return TouchRead(originMethod, memory, localFrame, pushReturn);
					case 50024: return SystemSetTime(originMethod, memory, localFrame);
					case 50025: return MathSqrt(originMethod, memory, localFrame, pushReturn);
					case 50026: return NetSendEmail(originMethod, memory, localFrame, pushReturn);
					case 50027: return GraphicsDrawBitmapSource(originMethod, memory, localFrame);
					case 50028: return SystemSetOptions(originMethod, memory, localFrame);
					case 50029: return BluetoothWriteValue(originMethod, memory, localFrame, pushReturn);
					case 50030: return BluetoothReadValue(originMethod, memory, localFrame, pushReturn);
					case 50031: return SystemWriteEEPROM(originMethod, memory, localFrame, pushReturn);
					case 50032: return SystemReadEEPROM(originMethod, memory, localFrame, pushReturn);
					case 50033: return SystemTrace(originMethod, memory, localFrame);
					case 50034: return SystemReadRegister(originMethod, memory, localFrame, pushReturn);
					case 50035: return SystemWriteRegister(originMethod, memory, localFrame);
					case 50036: return VideoPlay(originMethod, memory, localFrame, pushReturn);
					case 50037: return VideoStop(originMethod, memory, localFrame, pushReturn);
					case 50038: return VideoIsPlaying(originMethod, memory, localFrame, pushReturn);
					case 50039: return GraphicsDrawBitmapTargetSource(originMethod, memory, localFrame);
					case 50040: return GraphicsSetBitmapRotation(originMethod, memory, localFrame);
					case 50041: return SystemGetElapsedMS(originMethod, memory, localFrame, pushReturn);

					// module functions - red
					case 50042: return ModuleSetLEDColor(originMethod, memory, localFrame);
					case 50043: return ModuleReadSwitches(originMethod, memory, localFrame, pushReturn);
					case 50044: return ModuleWriteLEDs(originMethod, memory, localFrame);
					case 50045: return ModuleGetLEDColor(originMethod, memory, localFrame, pushReturn);
					case 50046: return CANGetStatus(originMethod, memory, localFrame, pushReturn);
					case 50047: return ModuleWriteRelays(originMethod, memory, localFrame);
					case 50048: return ModuleReadFeedback(originMethod, memory, localFrame, pushReturn);
					case 50049: return ModuleReadVoltage(originMethod, memory, localFrame, pushReturn);

					// module functions - serial
					case 50050: return ModuleReadSerial(originMethod, memory, localFrame, pushReturn);
					case 50051: return ModuleWriteSerial(originMethod, memory, localFrame, pushReturn);

					default: break;
				}
				// An index past the method list that matches no native number fails the call,
				// which stops the calling method.
				return false;
			}

			// else script method
			Method callMethod = script.methodList[index];
			// Indices below the method count name script methods and run through a new frame.
			return CallMethod(script, callMethod, memory, localFrame, pushReturn);
		}

		/// <summary>
		/// Callee locals sit below the caller's, so the memory stack pointer moves down by the
		/// callee's stackSize and is restored afterwards.
		/// </summary>
		public static bool CallMethod(Script script, Method callMethod, Memory memory, Frame localFrame, bool pushReturn)
		{
			// need to locally track original sp to restore after executing call
			int originSP = memory.stackPointer;

			// Example: stack pointer 1000 with stackSize 16 gives a new base of 984, and the
			// callee's frame and PushSP both see 984.
			memory.stackPointer -= callMethod.localScope.stackSize;
			Frame callFrame = new Frame(memory.stackPointer);

			// Arguments were pushed in declaration order, so the last parameter is on top and the
			// loop fills parameters from last to first.
			int parameterIndex = callMethod.parameterList.Count - 1;
			Variable variable;
			int value;
			int parameterAddress;
			int returnValue;
			for (int i = parameterIndex; i >= 0; i--)
			{
				variable = callMethod.parameterList[i];
				value = localFrame.Pop();
				// Each parameter is written into the callee's local block at its own offset and
				// size: offset 4 with base 984 stores at 988.
				parameterAddress = memory.stackPointer + variable.address;
				memory.SetValue(parameterAddress, variable.typeSize, value);
			}

			returnValue = 0;
			bool retval = InterpretMethod(callMethod, callFrame, out returnValue);
			// The stack pointer is restored whether or not the callee succeeded.
			memory.stackPointer = originSP;

			// The return value is pushed when asked for even after a failed call, in which case it
			// is the value the callee had set, 0 if it never set one.
			if (pushReturn)
				localFrame.Push(returnValue);

			return retval;
		}

		/// <summary>
		/// Must run before the script's methods execute so constants, globals and file slots start
		/// in a known state.
		/// </summary>
		public static bool InitScript(Script script)
		{
			int i;

			// setup memory constant
			foreach (Variable variable in script.constantPool.constantList)
			{
				// String constants are copied one byte per character, keeping only the low byte of
				// each char, followed by a zero terminator; "Hi" at address 100 fills 100 and 101
				// and puts 0 at 102.
				if (variable.type == VariableType.String)
				{
					for (i = 0; i < variable.text.Length; i++)
					{
						script.memory.memoryBuffer[variable.address + i] = (byte)variable.text[i];
					}
					script.memory.memoryBuffer[variable.address + i] = 0;
				}
			}

			// setup memory for globals
			foreach (Variable variable in script.globalScope.variableList)
			{
				// Only plain scalar globals receive their initial value here; arrays and schematic
				// variables are left as they are in memory.
				if (variable.isSchematic == false && variable.isArray == false)
				{
					script.memory.SetValue(variable.address, variable.typeSize, variable.value);
				}
			}

			// reset file system
			for (i = 0; i < maxFileStream; i++)
			{
				// Any stream left open by an earlier run is closed so its slot and handle can be
				// reused.
				if (fileStreamList[i] != null)
				{
					fileStreamList[i].Close();
					fileStreamList[i] = null;
				}
			}

			return (true);
		}

		// ------------------------------------------------------
		// Script Super-Set functions


		// Super-script functions

		public static bool GraphicsDrawBitmap(Method method, Memory memory, Frame localFrame)
		{
			// parameters from stack
			// - x
			// - y
			// - filename

			int addressFilename = localFrame.Pop();
			// Arguments come off the stack in reverse of the parameter list: filename address on
			// top, then y, then x.
			int y = localFrame.Pop();
			int x = localFrame.Pop();

			string filename = memory.GetString(method, addressFilename);

			// Consuming the flag here makes a rotation set by GraphicsSetBitmapRotation apply to
			// this one draw only.
			if( enableBitmapRotation ) {
				enableBitmapRotation = false;
				method.script.design.GraphicsDrawBitmap(x, y, filename, bitmapRotation, bitmapOriginX, bitmapOriginY);
			}
			else {
				method.script.design.GraphicsDrawBitmap(x, y, filename);
			}
			return true;
		}

		/// <summary>
		/// Copies a width by height region starting at (sourceX, sourceY) of the image file to
		/// (destX, destY) without scaling.
		/// </summary>
		public static bool GraphicsDrawBitmapSource(Method method, Memory memory, Frame localFrame)
		{
			// parameters from stack
			// - destx
			// - desty
			// - width
			// - height
			// - filename
			// - sourcex
			// - sourcey

			int sourceY = localFrame.Pop();
			int sourceX = localFrame.Pop();
			int addressFilename = localFrame.Pop();
			int height = localFrame.Pop();
			int width = localFrame.Pop();
			int destY = localFrame.Pop();
			int destX = localFrame.Pop();

			string filename = memory.GetString(method, addressFilename);
			if (enableBitmapRotation)
			{
				enableBitmapRotation = false;
				// The rotated path uses the size-and-source call, passing width and height for
				// both target and source and white as the colour.
				method.script.design.GraphicsDrawBitmapTargetSourceRotation(destX, destY, width, height,
																			filename, sourceX, sourceY, width, height, new MyColor(255, 255, 255), bitmapRotation, bitmapOriginX, bitmapOriginY);
			}
			else
			{
				method.script.design.GraphicsDrawBitmapSource(destX, destY, width, height,
															   filename, sourceX, sourceY);
			}

			return true;
		}

		/// <summary>
		/// Like GraphicsDrawBitmapSource, but target and source sizes are given separately and a
		/// colour value is passed; the colour argument is on top of the stack.
		/// </summary>
		public static bool GraphicsDrawBitmapTargetSource(Method method, Memory memory, Frame localFrame)
		{
			// parameters from stack
			// - destx
			// - desty
			// - destw
			// - desth
			// - filename
			// - sourcex
			// - sourcey
			// - sourcew
			// - sourceh
			// - color

			int colorValue = localFrame.Pop();
			int sourceHeight = localFrame.Pop();
			int sourceWidth = localFrame.Pop();
			int sourceY = localFrame.Pop();
			int sourceX = localFrame.Pop();
			int addressFilename = localFrame.Pop();
			int destHeight = localFrame.Pop();
			int destWidth = localFrame.Pop();
			int destY = localFrame.Pop();
			int destX = localFrame.Pop();

			string filename = memory.GetString(method, addressFilename);

			if (enableBitmapRotation)
			{
				enableBitmapRotation = false;
				// Consumes the one-shot rotation exactly as the other bitmap draws do.
				method.script.design.GraphicsDrawBitmapTargetSourceRotation(destX, destY, destWidth, destHeight,
															filename, sourceX, sourceY, sourceWidth, sourceHeight, Render.UIntToColor((uint)colorValue),
															bitmapRotation, bitmapOriginX, bitmapOriginY);
			}
			else
			{
				method.script.design.GraphicsDrawBitmapTargetSource(destX, destY, destWidth, destHeight,
															filename, sourceX, sourceY, sourceWidth, sourceHeight, Render.UIntToColor((uint)colorValue));
			}

			return true;
		}

		// Virtual os
		public static bool GraphicsSetBitmapRotation(Method method, Memory memory, Frame localFrame)
		{
			// parameters from stack
			// - rotation
			// - originx
			// - originy

			enableBitmapRotation = true;
			// Values pop in reverse: origin Y is on top, then origin X, then the rotation angle;
			// none of them are range-checked.
			bitmapOriginY = localFrame.Pop();
			bitmapOriginX = localFrame.Pop();
			bitmapRotation = localFrame.Pop();

			return true;
		}

		// Virtual os
		public static bool VideoSetOptions(Method method, Memory memory, Frame localFrame)
		{
			// parameters from stack
			// - flags

			localFrame.Pop();

			// Pops the one flags argument and does nothing else, so the caller's stack stays
			// balanced.
			return true;
		}

		// Virtual os
		public static bool SystemSetOptions(Method method, Memory memory, Frame localFrame)
		{
			// parameters from stack
			// - flags

			localFrame.Pop();

			return true;
		}

		// Virtual os
		public static bool SystemSetTime(Method method, Memory memory, Frame localFrame)
		{
			// parameters from stack

			// - seconds
			// - minutes
			// - hours
			// - date
			// - month
			// - year

			localFrame.Pop();
			// Six values are popped to match the six time parameters; nothing else is done with
			// them.
			localFrame.Pop();
			localFrame.Pop();
			localFrame.Pop();
			localFrame.Pop();
			localFrame.Pop();

			return true;
		}


		// updated for 32 bit native toolset

		static public bool TextFormat(Method method, Memory memory, Frame localFrame)
		{
			// Stack layout from bottom: output address, format address, the value arguments, then
			// the argument count on top.
			int outputAddress, formatAddress, count;
			string formatString = null;
			string textString = "";
			object[] args = null;

			// With a count of zero or less, args stays null and no arguments are popped.
			count = localFrame.Pop();
			if (count > 0)
				args = new object[count];

			// Popped values are stored from the end back, restoring source order: with [.., a, b,
			// 2] the array becomes {a, b}.
			for (int i = 0; i < count; i++)
			{
				// int value - parameter
				args[count - i - 1] = localFrame.Pop();
			}

			// format - string
			formatAddress = localFrame.Pop();
			// output - string
			outputAddress = localFrame.Pop();

			// The formatted text is produced by the sprintf helper, which also receives memory,
			// and is written back as a string at the output address.
			formatString = memory.GetString(method, formatAddress);
			textString = AT.MIN.Tools.sprintf(memory, formatString, args);
			memory.SetString(method, outputAddress, textString);

			return true;
		}

		// Virtual os
		static public bool GraphicsTextOut(Method method, Memory memory, Frame localFrame)
		{
			// Pops text address, then y, then x, and draws the string with the design's current
			// font and colours.
			int addressText = localFrame.Pop();
			int y = localFrame.Pop();
			int x = localFrame.Pop();
			string text = memory.GetString(method, addressText);
			method.script.design.GraphicsTextOut(x, y, text);
			return (true);
		}


		// Virtual os
		static public bool GraphicsTextOutColor(Method method, Memory memory, Frame localFrame)
		{
			// Both colours are reinterpreted as unsigned 32-bit values for Render.UIntToColor; the
			// background colour is on top of the stack.
			int backgroundColor = localFrame.Pop();
			int color = localFrame.Pop();
			int addressText = localFrame.Pop();
			int y = localFrame.Pop();
			int x = localFrame.Pop();
			string text = memory.GetString(method, addressText);
			method.script.design.GraphicsTextOut(x, y, text, Render.UIntToColor((UInt32)(color)), Render.UIntToColor((UInt32)(backgroundColor)));
			return (true);
		}

		// Virtual os
		static public bool GraphicsSetFont(Method method, Memory memory, Frame localFrame)
		{
			int fontNum = localFrame.Pop();
			method.script.design.GraphicsSetFont(fontNum);
			return (true);
		}

		// Virtual os
		public static bool GraphicsSetBackgroundMode(Method method, Memory memory, Frame localFrame)
		{
			// parameters from stack
			// - mode

			int mode = localFrame.Pop();
			// The integer is cast to BackgroundMode without a range check.
			method.script.design.backgroundMode = (CANcreate.BackgroundMode)mode;

			return true;
		}

		// Virtual os
		public static bool GraphicsDrawBackground(Method method, Memory memory, Frame localFrame)
		{
			// parameters from stack
			// - filename

			int addressFilename = localFrame.Pop();
			string filename = memory.GetString(method, addressFilename);
			method.script.design.GraphicsDrawBackground(filename);
			return true;
		}

		/// <summary>
		/// Sends a message whose payload is copied out of script memory; arguments are port, id,
		/// length and buffer address, with the buffer address on top.
		/// </summary>
		static public bool CANTransmitMessage(Method method, Memory memory, Frame localFrame)
		{
			int address = localFrame.Pop();
			int length = localFrame.Pop();
			int id = localFrame.Pop();
			int port = localFrame.Pop();
			// Each byte is bounds-checked against the buffer before it is read, and the low byte
			// of each loaded value is kept.
			byte[] data = new byte[length];
			for (int i = 0; i < length; i++)
			{
				method.script.CheckArrayBounds(method, address, i);
				data[i] = (byte)memory.GetValue(address + i, 1);
			}
			Simulator.TransmitCANMessage(port, (UInt32)(id), length, data);
			return (true);
		}

		/// <summary>
		/// Arguments are port and three addresses for id, length and data, with the data address on
		/// top.
		/// </summary>
		static public bool CANReceiveMessage(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			int addressData = localFrame.Pop();
			int addressLength = localFrame.Pop();
			int addressId = localFrame.Pop();
			int port = localFrame.Pop();
			bool result = false;
			UInt32 id;
			int length;
			// The receive buffer holds eight bytes, the payload size of a classic CAN frame.
			byte[] data = new byte[8];
			result = Simulator.ReceiveCANMessage(port, out id, out length, data);
			if (result)
			{
				// Memory is written only when a message was received; id and length are stored as
				// 4-byte values, then each data byte with a bounds check.
				memory.SetValue(addressId, 4, (int)id);
				memory.SetValue(addressLength, 4, length);
				for (int i = 0; i < length; i++)
				{
					method.script.CheckArrayBounds(method, addressData, i);
					memory.SetValue(addressData + i, 1, data[i]);
				}
			}
			// The handler always reports success to the interpreter; whether a message arrived is
			// returned to the script as the bool result.
			if (pushReturn)
				localFrame.Push(result);
			return (true);
		}

		// Virtual os
		static public bool GraphicsDrawLine(Method method, Memory memory, Frame localFrame)
		{
			int color = localFrame.Pop();
			int y2 = localFrame.Pop();
			int x2 = localFrame.Pop();
			int y1 = localFrame.Pop();
			int x1 = localFrame.Pop();
			method.script.design.GraphicsDrawLine(x1, y1, x2, y2, Render.UIntToColor((UInt32)(color)));
			return (true);
		}

		// Virtual os 
		static public bool CANSetSpeed(Method method, Memory memory, Frame localFrame)
		{
			// Pops the port and the speed and applies neither.
			int port = localFrame.Pop();
			int speed = localFrame.Pop();
			return (true);
		}

		// Virtual os 
		static public bool CANSetFilter(Method method, Memory memory, Frame localFrame)
		{
			// Arguments are port, id and mask, with the mask on top.
			int mask = localFrame.Pop();
			int id = localFrame.Pop();
			int port = localFrame.Pop();
			MessageFilter filter = null;
			// The first filter already listed for this port is overwritten in place, so repeated
			// calls for one port update it rather than add another.
			for (int i = 0; i < Connect.scriptFilterList.Count; i++)
			{
				filter = Connect.scriptFilterList[i];
				if (filter.Port == port)
				{
					filter.ID = id;
					filter.Mask = mask;
					return true;
				}
			}
			// Only a port with no filter listed yet adds a new one.
			Connect.scriptFilterList.Add(new MessageFilter(port, id, mask));
			return (true);
		}

		// Virtual os
		static public bool GraphicsFillRegion(Method method, Memory memory, Frame localFrame)
		{
			int color = localFrame.Pop();
			int height = localFrame.Pop();
			int width = localFrame.Pop();
			int y = localFrame.Pop();
			int x = localFrame.Pop();
			method.script.design.GraphicsFillRegion(x, y, width, height, Render.UIntToColor((UInt32)(color)));
			return (true);
		}

		// Virtual os
		static public bool GraphicsEraseRegion(Method method, Memory memory, Frame localFrame)
		{
			// Pops height, width, y and x in that order and erases the region without a colour
			// argument.
			int height = localFrame.Pop();
			int width = localFrame.Pop();
			int y = localFrame.Pop();
			int x = localFrame.Pop();
			method.script.design.GraphicsEraseRegion(x, y, width, height);
			return (true);
		}

		//-------------- file methods -------------------

		// Virtual os
		static public bool FileOpen(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// Arguments are the filename address and the mode, with the mode on top.
			int mode = localFrame.Pop();
			int addressFilename = localFrame.Pop();

			string directory = Simulator.GetSimulateDirectory();
			// The script's filename is joined to the simulation directory with a backslash, so
			// names are relative to that directory.
			string filename = directory + @"\" + memory.GetString(method, addressFilename);

			FileMode fileMode = FileMode.Open;
			FileAccess fileAccess = FileAccess.Read;

			// Modes: 1 read, 2 append for writing, 3 create or truncate for writing, 4 read and
			// write an existing file.
			switch (mode)
			{
				case 1:
					fileMode = FileMode.Open;
					fileAccess = FileAccess.Read;
					break;
				case 2:
					fileMode = FileMode.Append;
					fileAccess = FileAccess.Write;
					break;
				case 3:
					fileMode = FileMode.Create;
					fileAccess = FileAccess.Write;
					break;
				case 4:
					fileMode = FileMode.Open;
					fileAccess = FileAccess.ReadWrite;
					break;
				// Any other mode keeps the defaults set above, opening an existing file for
				// reading.
				default:
					break;
			}

			int returnValue = -1;

			// find open slot
			int fileSlot;
			// Uses the lowest free slot; after the loop fileSlot equals maxFileStream when all
			// four are taken.
			for (fileSlot = 0; fileSlot < maxFileStream; fileSlot++)
			{
				if (fileStreamList[fileSlot] == null)
					break;
			}
			// With every slot in use the open fails with -1 and no file is touched.
			if (fileSlot == maxFileStream)
			{
				returnValue = -1;
			}
			else
			{
				// open file
				try
				{
					// Both paths are resolved to absolute form so ".." parts are collapsed before
					// the prefix is compared.
					string basePath = Path.GetFullPath(directory + @"\");
					string fullPath = Path.GetFullPath(filename);
					// A resolved path that does not begin with the simulation directory (case
					// ignored) is refused with -1 and no file is opened.
					if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
					{
						returnValue = -1;
					}
					else
					{
						fileStreamList[fileSlot] = new FileStream(fullPath, fileMode, fileAccess);
						// The handle is slot + 1, so slot 0 returns handle 1 and 0 is never handed
						// out.
						returnValue = fileSlot + 1;	// 1 based
					}
				}
				catch (Exception)
				{
					// Any exception from path resolution or opening, such as a missing file in
					// read mode, returns -1 and leaves the slot empty.
					returnValue = -1;
				}
			}

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;
		}

		// Virtual os
		static public bool FileClose(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{

			// Handles are 1-based; handle 1 maps to slot 0.
			int fileHandle = localFrame.Pop();

			int returnValue = -1;

			// After this decrement a handle of 0 becomes -1 and is rejected by the range test
			// below.
			fileHandle--; // 1 based to 0 based

			if (fileHandle < 0 || fileHandle >= maxFileStream)
			{
				returnValue = -1;
			}
			else if (fileStreamList[fileHandle] == null)
			{
				returnValue = -1;
			}
			else
			{
				fileStreamList[fileHandle].Close();
				fileStreamList[fileHandle] = null;
				// Returns 1 after closing and freeing the slot; a bad or already closed handle
				// returns -1.
				returnValue = 1;
			}

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;
		}

		// Virtual os
		static public bool FileRead(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// Arguments are handle, buffer address and length, with the length on top.
			int length = localFrame.Pop();
			int buffer = localFrame.Pop();
			int fileHandle = localFrame.Pop();

			int returnValue = -1;

			// The whole destination range is bounds-checked before the handle is even validated.
			for (int i = 0; i < length; i++)
			{
				method.script.CheckArrayBounds(method, buffer, i);
			}

			fileHandle--; // 1 based to 0 based

			if (fileHandle < 0 || fileHandle >= maxFileStream)
			{
				returnValue = -1;
			}
			else if (fileStreamList[fileHandle] == null)
			{
				returnValue = -1;
			}
			else
			{
				// Bytes are first read into a temporary array, then copied into script memory one
				// byte at a time, and the requested length is returned.
				byte[] localBuffer = new byte[length];
				try
				{
					fileStreamList[fileHandle].Read(localBuffer, 0, length);
					for (int i = 0; i < length; i++)
					{
						memory.SetValue(buffer + i, 1, localBuffer[i]);
					}
					returnValue = length;
				}
				catch
				{
					returnValue = -1;
				}
			}

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;
		}

		// Virtual os
		static public bool FileWrite(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// Same argument order as FileRead: handle, buffer address, then length on top.
			int length = localFrame.Pop();
			int buffer = localFrame.Pop();
			int fileHandle = localFrame.Pop();

			int returnValue = -1;

			fileHandle--; // 1 based to 0 based

			if (fileHandle < 0 || fileHandle >= maxFileStream)
			{
				returnValue = -1;
			}
			else if (fileStreamList[fileHandle] == null)
			{
				returnValue = -1;
			}
			else
			{
				byte[] localBuffer = new byte[length];
				try
				{
					// Each byte is bounds-checked and copied from script memory before the single
					// write call, and any exception in that block returns -1.
					for (int i = 0; i < length; i++)
					{
						method.script.CheckArrayBounds(method, buffer, i);
						localBuffer[i] = (byte)memory.GetValue(buffer + i, 1);
					}
					fileStreamList[fileHandle].Write(localBuffer, 0, length);
					returnValue = length;
				}
				catch
				{
					returnValue = -1;
				}
			}

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;
		}

		// Virtual os
		static public bool FileGetPosition(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			int fileHandle = localFrame.Pop();

			int returnValue = -1;

			fileHandle--; // 1 based to 0 based

			if (fileHandle < 0 || fileHandle >= maxFileStream)
			{
				returnValue = -1;
			}
			else if (fileStreamList[fileHandle] == null)
			{
				returnValue = -1;
			}
			else
			{
				try
				{
					// The stream's 64-bit position is cast to int for the script.
					returnValue = (int)fileStreamList[fileHandle].Position;
				}
				catch
				{
					returnValue = -1;
				}
			}

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;

		}

		// Virtual os
		static public bool FileSetPosition(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			int location = localFrame.Pop();
			int fileHandle = localFrame.Pop();

			int returnValue = -1;

			fileHandle--; // 1 based to 0 based

			if (fileHandle < 0 || fileHandle >= maxFileStream)
			{
				returnValue = -1;
			}
			else if (fileStreamList[fileHandle] == null)
			{
				returnValue = -1;
			}
			else
			{
				try
				{
					// Returns 1 once the position is set; an exception from the stream returns -1.
					fileStreamList[fileHandle].Position = (long)location;
					returnValue = 1;
				}
				catch
				{
					returnValue = -1;
				}
			}

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;
		}

		// Virtual os
		static public bool FileGetSize(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			int fileHandle = localFrame.Pop();

			int returnValue = -1;

			fileHandle--; // 1 based to 0 based

			if (fileHandle < 0 || fileHandle >= maxFileStream)
			{
				returnValue = -1;
			}
			else if (fileStreamList[fileHandle] == null)
			{
				returnValue = -1;
			}
			else
			{
				try
				{
					// The stream's 64-bit length is cast to int for the script.
					returnValue = (int)fileStreamList[fileHandle].Length;
				}
				catch
				{
					returnValue = -1;
				}
			}

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;

		}


		// Virtual os
		static public bool FileReadLine(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// Arguments are handle, buffer address and maximum character count, with the maximum
			// on top.
			int max = localFrame.Pop();
			int buffer = localFrame.Pop();
			int fileHandle = localFrame.Pop();

			fileHandle--; // 1 based to 0 based

			int returnValue = -1;

			if (fileHandle < 0 || fileHandle >= maxFileStream)
			{
				returnValue = -1;
			}
			else if (fileStreamList[fileHandle] == null)
			{
				returnValue = -1;
			}
			else
			{
				int b;
				int i = 0;
				try
				{
					// Reads byte by byte until the line ends or max characters have been stored;
					// after max characters no terminator is written.
					while (i < max)
					{
						b = fileStreamList[fileHandle].ReadByte();
						// End of stream is turned into a 0, so it ends the line like a newline.
						if (b == -1)
							b = 0;
						// Carriage returns are skipped without advancing i, so "\r\n" line endings
						// store no '\r'.
						if (b == '\r')
							continue;
						// A newline is replaced by the zero terminator and is consumed from the
						// stream.
						if (b == '\n')
							b = 0;
						method.script.CheckArrayBounds(method, buffer, i);
						memory.SetValue(buffer + i, 1, b);
						// The terminator is stored before breaking but not counted, so "ab\r\n"
						// stores 'a', 'b', 0 and returns 2.
						if (b == 0)
							break;
						i++;
					}
					// At end of stream this returns 0 for an empty line as well as for no more
					// data.
					returnValue = i;
				}
				catch
				{
					returnValue = -1;
				}
			}

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;
		}

		// Virtual os
		static public bool TouchRead(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// Arguments are two addresses for X and Y, with Y on top.
			int addressY = localFrame.Pop();
			int addressX = localFrame.Pop();
			int touch = 0;

			// simulate touch pressed
			if (Simulator.touchSimulate.X != -1)
			{
				// The simulator uses X == -1 to mean no touch; otherwise 1 is returned and both
				// coordinates are written as 4-byte values, while with no touch memory is left
				// alone and 0 is returned.
				touch = 1;
				memory.SetValue(addressX, 4, Simulator.touchSimulate.X);
				memory.SetValue(addressY, 4, Simulator.touchSimulate.Y);
			}
			else
			{
				touch = 0;
			}

			if (pushReturn)
				localFrame.Push(touch);

			return true;
		}

		// Virtual os
		public static bool MathSqrt(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// parameters from stack
			// - value

			int value = localFrame.Pop();

			// The square root is truncated toward zero, so 10 gives 3.
			if ( pushReturn)
				localFrame.Push((int)Math.Sqrt(value));

			return true;
		}

		// Virtual os
		public static bool NetSendEmail(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// parameters from stack
			// - addressTo
			// - addressSubject
			// - addressBody

			int addressBody = localFrame.Pop();
			int addressSubject = localFrame.Pop();
			int addressTo = localFrame.Pop();

			// Reads the to, subject and body strings from memory; the script is always given 1.
			string emailString = string.Format("To:{0}\nSubject:{1}\nBody:{2}",
				memory.GetString(method, addressTo), memory.GetString(method, addressSubject), memory.GetString(method, addressBody));

			if ( pushReturn)
				localFrame.Push(1);

			return true;
		}

		// Virtual os
		public static bool BluetoothWriteValue(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// parameters from stack
			// - device
			// - address
			// - length

			int length = localFrame.Pop();
			int address = localFrame.Pop();
			int device = localFrame.Pop();

			int returnValue = 0;

			// Only bounds-checks every byte of the buffer range and returns 0; nothing is written.
			for (int i = 0; i < length; i++)
			{
				method.script.CheckArrayBounds(method, address, i);
			}

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;
		}

		// Virtual os
		public static bool BluetoothReadValue(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// parameters from stack
			// - device
			// - address
			// - length

			int length = localFrame.Pop();
			int address = localFrame.Pop();
			int device = localFrame.Pop();

			int returnValue = 0;

			// simulate nothing read
			for (int i = 0; i < length; i++)
			{
				// Checks the buffer range as if it were filled, leaves memory unchanged and
				// returns 0.
				method.script.CheckArrayBounds(method, address, i);
			}

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;
		}

		// Virtual os
		public static bool SystemWriteEEPROM(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// parameters from stack
			// - device
			// - address
			// - length

			int length = localFrame.Pop();
			int address = localFrame.Pop();
			int device = localFrame.Pop();

			int returnValue = 0;

			for (int i = 0; i < length; i++)
			{
				// Checks the buffer range byte by byte and returns 0 without storing anything.
				method.script.CheckArrayBounds(method, address, i);
			}

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;
		}

		// Virtual os
		public static bool SystemReadEEPROM(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// parameters from stack
			// - device
			// - address
			// - length

			int length = localFrame.Pop();
			int address = localFrame.Pop();
			int device = localFrame.Pop();

			int returnValue = 0;

			// simulate nothing read
			for (int i = 0; i < length; i++)
			{
				// Checks the buffer range byte by byte and returns 0 without changing memory.
				method.script.CheckArrayBounds(method, address, i);
			}

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;
		}

		// Virtual os
		public static bool SystemTrace(Method method, Memory memory, Frame localFrame)
		{
			// parameters from stack
			// - address

			int address = localFrame.Pop();

			string text = memory.GetString(method, address);
			// Trailing newline and carriage-return characters are removed before the text goes to
			// the script's Trace.
			text = text.TrimEnd('\n', '\r');

			method.script.Trace(text);
			return true;
		}

		static public bool SystemReadRegister(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// parameters from stack
			// - register

			int registerNumber = localFrame.Pop();

			int result = 0;
			// Register 17 gives the current day of the week as .NET numbers it, Sunday 0 to
			// Saturday 6; every other register reads as 0.
			if (registerNumber == 17)
			{
				// current day of week
				result = (int)(DateTime.Now.DayOfWeek);
			}

			if (pushReturn)
				localFrame.Push(result);

			return true;
		}

		static public bool SystemWriteRegister(Method method, Memory memory, Frame localFrame)
		{
			// parameters from stack
			// - address
			// - numberOfItems

			localFrame.Pop();
			// Pops the two arguments and stores nothing.
			localFrame.Pop();
			return true;
		}

		static public bool VideoPlay(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{

			// parameters from stack
			// - filename

			localFrame.Pop();

			// The filename argument is popped unread and 0 is returned.
			int returnValue = 0;

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;
		}

		static public bool VideoStop(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			int returnValue = 0;

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;
		}

		static public bool VideoIsPlaying(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{

			int returnValue = 0;

			if (pushReturn)
				localFrame.Push(returnValue);

			return true;
		}


		static public bool SystemGetElapsedMS(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// The value comes straight from Simulator.timeElapsed.
			int result = Simulator.timeElapsed;

			if (pushReturn)
				localFrame.Push(result);

			return true;
		}

		
		// module functions - red

		static public bool ModuleSetLEDColor(Method method, Memory memory, Frame localFrame)
		{
			// parameters from stack
			// - index
			// - color

			int color= localFrame.Pop();
			int index = localFrame.Pop();

			// An index outside 0 to maxLEDs - 1 is ignored without any error.
			if (index >= 0 && index < Simulator.maxLEDs) {
				Simulator.ledColors[index] = color;
			}

			return true;
		}

		static public bool ModuleGetLEDColor(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// parameters from stack
			// - index

			int index = localFrame.Pop();

			int result = 0;

			// An out-of-range index reads as 0.
			if (index >= 0 && index < Simulator.maxLEDs) {
				result = Simulator.ledColors[index];
			}
			if (pushReturn)
				localFrame.Push(result);

			return true;
		}

		static public bool ModuleReadSwitches(Method method, Memory memory, Frame localFrame, bool pushReturn) {
			// no parameters from stack

			int result = Simulator.switchStates;

			if (pushReturn)
				localFrame.Push(result);

			return true;
		}

		static public bool ModuleWriteLEDs(Method method, Memory memory, Frame localFrame)
		{
			// Takes no arguments; it only raises the flag the simulator reads to refresh the LED
			// display.
			Simulator.triggerLedUpdate = true;

			return true;
		}

		static public bool CANGetStatus(Method method, Memory memory, Frame localFrame, bool pushReturn) {
			// parameters from stack
			// - port

			localFrame.Pop();

			// Pops the port argument and always returns status 0.
			int result = 0;

			if (pushReturn)
				localFrame.Push(result);

			return true;
		}

		static public bool ModuleWriteRelays(Method method, Memory memory, Frame localFrame)
		{
			// parameters from stack
			// - value

			int value = localFrame.Pop();
			
			// The whole value is stored as the relay state without masking.
			Simulator.relayStates = value;

			return true;
		}

		static public bool ModuleReadFeedback(Method method, Memory memory, Frame localFrame, bool pushReturn) {
			// no parameters from stack

			int result = Simulator.feedbackRegister;

			if (pushReturn)
				localFrame.Push(result);

			return true;
		}

		static public bool ModuleReadVoltage(Method method, Memory memory, Frame localFrame, bool pushReturn)
		{
			// parameters from stack
			// - channel

			int channel = localFrame.Pop();

			int result = 0;

			// A channel outside the simulator's analog value array reads as 0.
			if (channel >= 0 && channel < Simulator.analogValues.Length) {
				result = Simulator.analogValues[channel];
			}

			if (pushReturn)
				localFrame.Push(result);

			return true;
		}
		
		static public bool ModuleWriteSerial(Method method, Memory memory, Frame localFrame, bool pushReturn) {
			// Pops one argument and returns 1.
			localFrame.Pop();

			if (pushReturn)
				localFrame.Push(1);

			return true;
		}

		static public bool ModuleReadSerial(Method method, Memory memory, Frame localFrame, bool pushReturn) {
			// Takes no arguments and always returns -1.
			if (pushReturn)
				localFrame.Push(-1);

			return true;
		}
	}
}
