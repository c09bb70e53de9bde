/*
 * Writes a compiled script to a binary file and reads it back. ExportScript writes the header, the
 * heap image and each non-standard method in methodList order. ImportScript reads the same fields
 * in the same order and appends each method to methodList. Strings are stored as a one-byte length
 * followed by ASCII bytes. Both return false on failure: export reports through
 * Publish.AddMessage, import through Results.ShowError.
 */
using System;
using System.IO;
using System.Text;

namespace CodeScript
{
    // Compiled script file, little-endian: "CSB1", heap size, heap image (globals and constant strings),
    // method count, then per method: name, return type, stack size, parameters (name, type, address) and bytecode.
    // Method i of the file is the method with index i, so call instructions stay valid.
    static class Export
    {
        /// <summary>
        /// This is the file length in bytes after the last export that reached the end of the
        /// method loop, taken as the stream position after the final method.
        /// </summary>
        public static int exportSize;
        private const string magic = "CSB1";

        public static bool ExportScript(Script script, string fileName)
        {
            try
            {
                using (BinaryWriter writer = new BinaryWriter(new FileStream(fileName, FileMode.Create, FileAccess.Write)))
                {
                    writer.Write(Encoding.ASCII.GetBytes(magic));
                    writer.Write(script.memory.heapAddress);
                    // Only the used start of the buffer is written, from 0 to heapAddress, and
                    // never more than memoryBufferSize bytes.
                    writer.Write(script.memory.memoryBuffer, 0, Math.Min(script.memory.heapAddress, script.memory.memoryBufferSize));
                    // The loop below skips standard methods, so this count has to equal the number
                    // of non-standard methods in methodList, or ImportScript will read the wrong
                    // number of method records.
                    writer.Write(script.GetUserMethodCount());
                    foreach (Method method in script.methodList)
                    {
                        if (method.standardMethod)
                            continue;
                        WriteText(writer, method.name);
                        writer.Write((byte)method.returnType);
                        writer.Write(method.localScope.stackSize);
                        // The parameter count is stored in a single byte.
                        writer.Write((byte)method.parameterList.Count);
                        foreach (Variable variable in method.parameterList)
                        {
                            WriteText(writer, variable.name);
                            writer.Write((byte)variable.type);
                            writer.Write(variable.address);
                        }
                        writer.Write(method.bytecode.Count);
                        writer.Write(method.bytecode.ToArray());
                    }
                    exportSize = (int)writer.BaseStream.Position;
                }
            }
            catch (Exception e)
            {
                CANcreate.Publish.AddMessage("Error: Unable to export code script: " + e.Message, "");
                return false;
            }
            return true;
        }

        // Reads a file written by ExportScript into the script's memory and method list.
        public static bool ImportScript(Script script, string fileName)
        {
            if (!File.Exists(fileName))
                return false;
            try
            {
                using (BinaryReader reader = new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read)))
                {
                    if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != magic)
                    {
                        Results.ShowError("Invalid code script file {0}", fileName);
                        return false;
                    }
                    int heapSize = reader.ReadInt32();
                    byte[] heap = reader.ReadBytes(heapSize);
                    // The copy is clipped to the buffer size, but heapAddress takes the size
                    // recorded in the file, so later heap allocation continues after the imported
                    // image.
                    Array.Copy(heap, script.memory.memoryBuffer, Math.Min(heap.Length, script.memory.memoryBufferSize));
                    script.memory.heapAddress = heapSize;
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        // Each imported method takes the current methodList count as its index, so
                        // it follows any methods that are already in the list.
                        Method method = new Method(script, script.methodList.Count);
                        method.name = ReadText(reader);
                        method.returnType = (VariableType)reader.ReadByte();
                        method.localScope.stackSize = reader.ReadInt32();
                        int parameterCount = reader.ReadByte();
                        for (int j = 0; j < parameterCount; j++)
                        {
                            // Each parameter keeps its position j as its index and gets back its
                            // stored address. It goes into both localScope and parameterList, so
                            // that name lookups and calls both see it.
                            Variable variable = new Variable(ReadText(reader), (VariableType)reader.ReadByte(), j);
                            variable.address = reader.ReadInt32();
                            method.localScope.variableList.Add(variable);
                            method.parameterList.Add(variable);
                        }
                        // The length comes first as an Int32. BinaryReader.ReadBytes returns fewer
                        // bytes at the end of the stream instead of throwing, while the ReadInt32
                        // and ReadByte calls throw EndOfStreamException, which is reported below.
                        method.bytecode.AddRange(reader.ReadBytes(reader.ReadInt32()));
                        script.methodList.Add(method);
                    }
                }
            }
            catch (Exception e)
            {
                Results.ShowError("Unable to import code script {0}: {1}", fileName, e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The length is written as one byte, so the text must fit in 255 ASCII bytes for ReadText
        /// to read back the same string.
        /// </summary>
        private static void WriteText(BinaryWriter writer, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            writer.Write((byte)bytes.Length);
            writer.Write(bytes);
        }

        private static string ReadText(BinaryReader reader)
        {
            return Encoding.ASCII.GetString(reader.ReadBytes(reader.ReadByte()));
        }
    }
}
