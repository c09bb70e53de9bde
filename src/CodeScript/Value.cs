using System;

namespace CodeScript
{
    // Every pointer type is at or after CharPtr (Variable.isPointer relies on it).
    enum VariableType
    {
        None,
        Invalid,
        Char,
        Short,
        Int,
        UChar,
        UShort,
        UInt,
        Float,
        Void,
        String,
        Boolean,
        Long,
        Double,
        Label,
        CharPtr,
        ShortPtr,
        IntPtr,
        UCharPtr,
        UShortPtr,
        UIntPtr,
        FloatPtr,
        VoidPtr,
        StringPtr,
        BooleanPtr,
        LongPtr,
        DoublePtr
    }

    // A compile-time entry of the value stack: what an expression leaves on the run-time stack.
    class Value
    {
        public static readonly Value Empty = new Value("", VariableType.None, false);

        public string name;
        public VariableType type;
        public bool isAddress;

        public Value(string name, VariableType type, bool isAddress)
        {
            this.name = name;
            this.type = type;
            this.isAddress = isAddress;
        }

        // Result of a binary operator: value1 is the right operand, value2 the left one.
        public Value(Value value1, Value value2, string op)
        {
            name = "(" + value2.name + op + value1.name + ")";
            type = VariableType.Int;
            if (value2.type >= VariableType.CharPtr)
                type = value2.type;
            else if (value1.type >= VariableType.CharPtr)
                type = value1.type;
        }

        public Value(Value value, string op)
        {
            name = op + value.name;
            type = value.type;
        }

        public int typeSize
        {
            get { return Variable.GetTypeSize(type); }
        }

        public override string ToString()
        {
            return name;
        }
    }
}
