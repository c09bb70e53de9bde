/*
 * Keeps the named entries of one scope (the global scope when method is null, otherwise one
 * method) and gives each one an address. Global variables and arrays get heap addresses from the
 * script's memory. Locals get consecutive offsets taken from the running stackSize. Schematic
 * variables are placed at an address relative to the integer or boolean base in Memory. Lookups by
 * name and by address scan the list in order and return the first entry that matches.
 */
using System;
using System.Collections.Generic;

namespace CodeScript
{
  class Scope
  {
    public Script script;
    public Method method;
    /// <summary>
    /// Running total of local storage, which is also the address the next local gets.
    /// </summary>
    public int stackSize;

    public List<Variable> variableList =
        new List<Variable>();


    public Scope(Script script, Method method)
    {
      this.script = script;
      this.method = method;
    }


    public override string ToString()
    {
      if (method == null)
        return "Global";
      return method.ToString();
    }


    public Variable AddVariable(
        string name, bool global,
        VariableType type, int initValue)
    {
      if (GetVariableWithName(name, false) != null)
      {
        Results.ShowError(
            "Variable {0} already exists", name);
        return null;
      }

      Variable variable = new Variable();
      variable.name = name;
      variable.isGlobal = global;
      variable.type = type;
      // The index is this entry's position in variableList at the moment it is added.
      variable.index = variableList.Count;
      variable.value = initValue;

      if (global)
      {
        variable.address = script.memory.AddHeapVariable(type);
      }
      else
      {
        // For example, if stackSize is 4 and the type size is 2, the variable gets address 4 and
        // stackSize becomes 6.
        variable.address = stackSize;
        stackSize += Variable.GetTypeSize(type);
      }

      variableList.Add(variable);
      return variable;
    }

    public Variable AddArray(
      string name, bool global, VariableType type, int length)
    {
      if (GetVariableWithName(name, false) != null)
      {
        Results.ShowError("Variable {0} already exists", name);
        return null;
      }

      Variable variable = new Variable();
      variable.name = name;
      variable.isGlobal = global;
      variable.type = type;
      variable.index = variableList.Count;
      variable.length = length;
      variable.isArray = true;

      if (global)
      {
        variable.address = script.memory.AddHeapArray(type, length);
      }
      else
      {
         variable.address = stackSize;
         // An array reserves the type size times its length, so a size of 2 and a length of 3
         // advance stackSize by 6.
         stackSize += Variable.GetTypeSize(type) * length;
      }

      variableList.Add(variable);
      return variable;
    }

    public bool AddLabel(string name, int address)
    {
      if (GetVariableWithName(name, false) != null)
      {
        Results.ShowError("Variable {0} already exists", name);
        return false;
      }

      // A label stores its address directly and takes no stack or heap space.
      variableList.Add(
          new Variable(name, VariableType.Label, address));
      return true;
    }


    public Variable AddSchematicVariable(
      string name, VariableType type, int address, out bool error)
    {
      error = false;

      if (name == null)
        return null;

      // find the variable
      Variable variable;
      bool isArray = false;
      bool varIsArray = false;
      int index = 0;
      string newName;
      // When IsArray returns true, the element index is split off, the lookup continues with the
      // base name, and that index shifts the address below.
      if (CANcreate.Global.IsArray(name, out index, out newName))
      {
        name = newName;
        isArray = true;
      }

      variable = GetVariableWithName(name, false);
      if (variable != null)
        varIsArray = variable.isArray || variable.isPointer;

      // A new entry is made when no entry has this name, or when the type or array-ness differs.
      if (variable == null
          || variable.type != type
          || isArray != varIsArray)
      {
        // make a new variable
        variable = new Variable();
        variableList.Add(variable);
        variable.isArray = isArray;

        Results.ShowOutput("New schematic variable: {0}", name);
      }
      else
      {
        // Reusing an existing non-schematic variable links it to the schematic, which is refused
        // for arrays.
        if (!variable.isSchematic)
        {
          Results.ShowOutput("Linked schematic variable: {0}", name);

          if (variable.isArray)
          {
            Results.ShowError("Linked schematic variables cannot be arrays!");
            error = true;
            return null;
          }
        }
      }

      variable.name = name;
      variable.isGlobal = true;
      variable.isSchematic = true;
      variable.type = type;
      variable.index = variableList.Count;
      variable.value = 0;
      // Length grows to cover the highest element seen, so element 3 makes the length at least 4.
      variable.length = Math.Max(variable.length, index + 1);

      // Subtracting the index puts element 0 at the base. For example, element 2 at address 10
      // gives base + 8.
      if (type == VariableType.Int)
        variable.address = 
          Memory.integerAddress + address - index;
      else
        variable.address = 
          Memory.booleanAddress + address - index;

      return variable;
    }

    public Variable GetVariableWithName(string name, bool fromCode)
    {
      Variable variable = null;

      for (int i = 0; i < variableList.Count; i++)
      {
        if (variableList[i].name == name)
        {
          variable = variableList[i];
          break;
        }
      }

      if (variable == null)
        return null;

      // Only lookups made from code report a schematic variable's use to the design.
      if (fromCode && variable.isSchematic)
        script.design.CodeUsesVariable(name);

      return variable;
    }

    public Variable GetVariableWithAddress(int address)
    {
      Variable variable = null;
      for (int i = 0; i < variableList.Count; i++)
      {
        variable = variableList[i];
        int size;
        // A schematic entry spans its length, while any other entry spans its total size.
        if (variable.isSchematic)
          size = variable.length;
        else
          size = variable.GetTotalSize();

        // The range is half-open, and the first entry in list order that covers the address wins.
        if (address >= variable.address
            && address < variable.address + size)
          return variable;
      }

      return null;
    }

    public void Dump(Memory memory, int memoryOffset)
    {
      Results.ShowOutput("{0} variables:", this);
      // Each variable's dump is split on newlines so that every line is shown as a separate output
      // entry.
      foreach (Variable variable in variableList)
        foreach (string line in variable.Dump(memory, memoryOffset).Split('\n'))
          Results.ShowOutput(line);
    }
  }
}
