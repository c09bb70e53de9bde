/*
 * Keeps the script's constants as Variables in one list, and each constant's index is its position
 * in that list. AddConstant rejects a name that already exists, FindStringConstant returns an
 * existing string constant with the same text so that a caller can reuse it, and Dump prints every
 * entry.
 */
using System;
using System.Collections.Generic;

namespace CodeScript
{
    class DefineItem
    {
        public string symbol;
        public string value;

        public DefineItem(string symbol, string value)
        {
            this.symbol = symbol;
            this.value = value;
        }
    }

    // The script's constant strings; their text is copied into memory by Interpret.InitScript.
    class ConstantPool
    {
        public Script script;
        public List<Variable> constantList = new List<Variable>();

        public ConstantPool(Script script)
        {
            this.script = script;
        }

        public Variable FindStringConstant(string text)
        {
            foreach (Variable variable in constantList)
            {
                if (variable.type == VariableType.String && variable.text == text)
                    return variable;
            }
            return null;
        }

        public Variable AddConstant(string name, VariableType type)
        {
            foreach (Variable variable in constantList)
            {
                if (variable.name == name)
                {
                    Results.ShowError("Constant {0} already exists", name);
                    return null;
                }
            }
            // The index is the list count before the add, so the first constant gets 0 and the
            // next gets 1; every constant is marked global.
            Variable constant = new Variable(name, type, constantList.Count);
            constant.isGlobal = true;
            constantList.Add(constant);
            return constant;
        }

        public void Dump()
        {
            Results.ShowOutput("Constants:");
            foreach (Variable variable in constantList)
                Results.ShowOutput(variable.Dump(null, 0));
        }
    }
}
