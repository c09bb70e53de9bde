/*
 * Turns one script function into bytecode in two passes. ParseMethod moves a cursor (pos, end)
 * over the function's tokens, adds parameters and locals to localScope and builds a tree of
 * StatementGroups. Each statement keeps its expression tokens, and a control statement also gets a
 * subGroup for its body. CompileMethod must run afterwards: CompileGroup gives each statement its
 * bytecode address, hands its tokens to Compile.ParseExpression and Compile.CompileStatement,
 * recurses into bodies with break and continue targets, and emits jumps with placeholder operands,
 * which are patched once every address is known.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CodeScript
{
    class Method : IComparable<Method>
    {
        public Script script;
        public int index;
        public string name = "";
        public VariableType returnType = VariableType.Void;
        public List<Variable> parameterList = new List<Variable>();
        /// <summary>
        /// For a method with standardMethod or libraryMethod set, CompileMethod does nothing and
        /// returns true; Export leaves out every standardMethod.
        /// </summary>
        public bool standardMethod;
        public bool libraryMethod;
        public bool variableParameterLength;
        public int maxOptionalParameters;
        public List<byte> bytecode = new List<byte>();
        /// <summary>
        /// Holds the parameters, locals, arrays and labels; label jumps are resolved against it in
        /// CompileMethod.
        /// </summary>
        public Scope localScope;
        /// <summary>
        /// One entry per emitted GotoS: the opcode's offset in bytecode, plus a target statement or
        /// a label name.
        /// </summary>
        public List<StatementJump> statementJumpList = new List<StatementJump>();

        public Method(Script script, int index)
        {
            this.script = script;
            this.index = index;
            localScope = new Scope(script, this);
        }

        /// <summary>
        /// Ordinal comparison by character code, so a sort puts "Zeta" before "alpha".
        /// </summary>
        public int CompareTo(Method other)
        {
            return string.CompareOrdinal(name, other.name);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0} {1}(", Variable.GetTokenFromType(returnType), name);
            for (int i = 0; i < parameterList.Count; i++)
            {
                if (i > 0) sb.Append(", ");
                sb.AppendFormat("{0} {1}", Variable.GetTokenFromType(parameterList[i].type), parameterList[i].name);
            }
            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// Parser state shared by the private parse methods. pos is the current token, end is the
        /// index of the closing brace, and groupCount hands each new group a distinct id.
        /// </summary>
        private StatementGroup rootGroup;
        private List<Token> tokens;
        private int pos, end, groupCount;

        // Builds the statement groups from a function's tokens: type name(params) { body }.
        public bool ParseMethod(List<Token> tokenList)
        {
            tokens = tokenList;
            // Every parse loop stops at end, so the method's final brace is never read as a
            // statement.
            end = tokens.Count - 1;     // the closing brace
            Token token = tokens[0];
            Results.SetToken(token);
            returnType = Variable.GetTypeFromToken(token.text);
            if (token.type != TokenType.Type || returnType == VariableType.Invalid)
            {
                Results.ShowError("Expecting method return type");
                return false;
            }
            // With at least five tokens, the reads of tokens[3] and tokens[4] below stay in range.
            if (tokens.Count < 5 || tokens[1].type != TokenType.Method || tokens[2].type != TokenType.LeftParen)
            {
                Results.ShowError(tokens[Math.Min(1, end)], "Expecting method name");
                return false;
            }
            name = tokens[1].text;

            // parameters
            pos = 3;
            // For "int f(void)", this steps past "void" so that the loop starts on ")" and adds no
            // parameters.
            if (tokens[pos].text == "void" && tokens[pos + 1].type == TokenType.RightParen)
                pos++;
            while (pos < end && tokens[pos].type != TokenType.RightParen)
            {
                token = tokens[pos];
                VariableType type = Variable.GetTypeFromToken(token.text);
                if (token.type != TokenType.Type || type == VariableType.Void)
                {
                    Results.ShowError(token, "Expecting parameter type");
                    return false;
                }
                token = tokens[++pos];
                // Array form: the name token is followed by "[" and "]". A type below CharPtr
                // becomes its pointer type by appending "*" to its token text, so "char" becomes
                // "char*".
                if (token.type == TokenType.Array && tokens[pos + 1].type == TokenType.LeftBracket && tokens[pos + 2].type == TokenType.RightBracket)
                {
                    // "char s[]" is passed as a pointer
                    if (type < VariableType.CharPtr)
                        type = Variable.GetTypeFromToken(Variable.GetTokenFromType(type) + "*");
                    // This leaves pos on "]", so the ++pos below lands on the comma or ")".
                    pos += 2;
                }
                else if (token.type != TokenType.Identifier)
                {
                    Results.ShowError(token, "Expecting parameter name");
                    return false;
                }
                // A null from AddVariable ends parsing; the scope is left holding whatever was
                // already added.
                Variable variable = localScope.AddVariable(token.text, false, type, 0);
                if (variable == null)
                    return false;
                parameterList.Add(variable);
                token = tokens[++pos];
                if (token.text == ",")
                    pos++;
                else if (token.type != TokenType.RightParen)
                {
                    Results.ShowError(token, "Expecting comma or closing parenthesis");
                    return false;
                }
            }
            // After the loop, pos is on ")" and the next token must open the body; pos >= end
            // means the tokens ran out.
            if (pos >= end || tokens[pos + 1].type != TokenType.LeftBrace)
            {
                Results.ShowError(tokens[Math.Min(pos + 1, end)], "Expecting method body");
                return false;
            }

            // body
            pos += 2;
            // The root group has indent 0. Each nested body gets the next groupCount value as its
            // id.
            rootGroup = new StatementGroup(StatementType.Normal, 0, groupCount++);
            while (pos < end)
            {
                if (!ParseStatement(rootGroup))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Statements are appended in source order. CompileGroup depends on this order, because it
        /// looks at neighbours such as ForCond, body, ForIter and If, ElseIf, Else.
        /// </summary>
        private Statement AddStatement(StatementGroup group, StatementType type, List<Token> tokenList)
        {
            Statement statement = new Statement(type, group);
            statement.tokenList = tokenList;
            group.statementList.Add(statement);
            return statement;
        }

        /// <summary>
        /// Consumes the token only when it matches. On an error, pos is clamped to end so that a
        /// token can always be reported.
        /// </summary>
        private bool Expect(string text)
        {
            if (pos < end && tokens[pos].text == text)
            {
                pos++;
                return true;
            }
            Results.ShowError(tokens[Math.Min(pos, end)], "Expecting \"{0}\"", text);
            return false;
        }

        // Tokens up to (not including) the stop text at parenthesis depth zero; pos moves past the stop token.
        // A semicolon inside an open parenthesis ends the statement with a missing ")".
        private List<Token> ReadUntil(string stop)
        {
            List<Token> list = new List<Token>();
            int depth = 0;
            while (pos < end)
            {
                Token token = tokens[pos];
                if (depth == 0 && token.text == stop)
                {
                    pos++;
                    return list;
                }
                if (token.type == TokenType.LeftBrace || token.type == TokenType.RightBrace || (token.type == TokenType.Semicolon && (stop != ";" || depth > 0)))
                    break;
                if (token.type == TokenType.LeftParen) depth++;
                if (token.type == TokenType.RightParen) depth--;
                list.Add(token);
                pos++;
            }
            // When parentheses are still open the error names ")", because that is the likelier
            // missing token.
            Results.ShowError(tokens[Math.Min(pos, end)], "Expecting \"{0}\"", (depth > 0) ? ")" : stop);
            return null;
        }

        // A parenthesized condition, parentheses included.
        private List<Token> ReadCondition()
        {
            if (pos >= end || tokens[pos].type != TokenType.LeftParen)
            {
                Results.ShowError(tokens[Math.Min(pos, end)], "Expecting \"(\"");
                return null;
            }
            Token left = tokens[pos++];
            List<Token> list = ReadUntil(")");
            if (list == null)
                return null;
            if (list.Count == 0)
            {
                Results.ShowError(left, "Control statement missing condition");
                return null;
            }
            list.Insert(0, left);
            // tokens[pos - 1] is the ")" that ReadUntil consumed.
            list.Add(tokens[pos - 1]);
            return list;
        }

        /// <summary>
        /// The body is a single statement in a new group one indent deeper, typed like its owner. A
        /// braced block still counts as one statement, because the brace case adds all of its inner
        /// statements to this subGroup.
        /// </summary>
        private bool ParseBody(Statement statement)
        {
            StatementGroup parent = statement.group;
            statement.subGroup = new StatementGroup(statement.type, parent.indent + 1, groupCount++);
            if (pos >= end)
            {
                Results.ShowError(tokens[end], "Expecting statement");
                return false;
            }
            return ParseStatement(statement.subGroup);
        }

        private bool ParseStatement(StatementGroup group)
        {
            Token token = tokens[pos];
            Results.SetToken(token);
            List<Token> list;
            Statement statement;

            // A block makes no group of its own; its statements go into the caller's group.
            if (token.type == TokenType.LeftBrace)
            {
                pos++;
                while (pos < end && tokens[pos].type != TokenType.RightBrace)
                {
                    if (!ParseStatement(group))
                        return false;
                }
                return Expect("}");
            }
            if (token.type == TokenType.Semicolon)
            {
                pos++;
                return true;
            }
            // A label is kept as a one-token Normal statement.
            if (token.type == TokenType.Label)
            {
                pos++;
                AddStatement(group, StatementType.Normal, new List<Token> { token });
                return true;
            }
            if (token.type == TokenType.Type)
            {
                pos++;
                list = ReadUntil(";");
                return list != null && ParseDeclaration(group, token, list);
            }
            if (token.type == TokenType.Control)
            {
                switch (token.text)
                {
                    case "if":
                        pos++;
                        list = ReadCondition();
                        if (list == null || !ParseBody(AddStatement(group, StatementType.If, list)))
                            return false;
                        // An else-if chain is stored as sibling statements in the same group (If,
                        // ElseIf..., Else), not as nested groups. CompileGroup finds the end of
                        // the chain from this adjacency.
                        while (pos < end && tokens[pos].text == "else")
                        {
                            if (pos + 1 < end && tokens[pos + 1].text == "if")
                            {
                                pos += 2;
                                list = ReadCondition();
                                if (list == null || !ParseBody(AddStatement(group, StatementType.ElseIf, list)))
                                    return false;
                                continue;
                            }
                            list = new List<Token> { tokens[pos++] };
                            // An else always ends the chain, so any following "else" is left for
                            // the enclosing parse, which rejects it.
                            return ParseBody(AddStatement(group, StatementType.Else, list));
                        }
                        return true;

                    case "while":
                        pos++;
                        list = ReadCondition();
                        return list != null && ParseBody(AddStatement(group, StatementType.While, list));

                    case "switch":
                        pos++;
                        list = ReadCondition();
                        return list != null && ParseBody(AddStatement(group, StatementType.Switch, list));

                    case "do":
                        pos++;
                        // A do loop becomes two siblings: Do, which owns the body, followed by
                        // DoWhile with the condition tokens.
                        if (!ParseBody(AddStatement(group, StatementType.Do, new List<Token> { token })))
                            return false;
                        if (!Expect("while"))
                            return false;
                        list = ReadCondition();
                        if (list == null)
                            return false;
                        AddStatement(group, StatementType.DoWhile, list);
                        return Expect(";");

                    // "for (init; cond; iter) body" becomes up to three siblings. First comes the
                    // init, as a declaration or a Normal statement. Next is ForCond, which owns
                    // the body. ForIter follows. The iter tokens are read before the body is
                    // parsed but are added after it, so they compile after the body.
                    case "for":
                        pos++;
                        if (!Expect("("))
                            return false;
                        list = ReadUntil(";");
                        if (list == null)
                            return false;
                        if (list.Count > 0 && list[0].type == TokenType.Type)
                        {
                            if (!ParseDeclaration(group, list[0], list.GetRange(1, list.Count - 1)))
                                return false;
                        }
                        else if (list.Count > 0)
                            AddStatement(group, StatementType.Normal, list);
                        list = ReadUntil(";");
                        if (list == null)
                            return false;
                        // An empty condition, as in "for (;;)", becomes the constant 1, so the
                        // loop runs until a break.
                        if (list.Count == 0)
                            list.Add(new Token("1", TokenType.Constant, token.line, token.column));
                        // ReadUntil(")") below reads the iter part, and ParseBody then parses the
                        // loop body into this ForCond statement.
                        statement = AddStatement(group, StatementType.ForCond, list);
                        list = ReadUntil(")");
                        if (list == null || !ParseBody(statement))
                            return false;
                        AddStatement(group, StatementType.ForIter, list);
                        return true;

                    case "case":
                        pos++;
                        list = new List<Token> { token };
                        // Tokens are collected until ":" or ";". A Label token ends the case by
                        // itself, so no separate ":" is expected after it.
                        while (pos < end && tokens[pos].text != ":" && tokens[pos].type != TokenType.Semicolon)
                        {
                            list.Add(tokens[pos++]);
                            if (list[list.Count - 1].type == TokenType.Label)
                                break;
                        }
                        if (list[list.Count - 1].type != TokenType.Label && !Expect(":"))
                            return false;
                        AddStatement(group, StatementType.Case, list);
                        return true;

                    case "default":
                        pos++;
                        AddStatement(group, StatementType.Default, new List<Token> { token });
                        return Expect(":");
                }
            }

            // Any other statement is an expression up to the next semicolon at depth zero.
            list = ReadUntil(";");
            if (list == null)
                return false;
            AddStatement(group, StatementType.Normal, list);
            return true;
        }

        // Local declaration "type a, b = expr, c[4]": adds the locals, initializers become statements.
        private bool ParseDeclaration(StatementGroup group, Token typeToken, List<Token> list)
        {
            VariableType type = Variable.GetTypeFromToken(typeToken.text);
            if (type == VariableType.Void || type == VariableType.Invalid)
            {
                Results.ShowError(typeToken, "Unrecognized variable type");
                return false;
            }
            int i = 0;
            while (i < list.Count)
            {
                // one item up to the next comma at depth zero
                List<Token> item = new List<Token>();
                int depth = 0;
                for (; i < list.Count; i++)
                {
                    Token t = list[i];
                    if (t.type == TokenType.LeftParen || t.type == TokenType.LeftBracket) depth++;
                    if (t.type == TokenType.RightParen || t.type == TokenType.RightBracket) depth--;
                    if (depth == 0 && t.text == ",")
                        break;
                    item.Add(t);
                }
                // This skips the comma; after the last item, i passes list.Count and the loop
                // ends.
                i++;
                // An empty item comes from text such as "int a,,b" or from a trailing comma.
                if (item.Count == 0)
                {
                    Results.ShowError(typeToken, "Expecting variable name");
                    return false;
                }
                Token token = item[0];
                Results.SetToken(token);
                if (token.type == TokenType.Identifier)
                {
                    if (localScope.AddVariable(token.text, false, type, 0) == null)
                        return false;
                    if (item.Count > 1)
                    {
                        // The second token must be "=", and at least one token must follow it.
                        if (item[1].text != "=" || item.Count < 3)
                        {
                            Results.ShowError(item[1], "Expecting assignment");
                            return false;
                        }
                        AddStatement(group, StatementType.Normal, item);
                    }
                }
                else if (token.type == TokenType.Array && item.Count == 4 && item[1].type == TokenType.LeftBracket &&
                         item[2].type == TokenType.Constant && item[3].type == TokenType.RightBracket)
                {
                    int length;
                    if (!Compile.ConstantToInt(item[2].text, out length))
                        return false;
                    if (localScope.AddArray(token.text, false, type, length) == null)
                        return false;
                }
                else
                {
                    Results.ShowError(token, token.type == TokenType.Array ? "Array requires constant size." : "Expecting variable name");
                    return false;
                }
            }
            return true;
        }

        // Compiles every statement, then patches the jumps: (target - opcode offset) as int16 after the opcode.
        public bool CompileMethod()
        {
            // Standard and library methods have no parsed statements, so there is nothing to
            // compile.
            if (standardMethod || libraryMethod)
                return true;

            if (!CompileGroup(rootGroup))
                return false;
            // The trailing Ret makes falling off the end of the body return.
            bytecode.Add((byte)OpCode.Ret);

            foreach (StatementJump jump in statementJumpList)
            {
                int target;
                if (jump.label != null)
                {
                    Variable label = localScope.GetVariableWithName(jump.label, false);
                    if (label == null || label.type != VariableType.Label)
                    {
                        Results.ShowError("Unrecognized label {0} in method {1}", jump.label, name);
                        return false;
                    }
                    // A label's target is taken from its Variable's index.
                    target = label.index;
                }
                else
                    target = jump.statementRef.statement.address;

                // The offset is relative to the GotoS opcode itself. A jump emitted at offset 40
                // to a statement at 10 gives -30, which is stored as 0xE2, 0xFF.
                int offset = target - jump.offset;
                // The operand is a signed 16-bit value, so jumps farther than that cannot be
                // encoded.
                if (offset < short.MinValue || offset > short.MaxValue)
                {
                    Results.ShowError("Jump out of range in method {0}", name);
                    return false;
                }
                bytecode[jump.offset + 1] = (byte)offset;
                bytecode[jump.offset + 2] = (byte)(offset >> 8);
            }
            return true;
        }

        /// <summary>
        /// The jump is recorded at the opcode's offset before the opcode is added, and both operand
        /// bytes are rewritten in CompileMethod.
        /// </summary>
        private void AddJump(Statement target)
        {
            statementJumpList.Add(new StatementJump(bytecode.Count, target));
            bytecode.Add((byte)OpCode.GotoS);
            bytecode.Add((byte)3); //placeholder
            bytecode.Add((byte)0); //placeholder
        }

        private bool CompileGroup(StatementGroup group)
        {
            List<Statement> list = group.statementList;
            for (int i = 0; i < list.Count; i++)
            {
                Statement statement = list[i];
                // The address is the bytecode length before this statement's code, and it is what
                // jumps to this statement resolve to.
                statement.address = bytecode.Count;
                if (Compile.showDebugText)
                    Results.ShowStatement(string.Join(" ", statement.tokenList), statement.address, group.indent, group.uniqueID, statement.type);

                List<Token> postfix = new List<Token>();
                if (!Compile.ParseExpression(statement.tokenList, postfix))
                    return false;
                if (!Compile.CompileStatement(this, statement, i, postfix))
                    return false;

                StatementGroup subGroup = statement.subGroup;
                if (subGroup != null)
                {
                    // Inside a while body, continue goes back to the While statement, which tests
                    // again. In a for body, it goes to the following ForIter, so the iteration
                    // runs first.
                    if (statement.type == StatementType.While)
                        subGroup.continueRef = new StatementRef(statement);
                    else if (statement.type == StatementType.ForCond)
                        subGroup.continueRef = new StatementRef(list[i + 1]);
                    // A break or continue target not already set is inherited, so a break inside
                    // an if that is nested in a loop targets the loop.
                    if (subGroup.breakRef == null)
                        subGroup.breakRef = group.breakRef;
                    if (subGroup.continueRef == null)
                        subGroup.continueRef = group.continueRef;
                    if (!CompileGroup(subGroup))
                        return false;
                }

                switch (statement.type)
                {
                    // After the body, a While jumps back to its own test.
                    case StatementType.While:
                        AddJump(statement);
                        break;
                    // A ForIter jumps back to the ForCond just before it, which gives the order:
                    // init, test, body, iter, test again.
                    case StatementType.ForIter:
                        AddJump(list[i - 1]);
                        break;
                    // Trace for If, ElseIf, Else, X: after the If body, j moves past the ElseIf
                    // and the Else to X, and the jump targets X. If the chain ends the group, the
                    // jump targets the group's exit. An If with no else gets no jump.
                    case StatementType.If:
                    case StatementType.ElseIf:
                        // jump over the rest of the else-chain
                        int j = i + 1;
                        if (j < list.Count && (list[j].type == StatementType.ElseIf || list[j].type == StatementType.Else))
                        {
                            while (j < list.Count && list[j].type == StatementType.ElseIf)
                                j++;
                            if (j < list.Count && list[j].type == StatementType.Else)
                                j++;
                            AddJump(j < list.Count ? list[j] : group.exitStatement);
                        }
                        break;
                }
            }
            // The group's end address is set only after all of its code is emitted. Jumps to
            // exitStatement work because they are patched later, in CompileMethod.
            group.exitStatement.address = bytecode.Count;
            return true;
        }
    }
}
