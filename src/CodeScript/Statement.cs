using System;
using System.Collections.Generic;

namespace CodeScript
{
    enum StatementType
    {
        Normal,
        If,
        ElseIf,
        Else,
        While,
        Do,
        DoWhile,
        ForCond,
        ForIter,        // iteration of a for loop, followed by the jump back to its ForCond
        Switch,
        Case,
        Default,
        Exit            // marks the address just after a group's code
    }

    class Statement
    {
        public StatementType type;
        public StatementGroup group;            // group holding this statement
        public StatementGroup subGroup;         // body of a control statement
        public List<Token> tokenList = new List<Token>();
        public int address = -1;                // bytecode offset of its code

        public Statement(StatementType type, StatementGroup group)
        {
            this.type = type;
            this.group = group;
        }
    }

    class StatementGroup
    {
        public List<Statement> statementList = new List<Statement>();
        public Statement exitStatement;
        public StatementRef breakRef;
        public StatementRef continueRef;
        public StatementType type;
        public int indent;
        public int uniqueID;
        public Statement doStatement;

        public StatementGroup(StatementType type, int indent, int uniqueID)
        {
            this.type = type;
            this.indent = indent;
            this.uniqueID = uniqueID;
            exitStatement = new Statement(StatementType.Exit, this);
        }
    }

    // A jump target that can be moved after the jump is emitted (do/while retargets break and continue).
    class StatementRef
    {
        public Statement statement;

        public StatementRef(Statement statement)
        {
            this.statement = statement;
        }
    }

    // A jump at bytecode offset, patched once its target's address is known.
    class StatementJump
    {
        public int offset;
        public string label;
        public StatementRef statementRef;

        public StatementJump(int offset, string label)
        {
            this.offset = offset;
            this.label = label;
        }

        public StatementJump(int offset, StatementRef statementRef)
        {
            this.offset = offset;
            this.statementRef = statementRef;
        }

        public StatementJump(int offset, Statement statement)
        {
            this.offset = offset;
            this.statementRef = new StatementRef(statement);
        }
    }
}
