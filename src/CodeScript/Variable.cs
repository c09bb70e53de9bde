/*
 * Describes one script variable (name, ID, element count, array, global and schematic flags, type,
 * value, memory address and text) together with static helpers for the variable types. The helpers
 * give the byte size of a type, turn a pointer type into its element type, and map type names such
 * as "int*" to VariableType and back. Dump reads the variable's current contents from a Memory
 * object and formats one text line per element.
 */
using System;
using System.Text;

namespace CodeScript
{
  class Variable
  {
    public string name = "";
    public int index = -1;                    // Unique ID index for this variable
    public int length = 1;                    // Number of elements in array
    public bool isArray = false;              // Array flag, true = is an array
    public bool isGlobal = false;             // Global flag, true = is a global variable
    public bool isSchematic = false;          // Schematic flag, true = is an schematic variable
    public VariableType type = VariableType.None;
    public int value = 0;
    /// <summary>
    /// Offset of the variable's storage, added to the memoryOffset passed to Dump to form the
    /// absolute address that is read.
    /// </summary>
    public int address = -1;
    /// <summary>
    /// Only printed by Dump, and only when the type is String.
    /// </summary>
    public string text = "";

    public Variable()
    {
    }

    /// <summary>
    /// Copies every field above except text, which keeps its empty default.
    /// </summary>
    public Variable(Variable copy)
    {
      name = copy.name;
      index = copy.index;
      length = copy.length;
      isArray = copy.isArray;
      isGlobal = copy.isGlobal;
      isSchematic = copy.isSchematic;
      type = copy.type;
      value = copy.value;
      address = copy.address;
    }

    public Variable(string name, VariableType type)
    {
      this.name = name;
      this.type = type;
    }

    public Variable(string name, VariableType type, int index)
    {
      this.name = name;
      this.index = index;
      this.type = type;
    }

    public int typeSize
    {
      get
      {
        return GetTypeSize(type);
      }
    }

    /// <summary>
    /// Counts CharPtr and every enum value above it as a pointer, so this depends on all pointer
    /// types being declared after CharPtr in VariableType.
    /// </summary>
    public bool isPointer
    {
      get
      {
        return (type >= VariableType.CharPtr);
      }
    }

    /// <summary>
    /// For an array the element size comes from the dereferenced type, so IntPtr and Int both give
    /// 4 bytes per element: 10 elements give 40 bytes.
    /// </summary>
    public int GetTotalSize()
    {
      if (isArray) return GetTypeSize(Dereference(type)) * length;
      return GetTypeSize(type);
    }

    /// <summary>
    /// Every pointer is 4 bytes and Void is 0; any type not listed, including None, falls through
    /// to 4.
    /// </summary>
    public static int GetTypeSize(VariableType variableType)
    {
      switch (variableType)
      {
        case VariableType.Char: return 1;
        case VariableType.Short: return 2;
        case VariableType.Int: return 4;
        case VariableType.UChar: return 1;
        case VariableType.UShort: return 2;
        case VariableType.UInt: return 4;
        case VariableType.Float: return 4;
        case VariableType.Void: return 0;
        case VariableType.String: return 1;
        case VariableType.Boolean: return 1;
        case VariableType.Long: return 8;
        case VariableType.Double: return 8;
        case VariableType.CharPtr: return 4;
        case VariableType.ShortPtr: return 4;
        case VariableType.IntPtr: return 4;
        case VariableType.UCharPtr: return 4;
        case VariableType.UShortPtr: return 4;
        case VariableType.UIntPtr: return 4;
        case VariableType.FloatPtr: return 4;
        case VariableType.VoidPtr: return 4;
        case VariableType.StringPtr: return 4;
        case VariableType.BooleanPtr: return 4;
        case VariableType.LongPtr: return 4;
        case VariableType.DoublePtr: return 4;
      }

      return 4;
    }

    /// <summary>
    /// Maps each pointer type to its element type; a type that is not a pointer is returned
    /// unchanged.
    /// </summary>
    public static VariableType Dereference(VariableType variableType)
    {
      switch (variableType)
      {
        case VariableType.CharPtr: return VariableType.Char;
        case VariableType.ShortPtr: return VariableType.Short;
        case VariableType.IntPtr: return VariableType.Int;
        case VariableType.UCharPtr: return VariableType.UChar;
        case VariableType.UShortPtr: return VariableType.UShort;
        case VariableType.UIntPtr: return VariableType.UInt;
        case VariableType.FloatPtr: return VariableType.Float;
        case VariableType.VoidPtr: return VariableType.Float;
        case VariableType.StringPtr: return VariableType.String;
        case VariableType.BooleanPtr: return VariableType.Boolean;
        case VariableType.LongPtr: return VariableType.Long;
        case VariableType.DoublePtr: return VariableType.Double;
      }

      return variableType;
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so "Int" or "int *" is not recognized and gives None.
    /// </summary>
    public static VariableType GetTypeFromToken(string token)
    {
      switch (token)
      {
        // Built-in variable types
        case "char": return VariableType.Char;
        case "short": return VariableType.Short;
        case "int": return VariableType.Int;
        case "uchar": return VariableType.UChar;
        case "ushort": return VariableType.UShort;
        case "uint": return VariableType.UInt;
        case "void": return VariableType.Void;
        case "string": return VariableType.String;
        case "bool": return VariableType.Boolean;
        case "long": return VariableType.Long;

        case "char*": return VariableType.CharPtr;
        case "short*": return VariableType.ShortPtr;
        case "int*": return VariableType.IntPtr;
        case "uchar*": return VariableType.UCharPtr;
        case "ushort*": return VariableType.UShortPtr;
        case "uint*": return VariableType.UIntPtr;
        case "void*": return VariableType.VoidPtr;
        case "string*": return VariableType.StringPtr;
        case "bool*": return VariableType.BooleanPtr;
        case "long*": return VariableType.LongPtr;
      }

      return VariableType.None;
    }

    /// <summary>
    /// Inverse of GetTypeFromToken for the same set of types; any other value gives "unknown".
    /// </summary>
    public static string GetTokenFromType(VariableType type)
    {
      switch (type)
      {
        // Built-in variable types
        case VariableType.Char: return "char";
        case VariableType.Short: return "short";
        case VariableType.Int: return "int";
        case VariableType.UChar: return "uchar";
        case VariableType.UShort: return "ushort";
        case VariableType.UInt: return "uint";
        case VariableType.Void: return "void";
        case VariableType.String: return "string";
        case VariableType.Boolean: return "bool";
        case VariableType.Long: return "long";

        case VariableType.CharPtr: return "char*";
        case VariableType.ShortPtr: return "short*";
        case VariableType.IntPtr: return "int*";
        case VariableType.UCharPtr: return "uchar*";
        case VariableType.UShortPtr: return "ushort*";
        case VariableType.UIntPtr: return "uint*";
        case VariableType.VoidPtr: return "void*";
        case VariableType.StringPtr: return "string*";
        case VariableType.BooleanPtr: return "bool*";
        case VariableType.LongPtr: return "long*";
      }

      return "unknown";
    }

    /// <summary>
    /// Columns are ID, 6-digit hex address, type name, decimal value, the value as a character,
    /// 8-digit hex value and the name. Arrays are read only when memory is given; with null memory
    /// a single line is printed with value 0.
    /// </summary>
    public string Dump(Memory memory, int memoryOffset)
    {
      StringBuilder sb = new StringBuilder();
      int rv = 0;
      int size = typeSize;

      // A schematic variable is read one unit at a time, whatever its declared type.
      if (isSchematic) size = 1;                  // Schematic variables are always of size one (bit)

      if ((length > 1) && (memory != null))       // Array?
      {
        for (int i = 0; i < length; i++)
        {
          // Element i lies i element sizes past the base: base 0x10, offset 0x100, Int (size 4),
          // element 2 gives address 0x118.
          int a = memoryOffset + address + (i * size);

          if (memory != null) rv = memory.GetValue(a, size);

          // Values below 32 or above 127 are shown as a space so the line stays printable.
          sb.AppendFormat("{0,3} {1:X6} {2,8} {3,10} {4} {5:X8} {6}[{7}]", index, a, type, rv, (char)((rv < 32) || (rv > 127) ? 32 : rv), rv, name, i);

          // Lines are joined with '\n', with no newline after the final element.
          if (i != (length - 1)) sb.Append('\n');
        }
      }
      else
      {
        int a = memoryOffset + address;

        if (memory != null) rv = memory.GetValue(a, size);

        sb.AppendFormat("{0,3} {1:X6} {2,8} {3,10} {4} {5:X8} {6} {7}", index, a, type, rv, (char)((rv < 32) || (rv > 127) ? 32 : rv), rv, name, isPointer ? "(Pointer)" : "");

        if ((type == VariableType.String) && (text != null)) sb.AppendFormat("  \"{0}\"", text);
      }

      return sb.ToString();
    }

    /// <summary>
    /// Uses the enum name rather than the script token, so an Int array named buf gives "Int[]
    /// buf".
    /// </summary>
    public string ToSimpleString()
    {
      StringBuilder sb = new StringBuilder();

      sb.Append(type.ToString());
      
      if (isArray) sb.Append("[]");

      sb.Append(" ");

      sb.Append(name);

      return sb.ToString();
    }
  }
}
