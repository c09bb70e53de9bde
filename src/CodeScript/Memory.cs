/*
 * Backs a script interpreter's memory with one byte array. The heap grows upward from address zero
 * and the stack grows downward from the end of the buffer. GetValue and SetValue move
 * little-endian values of 1, 2 or 4 bytes. Addresses at or above 0x800000 act as registers for
 * text output, key state and elapsed time. The 0x010000 and 0x020000 ranges are first offered,
 * masked to 16 bits, to the design's boolean and integer stores. Out-of-range accesses are traced
 * with the current debug line and column, and are not thrown.
 */
using System;
using System.Linq;
using System.Text;
using CANcreate;
using System.Runtime.InteropServices;

namespace CodeScript
{
    class Memory
    {
        /// <summary>
        /// Each window spans 64K addresses, e.g. 0x010000 to 0x01ffff, and the design receives only
        /// the low 16 bits selected by addressMask.
        /// </summary>
        public const int booleanAddress = 0x010000;
        public const int integerAddress = 0x020000;
        public const int specialAddress = 0x800000;

        public const int addressMask = 0x0ffff;

        /// <summary>
        /// The default of 4096 is kept only when the script has no design; otherwise the design's
        /// codeHeapMemorySize is used.
        /// </summary>
        public int memoryBufferSize = 4096;
        public byte[] memoryBuffer;

        /// <summary>
        /// The next free heap byte. It starts at 0 and the heap methods only ever increase it.
        /// </summary>
        public int heapAddress;
        /// <summary>
        /// It starts at the buffer end, and each stack allocation moves it down first and then
        /// returns it as the new address.
        /// </summary>
        public int stackPointer;

        public Script script;

        public Memory(Script script)
        {
            this.script = script;

            if (script.design != null)
            {
                memoryBufferSize = this.script.design.codeHeapMemorySize;
            }

            memoryBuffer = new byte[memoryBufferSize];
            // For example, with 4096 bytes the first 4-byte stack variable gets address 4092.
            stackPointer = memoryBufferSize;
        }

        public void Reset()
        {
            // Only the bytes are cleared; heapAddress, stackPointer and lastTime keep their
            // values.
            for (int i = 0; i < memoryBufferSize; ++i)
            {
                memoryBuffer[i] = 0;
            }            
        }

        public int AddHeapVariable(VariableType type)
        {
            // The address before advancing is returned, so the first heap variable sits at 0 and
            // the next one directly after it.
            int addr = heapAddress;
            heapAddress += Variable.GetTypeSize(type);
            return addr;
        }

        public int AddHeapArray(VariableType type, int length)
        {
            int addr = heapAddress;
            heapAddress += Variable.GetTypeSize(type) * length;
            return addr;
        }

        public int AddStackVariable(VariableType type)
        {
            stackPointer -= Variable.GetTypeSize(type);
            return stackPointer;
        }

        public int AddStackArray(VariableType type, int length)
        {
            // For example, 10 elements of a 4-byte type taken from a stack pointer of 4096 give
            // address 4056.
            stackPointer -= Variable.GetTypeSize(type) * length;
            return stackPointer;
        }

        public bool SetValue(int address, int size, int value)
        {
            // Addresses at or above specialAddress that match none of the registers below continue
            // to the range checks that follow.
            if (address >= specialAddress)
            {
                if (address == specialAddress)
                {
                    // putc at address 0x800000
                    script.design.TextOut((char)value);
                    return true;
                }
                if (address == specialAddress + 4)
                {
                    // text.left at address 0x800004
                    script.design.TextLeft(value);
                    return true;
                }
                if (address == specialAddress + 8)
                {
                    // text.top at address 0x800008
                    script.design.TextTop(value);
                    return true;
                }
            }

            // For example, 0x020005 is passed to the design as integer slot 5. If the design
            // returns false, the write goes on to the buffer bounds check.
            if (address >= integerAddress && address <= 0x2ffff && script.design.SetIntegerValue(address & addressMask, value))
            {
                return true;
            }
            if (address >= booleanAddress && address <= 0x1ffff && script.design.SetBooleanValue(address & addressMask, value))
            {
                return true;
            }


            // The whole value must fit in the buffer. With 4096 bytes, a 4-byte write is accepted
            // up to address 4092. Violations are traced and return false.
            if (address < 0 || address > memoryBufferSize - size)
            {
                script.Trace("{3} [WriteAccessViolation] SetValue({0},{1},{2})", address, size, value, Interpret.GetDebugLineColumnText());
                return false;
            }

            if (size == 4)
            {                
                // The lowest byte is stored first (little-endian), shifting value right by 8 after
                // each byte.
                memoryBuffer[address] = (byte)value;
                value >>= 8;
                ++address;

                memoryBuffer[address] = (byte)value;
                value >>= 8;
                ++address;

                memoryBuffer[address] = (byte)value;
                value >>= 8;
                ++address;

                memoryBuffer[address] = (byte)value;
                return true;
            }

            if (size == 2)
            {                
                memoryBuffer[address] = (byte)value;
                value >>= 8;
                ++address;

                memoryBuffer[address] = (byte)value;
                return true;
            }

            if (size == 1)
            {
                memoryBuffer[address] = (byte)value;
                return true;
            }

            // Sizes other than 1, 2 or 4 write nothing and return false, without a trace.
            return false;
        }

        /// <summary>
        /// Win32 GetKeyState sets the high bit 0x8000 while the key is held down.
        /// </summary>
        [DllImport("user32.dll")]
        static extern short GetKeyState(int key);

        public int GetValue(int address, int size)
        {
            if (address >= specialAddress)
            {
                // Read-only key register: bits 0-3 are keys '1'-'4', bits 4-7 are the Up, Right,
                // Down and Left arrows, and bit 8 is Enter. For example, Up and '2' held together
                // give 0x12 = 18.
                if (address == specialAddress + 12)
                {
                    int data = 0;

                    if ((GetKeyState('1') & 0x8000) != 0)
                    {
                        data |= 1 << 0;
                    }
                    if ((GetKeyState('2') & 0x8000) != 0)
                    {
                        data |= 1 << 1;
                    }
                    if ((GetKeyState('3') & 0x8000) != 0)
                    {
                        data |= 1 << 2;
                    }
                    if ((GetKeyState('4') & 0x8000) != 0)
                    {
                        data |= 1 << 3;
                    }
                    if ((GetKeyState(0x26) & 0x8000) != 0) //Up
                    {
                        data |= 1 << 4;
                    }
                    if ((GetKeyState(0x27) & 0x8000) != 0) // Right
                    {
                        data |= 1 << 5;
                    }
                    if ((GetKeyState(0x28) & 0x8000) != 0) //Down
                    {
                        data |= 1 << 6;
                    }
                    if ((GetKeyState(0x25) & 0x8000) != 0) //Left
                    {
                        data |= 1 << 7;
                    }
                    if ((GetKeyState(0x0D) & 0x8000) != 0)
                    {
                        data |= 1 << 8;
                    }

                    return data;
                }

                if (address == specialAddress + 16)
                {
                    // Each read returns the milliseconds since the previous read of this register,
                    // or since construction, and restarts the interval.
                    var now = DateTime.Now;
                    var span = now - lastTime;
                    lastTime = now;

                    return (int)span.TotalMilliseconds;
                }

                if (address == specialAddress + 20)
                {
                    return 256; // number of chars output available in the textOut buffer
                }
            }

            int value = 0;

            // For example, reading 0x010003 asks the design for boolean slot 3. If the design
            // returns false, the read falls back to the buffer.
            if (address >= integerAddress && address <= 0x2ffff && script.design.GetIntegerValue(address & addressMask, out value))
            {
                return value;
            }
            if (address >= booleanAddress && address <= 0x1ffff && script.design.GetBooleanValue(address & addressMask, out value))
            {
                return value;
            }

            // A violation returns 0, which looks the same as a stored zero; only the trace shows
            // the difference.
            if (address < 0 || address > memoryBufferSize - size)
            {
                script.Trace("{2} [ReadAccessViolation] GetValue({0},{1})", address, size, Interpret.GetDebugLineColumnText());
                return 0;
            }

            // There is no sign extension: 2-byte and 1-byte reads give 0-65535 and 0-255, and only
            // a 4-byte read can come back negative.
            if (size == 4)
            {
                value |= memoryBuffer[address];
                ++address;
                
                value |= memoryBuffer[address] << 8;
                ++address;
                
                value |= memoryBuffer[address] << 16;
                ++address;

                value |= memoryBuffer[address] << 24;
            }

            if (size == 2)
            {
                value |= memoryBuffer[address];
                ++address;

                value |= memoryBuffer[address] << 8;
            }

            // Unsupported sizes return 0 without a trace.
            if (size == 1)
            {
                value |= memoryBuffer[address];
            }

            return value;
        }

        /// <summary>
        /// Reference time for the elapsed-time register at specialAddress + 16. It is set when the
        /// object is built.
        /// </summary>
        public DateTime lastTime = DateTime.Now;

        /// <summary>
        /// Reads bytes as characters until a zero byte or the end of the buffer. Before each byte,
        /// CheckArrayBounds receives the start address and the character index.
        /// </summary>
        public string GetString(Method method, int address)
        {
            var position = address;
            if (position < 0)
            {
                script.Trace("{1} [ReadAccessViolation] GetString({0})", position, Interpret.GetDebugLineColumnText());
                return "";
            }

            var sb = new StringBuilder();

            int index = 0;
            while(true)
            { 
                this.script.CheckArrayBounds(method, address, index);

                if (position >= memoryBufferSize)
                {
                    break;
                }

                var ch = memoryBuffer[position];
                if (ch == 0)
                {
                    break;
                }

                sb.Append((char)ch);
                ++index;
                ++position;
            }

            // Reaching the buffer end traces a violation but still returns the characters gathered
            // so far, with no terminator found.
            if (position >= memoryBufferSize)
            {
                script.Trace("{1} [ReadAccessViolation] GetString({0})", position, Interpret.GetDebugLineColumnText());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes each character's low byte, then a zero terminator, returning false when the
        /// buffer end is reached before the terminator could be stored.
        /// </summary>
        public bool SetString(Method method, int address, string text)
        {
            var position = address;
            if (position < 0)
            {
                script.Trace("{2} [WriteAccessViolation] SetString({0},{1})", position, text, Interpret.GetDebugLineColumnText());
                return false;
            }

            int index = 0;
            while (index < text.Length)
            {
                this.script.CheckArrayBounds(method, address, index);

                if (position >= memoryBufferSize)
                {
                    break;
                }

                // The cast keeps only the low 8 bits, so characters above 255 are stored
                // truncated.
                memoryBuffer[position] = (byte)text[index];
                ++index;
                ++position;
            }

            if (position >= memoryBufferSize)
            {
                script.Trace("{2} [WriteAccessViolation] SetString({0},{1})", position, text, Interpret.GetDebugLineColumnText());
                return false;
            }

            // The terminator is written only when it still fits, so an empty string stores just a
            // single zero at address.
            memoryBuffer[position] = 0;
            return true;
        }
    }
}
