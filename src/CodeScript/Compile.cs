/*
 * Compiles script statements into stack-machine bytecode. ParseExpression reorders an infix token
 * list into postfix form with a shunting-yard scheme, and along the way it marks the tokens whose
 * address is needed and counts method arguments. CompileStatement first folds constant
 * subexpressions with EvaluateConstantExpressions. It then walks the postfix tokens and appends
 * opcodes to the owning method's bytecode, while a compile-time value stack mirrors what the VM
 * stack will hold. Jumps for goto, break, continue and control statements are recorded as
 * StatementJump entries next to two placeholder bytes. PushConstant, PushValueFromPopAddress and
 * StoreValueFromStack choose encodings by value or size, and the static flags decide whether debug
 * opcodes and debug text are produced.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CodeScript
{
    /// <summary>
    /// Stateless apart from the three public static fields, which every call shares, so release and
    /// debug settings apply to all compilations until they are changed.
    /// </summary>
    static class Compile
    {
        /// <summary>
        /// When true, no DebugInfo or DbgPop opcodes are emitted. A statement whose final token
        /// calls an unsupported method is skipped with a warning, and an unsupported call anywhere
        /// else in a statement is reported as an error.
        /// </summary>
        public static bool compileForRelease = false;
        /// <summary>
        /// When true, CompileStatement builds a line of trace text for each token and passes it to
        /// Results.ShowOutputDebug; the load and store helpers add size tags to that line.
        /// </summary>
        public static bool showDebugText = false;
        /// <summary>
        /// Shared trace buffer. CompileStatement clears it at the start of each statement, and
        /// again for each token when tracing is on, so its contents describe only the token being
        /// compiled.
        /// </summary>
        public static StringBuilder debugText = new StringBuilder();

        /// <summary>
        /// Debug opcodes are tied to the release flag; no separate switch exists.
        /// </summary>
        public static bool includeDebugOpCodes {
            get { return !compileForRelease; }
        }

        // -------------------------------------------------------------------
        // Expression Parser
        // -------------------------------------------------------------------

        public static int OpPrecedence(Token token)
        {
            // Lower numbers bind tighter. In "a + b * c", "*" (5) beats "+" (6), so b and c are
            // multiplied first. Casts share rank 3 with the prefix unary operators.
            if (token.type == TokenType.Cast)
                return 3;

            // A "#" suffix marks the unary form of an operator, and an "@" suffix marks
            // pre-increment or pre-decrement. ParseExpression adds the "@" when a variable follows
            // the operator, which moves it from rank 2 (postfix) to rank 3.
            switch (token.text)
            {
                case "++":
                case "--":
                    return 2;

                case "!":
                case "~":
                case "-#":      // unary negative
                case "+#":      // unary positive
                case "*#":      // pointer dereference
                case "&#":      // address of
                case "++@":
                case "--@":
                    return 3;

                case "*":
                case "/":
                case "%":
                    return 5;

                case "+":
                case "-":
                    return 6;

                case "<<":
                case ">>":
                    return 7;

                case "<":
                case ">":
                case "<=":
                case ">=":
                    return 8;

                case "==":
                case "!=":
                    return 9;

                case "&":
                    return 10;

                case "^":
                    return 11;

                case "|":
                    return 12;

                case "&&":
                    return 13;

                case "||":
                    return 14;

                case "=":
                case "+=":
                case "-=":
                case "*=":
                case "/=":
                case "%=":
                case "<<=":
                case ">>=":
                case "&=":
                case "^=":
                case "|=":
                    return 15;

            }
            // Parentheses, brackets, commas, methods and any other text rank 0. The operator-pop
            // loop in ParseExpression only compares Operator and Cast tokens, so these never win a
            // comparison there.
            return 0;
        }

        /// <summary>
        /// Right-associative tokens are casts, the prefix unary operators and every assignment
        /// form. For example, in "a = b = c" the second "=" does not pop the first, so the result
        /// is a b c = =.
        /// </summary>
        public static bool OpLeftAssoc(Token token)
        {
            if (token.type == TokenType.Cast)
                return false;

            switch (token.text)
            {
                case "++@":
                case "--@":
                case "-#":
                case "+#":
                case "*#":
                case "&#":
                case "!":
                case "~":
                case "=":
                case "+=":
                case "-=":
                case "*=":
                case "/=":
                case "%=":
                case "<<=":
                case ">>=":
                case "&=":
                case "^=":
                case "|=":
                    return false;
            }
            // Binary operators and postfix "++"/"--" default to left association: equal precedence
            // pops the earlier operator, so "a - b + c" becomes a b - c +.
            return true;
        }

        /// <summary>
        /// Gives the operand count: 1 for casts and unary operators (including both increment
        /// forms), 2 for binary and assignment operators, and 0 for any text it does not list.
        /// </summary>
        public static int OpOperandCount(Token token)
        {
            if (token.type == TokenType.Cast)
                return 1;

            switch (token.text)
            {
                case "++":
                case "--":
                case "++@":
                case "--@":
                    return 1;

                case "!":
                case "~":
                case "-#":
                case "+#":
                case "*#":
                case "&#":
                    return 1;

                case "*":
                case "/":
                case "%":
                    return 2;

                case "+":
                case "-":
                    return 2;

                case "<<":
                case ">>":
                    return 2;

                case "<":
                case ">":
                case "<=":
                case ">=":
                    return 2;

                case "==":
                case "!=":
                    return 2;

                case "&":
                    return 2;

                case "^":
                    return 2;

                case "|":
                    return 2;

                case "&&":
                    return 2;

                case "||":
                    return 2;

                case "=":
                case "+=":
                case "-=":
                case "*=":
                case "/=":
                case "%=":
                case "<<=":
                case ">>=":
                case "&=":
                case "^=":
                case "|=":
                    return 2;
            }
            return 0;
        }


        /// <summary>
        /// Writes the postfix form of inputList into outputList and returns false right after
        /// reporting the first error; outputList is cleared first but may hold partial output on
        /// failure. Input tokens are mutated in place: the address flag is set on assignment
        /// targets, increment targets and "&amp;#" operands, method counts are raised, and "@" is
        /// appended to prefix increments. Example: "x = a + 1" becomes x a 1 + =, with x marked as
        /// an address.
        /// </summary>
        public static bool ParseExpression(List<Token> inputList, List<Token> outputList)
        {
            Token top;
            // Holds pending operators together with "(" and "[" markers, method and array tokens,
            // and "return". Methods and arrays wait here until their closing ")" or "]" emits them
            // after their arguments or index.
            SafeStack<Token> list_operators = new SafeStack<Token>(Token.Empty);
            // For each open "(", this holds the token that sat on top of the operator stack when
            // it opened, or a fresh Token if the stack was empty. A comma checks it to learn
            // whether it is inside a method's argument list.
            SafeStack<Token> list_parenPreControl = new SafeStack<Token>(Token.Empty);
            Token token;
            Token nextToken;
            Token previousToken;
            int n;
            int inputListCount = inputList.Count;

            outputList.Clear();

            // Pre-pass over adjacent pairs: a constant, identifier or array directly after a
            // constant, identifier, array, ")" or "]" is an error, which catches input such as "a
            // b" or "3 x".
            for (int index = 1; index < inputListCount; index++)
            {
                previousToken = inputList[index - 1];
                token = inputList[index];
                if (previousToken.type == TokenType.Constant || previousToken.type == TokenType.Identifier || previousToken.type == TokenType.Array || previousToken.type == TokenType.RightParen || previousToken.type == TokenType.RightBracket)
                {
                    if (token.type == TokenType.Constant || token.type == TokenType.Identifier || token.type == TokenType.Array || previousToken.type == TokenType.LeftParen || previousToken.type == TokenType.LeftBracket)
                    {
                        Results.SetToken(token);
                        Results.ShowError("{0} following {1} in expression.", Token.TypeToText(token.type), Token.TypeToText(previousToken.type));
                        return false;
                    }
                }
            }

            for (n = 0; n < inputListCount; n++)
            {
                token = inputList[n];
                Results.SetToken(token);

                // Gives one token of lookahead. After the last token a fresh Token is used, and
                // the "&#" and "(" branches check its type against TokenType.Null.
                if (n < inputListCount - 1)
                    nextToken = inputList[n + 1];
                else
                    nextToken = new Token();

                // Constants and Identifiers are no-brainers, just add them to the output
                if (token.type == TokenType.Identifier)
                    outputList.Add(token);
                else if (token.type == TokenType.Constant)
                    outputList.Add(token);

                // Methods are pushed to operator stack right away
                else if (token.type == TokenType.Method)
                    list_operators.Push(token);
                else if (token.type == TokenType.Array)
                    list_operators.Push(token);

                // Else it might be an operator
                else if (token.text == ",")
                {
                    // A comma is legal only when the innermost "(" was opened right after a Method
                    // token. It adds one to that method's argument count: "(" counted the first
                    // argument and each comma adds the next, so f(a, b) ends with count 2.
                    if (list_parenPreControl.Count == 0 || list_parenPreControl.Peek().type != TokenType.Method)
                    {
                        Results.ShowError("Unexpected comma outside of method");
                        return false;
                    }
                    list_parenPreControl.Peek().count++;

                    bool found = false;
                    // Flushes the finished argument expression to the output but leaves the "(" on
                    // the stack, because the closing ")" still needs it.
                    while (list_operators.Count > 0)
                    {
                        top = list_operators.Peek();

                        // Until the top of the stack is '(' add operator to output
                        if (top.text == "(")
                        {
                            found = true;
                            break;
                        }
                        else
                        {
                            outputList.Add(top);
                            list_operators.Pop();
                        }
                    }
                    // Error, parentheses mismatched
                    if (!found)
                    {
                        Results.ShowError("Separator or parentheses mismatched");
                        return false;
                    }
                }
                else if (token.type == TokenType.Operator || token.type == TokenType.Cast)
                {
                    // Special operator for "address of"
                    // Note: Currently supported only for Arrays and Variables
                    if (token.text == "&#")
                    {
                        // "&#" is never pushed or emitted. It only marks the following identifier
                        // or array, so CompileStatement pushes that variable's address instead of
                        // loading its value. Any other following token, or none, is an error.
                        if (nextToken.type != TokenType.Null)
                        {
                            if (nextToken.type == TokenType.Identifier || nextToken.type == TokenType.Array)
                                nextToken.address = true;
                            else
                            {
                                Results.ShowError("Reference operator (address of) with no variable");
                                return false;
                            }
                        }
                        else
                        {
                            Results.ShowError("Reference operator (address of) with no variable");
                            return false;
                        }
                    }
                    else
                    {
                        // Error trap for assignment operators
                        if (token.text == "=" || token.text == "+=" || token.text == "-=" ||
                            token.text == "*=" || token.text == "/=" || token.text == "%=" ||
                            token.text == "&=" || token.text == "|=" || token.text == "^=" ||
                            token.text == ">>=" || token.text == "<<=")
                        {
                            // An assignment needs an operand already in the output. The most
                            // recent one is its target: for "a[i] = 5" this is the array token a,
                            // because "]" has just emitted it.
                            if (outputList.Count == 0)
                            {
                                Results.ShowError("Misplaced assignment operator");
                                return false;
                            }

                            Token outputToken = outputList[outputList.Count - 1];
                            // Marking the target as an address makes CompileStatement leave its
                            // address on the stack for the store, rather than loading its value.
                            if (outputToken.type == TokenType.Identifier || outputToken.type == TokenType.Array)
                                outputToken.address = true;
                            else
                            {
                                Results.ShowError("Cannot assign to token of type " + outputToken.type);
                                return false;
                            }
                        }


                        // Operators ++ and -- will operate on either the variable before the operator,
                        // or after the operator.

                        if (token.text == "++" || token.text == "--")
                        {
                            bool found1 = false;
                            bool found2 = false;

                            // Prefix form: when a variable directly follows, the operator becomes
                            // "++@" or "--@" and that variable is marked as an address. Because of
                            // the rename, OpPrecedence and OpLeftAssoc below treat it as a prefix
                            // operator.
                            if (n < inputListCount - 1)
                            {
                                Token tempToken = inputList[n + 1];
                                if (tempToken.type == TokenType.Identifier || tempToken.type == TokenType.Array)
                                {
                                    token.text += "@"; // fix up operator, variable is AFTER the operator
                                    tempToken.address = true;
                                    found1 = true;
                                }
                            }

                            if (!found1)
                            {
                                // Postfix form: scans back for the nearest identifier or array,
                                // skipping bracketed index expressions by counting "]" up and "["
                                // down. For "a[i]++", "]" sets the count to 1, i is skipped, "["
                                // brings it to 0, and then a is marked.
                                int parenMatch = 0;
                                for (int m = n - 1; m >= 0; m--)
                                {
                                    Token tempToken = inputList[m];
                                    if (tempToken.type == TokenType.RightBracket)
                                        parenMatch++;
                                    if (tempToken.type == TokenType.LeftBracket)
                                        parenMatch--;
                                    if (parenMatch <= 0)
                                    {
                                        if (tempToken.type == TokenType.Identifier || tempToken.type == TokenType.Array)
                                        {
                                            tempToken.address = true;
                                            found2 = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (!found1 && !found2)
                            {
                                Results.ShowError("Unable to find variable for " + token.text + " operator");
                                return false;
                            }
                        }

                        // Parse order of operations
                        if (OpLeftAssoc(token) == false)
                        {
                            // A right-associative operator (a prefix unary operator, cast or
                            // assignment) needs at least one token after it.
                            if (inputList.Count <= n + 1)
                            {
                                Results.ShowError("Operator missing right value");
                                return false;
                            }
                        }
                        // Shunting-yard pop: earlier Operator or Cast tokens are moved to the
                        // output while they bind tighter, or bind equally and the new token is
                        // left-associative. Any other token on top, such as "(", "[", a method, an
                        // array or "return", stops the loop.
                        while (list_operators.Count > 0)
                        {
                            top = list_operators.Peek();

                            if ((top.type == TokenType.Operator || top.type == TokenType.Cast) &&
                                ((OpLeftAssoc(token) && (OpPrecedence(token) >= OpPrecedence(top))) ||
                                (OpPrecedence(token) > OpPrecedence(top))))
                            {
                                outputList.Add(top);
                                list_operators.Pop();
                            }
                            else
                                break;
                        }
                        list_operators.Push(token);
                    }
                }
                else if (token.text == "(")
                {
                    // Counts the method's first argument here unless the call is empty. As a
                    // result, f() keeps count 0 and f(x) gets count 1.
                    if (list_operators.Count == 0)
                        list_parenPreControl.Push(new Token());
                    else
                    {
                        Token tokenTop = list_operators.Peek();
                        list_parenPreControl.Push(tokenTop);
                        if (tokenTop.type == TokenType.Method)
                        {
                            if (nextToken.type != TokenType.Null && nextToken.type != TokenType.RightParen)
                                tokenTop.count++;
                        }
                    }

                    list_operators.Push(token);
                }
                else if (token.text == ")")
                {
                    // Pops the matching entry pushed by "(" so the comma check stays in step with
                    // the nesting.
                    if (list_parenPreControl.Count == 0)
                    {
                        Results.ShowError("Parentheses mismatched");
                        return false;
                    }
                    list_parenPreControl.Pop();

                    bool found = false;
                    while (list_operators.Count > 0)
                    {
                        top = list_operators.Peek();

                        // Until the top of the stack is '(' add operator to output
                        if (top.text == "(")
                        {
                            found = true;
                            break;
                        }
                        else
                        {
                            outputList.Add(top);
                            list_operators.Pop();
                        }
                    }
                    // Error, parentheses mismatched
                    if (!found)
                    {
                        Results.ShowError("Parentheses mismatched");
                        return false;
                    }
                    // Discards the "(" that the flush stopped on.
                    list_operators.Pop(); //pop left paren

                    // If a Method token sits directly under the "(" it is emitted now, so a call
                    // follows its arguments: f(a, b) becomes a b f.
                    if (list_operators.Count > 0)
                    {
                        top = list_operators.Peek();
                        if (top.type == TokenType.Method)
                        {
                            outputList.Add(top);
                            list_operators.Pop();
                        }
                    }
                }
                else if (token.text == "[")
                {
                    // "[" is pushed on top of the array token already on the stack, and "]"
                    // unwinds the two together.
                    list_operators.Push(token);
                }
                else if (token.text == "]")
                {
                    bool found = false;
                    while (list_operators.Count > 0)
                    {
                        top = list_operators.Peek();

                        // Until the top of the stack is '[' add operator to output
                        if (top.text == "[")
                        {
                            found = true;
                            break;
                        }
                        else
                        {
                            outputList.Add(top);
                            list_operators.Pop();
                        }
                    }
                    // Error, brackets mismatched
                    if (!found)
                    {
                        Results.ShowError("Brackets mismatched");
                        return false;
                    }
                    // Discards the "[" itself.
                    list_operators.Pop();

                    // Dequeue the array that owns this index
                    if (list_operators.Count > 0)
                    {
                        top = list_operators.Peek();
                        if (top.type == TokenType.Array)
                        {
                            outputList.Add(top);
                            list_operators.Pop();
                        }
                    }
                }
                else if (token.type == TokenType.Control)
                {
                    // "return" waits on the operator stack so it comes out after the expression it
                    // returns: "return x + 1" becomes x 1 + return. Other control words such as
                    // goto and case are output at once, ahead of the label or constant that
                    // follows them.
                    if (token.text == "return")
                        list_operators.Push(token);
                    else
                        outputList.Add(token);
                }
                else if (token.type == TokenType.Label)
                {
                    outputList.Add(token);
                }
                else
                {
                    Results.ShowError("Unknown token in parse " + token.text);
                    return false;
                }
            }

            // At end of read - pop all operators to output
            while (list_operators.Count > 0)
            {
                top = list_operators.Pop();

                if (top.text == "(" || top.text == ")")
                {
                    Results.ShowError("Error: parentheses mismatched");
                    return false;
                }
                else if (top.text == "[" || top.text == "]")
                {
                    Results.ShowError("Error: brackets mismatched");
                    return false;
                }
                outputList.Add(top);
            }
            return true;
        }

        /// <summary>
        /// Emits the 1-, 2- or 4-byte load opcode for a value of the given size. Any other size
        /// emits nothing and returns false.
        /// </summary>
        public static bool PushValueFromPopAddress(List<byte> bytecode, int typeSize)
        {
            if (showDebugText)
                debugText.AppendFormat(" (L{0})", typeSize);
            switch (typeSize)
            {
                case 1:
                    bytecode.Add((byte)OpCode.LoadByte);
                    return true;
                case 2:
                    bytecode.Add((byte)OpCode.LoadUShort);
                    return true;
                case 4:
                    bytecode.Add((byte)OpCode.LoadInt);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// With push true, the StorePush variant is chosen; CompileStatement uses it when the
        /// stored value is still needed by a later token. Sizes other than 1, 2 and 4 emit nothing
        /// and return false.
        /// </summary>
        public static bool StoreValueFromStack(List<byte> bytecode, int typeSize, bool push)
        {
            if (showDebugText)
                debugText.AppendFormat(" (S{0})", typeSize);
            if (!push)
            {
                switch (typeSize)
                {
                    case 1:
                        bytecode.Add((byte)OpCode.StoreByte);
                        return true;
                    case 2:
                        bytecode.Add((byte)OpCode.StoreUShort);
                        return true;
                    case 4:
                        bytecode.Add((byte)OpCode.StoreInt);
                        return true;
                }
            }
            else
            {
                switch (typeSize)
                {
                    case 1:
                        bytecode.Add((byte)OpCode.StorePushByte);
                        return true;
                    case 2:
                        bytecode.Add((byte)OpCode.StorePushUShort);
                        return true;
                    case 4:
                        bytecode.Add((byte)OpCode.StorePushInt);
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only standard methods are filtered; script-defined methods always pass. The decision
        /// depends on the script design's displayModule string. A null method returns false.
        /// </summary>
        public static bool IsMethodSupported(Method method)
        {
            if (method == null) return false;

            if (method.standardMethod)
            {
                const string embedded = "Embedded";
                const string mobile = "Mobile";
                const string samc21 = "SAMC21";
                const string v516cand = "516CAND";

                string display = method.script.design.displayModule;

                // On "Embedded" and "SAMC21" targets, whole families of methods are rejected by
                // name prefix, plus two single methods.
                if (display == embedded || display == samc21)
                {
                    if (method.name.StartsWith("Graphics.")) return false;
                    if (method.name.StartsWith("Text.")) return false;
                    if (method.name.StartsWith("File.")) return false;
                    if (method.name.StartsWith("Video.")) return false;
                    if (method.name.StartsWith("Touch.")) return false;
                    if (method.name.StartsWith("Net.")) return false;
                    if (method.name.StartsWith("Bluetooth.")) return false;

                    switch (method.name)
                    {
                        case "Math.Sqrt":
                        case "System.SetTime":
                            return false;
                    }
                }
                else
                {
                    // On "Mobile", two Module methods are accepted before the general rule below
                    // rejects every other name starting with "Module.".
                    if (display == mobile)
                    {
                        if (method.name == "Module.ReadVoltage") return true;
                        if (method.name == "System.GetElapsedMS") return true;
                    }
                    if (method.name.StartsWith("Module."))
                        return false;

                    switch (method.name)
                    {
                        // On non-embedded targets other than "Mobile", System.GetElapsedMS is
                        // accepted only when the display is "516CAND".
                        case "System.GetElapsedMS":
                            return display == v516cand;

                        case "Module.ReadSerial":
                            return false;

                        case "Module.WriteSerial":
                            return false;

                        case "CAN.GetStatus":
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Looks up by name and argument count first, so overloads are chosen by count. If that
        /// fails, the name-only lookup still finds a method, and CompileStatement then checks the
        /// count and reports too many or too few parameters.
        /// </summary>
        public static Method GetCallMethod(Method method, Token token)
        {
            Method callMethod = method.script.GetMethod(token.text, token.count);
            if (callMethod == null)
            {
                // Fall back to lookup by name if parameter count doesn't match
                callMethod = method.script.GetMethod(token.text);
            }
            return callMethod;
        }

        /// <summary>
        /// Compiles one statement's tokens, in postfix order, into method.bytecode and returns
        /// false after reporting the first error. valueStack tracks the type and address flag of
        /// every value the generated code will leave on the VM stack. Control statements (if,
        /// while, switch, do, for) add their jump code after the token loop, and that code consumes
        /// the condition value. Any value still tracked at the end is rejected.
        /// </summary>
        public static bool CompileStatement(Method method, Statement statement, int statementIndex, List<Token> tokenList)
        {
            int i, constValue;
            Value value1, value2;
            Variable variable;
            bool lastToken;
            Token token;
            Method callMethod;
            if (compileForRelease)
            {
                // Skip unsupported methods/commands (such as Module.WriteSerial)
                if (tokenList.Count > 0)
                {
                    // In postfix the outermost call of a call statement is the last token. If that
                    // call is unsupported in a release build, the statement returns true without
                    // emitting anything, not even debug info.
                    token = tokenList[tokenList.Count - 1];
                    if (token.type == TokenType.Method)
                    {
                        callMethod = Compile.GetCallMethod(method, token);
                        if (callMethod != null)
                        {
                            if (Compile.IsMethodSupported(callMethod) == false)
                            {
                                Results.ShowOutput("Warning: The method \"{0}\" is not supported by this target platform.", callMethod.name);
                                return true; // skip this statement
                            }
                        }
                    }
                }
            }

            // Clears the trace text before any token of this statement appends to it.
            debugText.Clear();

            List<byte> bytecode = method.bytecode;
            int varSize, elementSize;
            SafeStack<Value> valueStack = new SafeStack<Value>(Value.Empty);
            Scope localScope = method.localScope;
            Scope globalScope = method.script.globalScope;

            // The group's exit statement is the default jump target when this statement is the
            // last one in its group.
            StatementGroup parentGroup = statement.group;
            Statement nextStatement = parentGroup.exitStatement;
            int line, column;

            // Emits the line and column of the statement's first token as two constants followed
            // by DebugInfo, ahead of the statement's own code.
            if (includeDebugOpCodes)
            {
                if (tokenList.Count > 0)
                {
                    line = tokenList[0].line;
                    column = tokenList[0].column;

                    PushConstant(bytecode, line);
                    PushConstant(bytecode, column);

                    bytecode.Add((byte)OpCode.DebugInfo);
                }
            }

            // Folds constant subexpressions in tokenList itself, so the loop below sees the
            // shorter list.
            if (!EvaluateConstantExpressions(tokenList))
                return false;

            Token gotoToken;
            int methodIndex;
            Statement loopStatement;
            StatementGroup newGroup;
            List<Statement> caseStatementList;
            List<int> caseConstantList;
            Statement defaultStatement;
            int caseCount;
            int i2;
            Statement caseStatement;
            Token constantToken;
            int caseConstant;
            Statement doStatement;
            Statement lastStatement;
            bool lastCase;

            for (i = 0; i < tokenList.Count; i++)
            {
                token = tokenList[i];
                Results.SetToken(token);

                // On the last token of a plain statement the result is discarded: Call instead of
                // CallV, Store instead of StorePush. Condition-bearing statements force this off
                // so their final value stays on the stack for the jump or switch code after the
                // loop.
                lastToken = i == tokenList.Count - 1;
                // Hack: Force last token to be a non-op
                if (statement.type == StatementType.If ||
                    statement.type == StatementType.ElseIf ||
                    statement.type == StatementType.While ||
                    statement.type == StatementType.DoWhile ||
                    statement.type == StatementType.ForCond ||
                    statement.type == StatementType.Switch)
                    lastToken = false;

                if (showDebugText)
                {
                    debugText.Clear();
                    debugText.AppendFormat("  {0,-8} {1}{2}", token.text, token.type, lastToken ? " (Last)" : "");
                }

                if (token.type == TokenType.Label)
                {
                    // A label records the current bytecode offset, which is where the next
                    // instruction will start.
                    if (!localScope.AddLabel(token.text, bytecode.Count))
                        return false;
                }
                else if (token.type == TokenType.Constant)
                {
                    if (!ConstantToInt(token.text, out constValue))
                        return false;
                    // Constant values are tracked as Int regardless of their text form, and
                    // PushConstant picks the shortest encoding.
                    valueStack.Push(new Value(token.text, VariableType.Int, false));
                    PushConstant(bytecode, constValue);
                }
                else if (token.type == TokenType.Identifier)
                {
                    // Parameters and locals are searched before globals, so a local name shadows a
                    // global one.
                    variable = localScope.GetVariableWithName(token.text, true); // search both parameters and locals
                    if (variable == null)
                    {
                        variable = globalScope.GetVariableWithName(token.text, true);
                        if (variable == null)
                        {
                            Results.ShowError("Unrecognized variable {0}", token.text);
                            return false;
                        }
                    }
                    // An array name always yields its address, never a loaded element.
                    if (variable.isArray)
                        token.address = true;

                    if (showDebugText)
                    {
                        debugText.AppendFormat(" ({0})", variable.type);
                        if (variable.isArray)
                            debugText.Append(" (Array2)");
                    }

                    // A variable's address is a constant. For non-global variables, AddSP is
                    // emitted after it so the address becomes relative to the stack.
                    PushConstant(bytecode, variable.address);
                    if (!variable.isGlobal)
                        bytecode.Add((byte)OpCode.AddSP);

                    if (token.address)
                    {
                        if (showDebugText)
                            debugText.Append(" (Addr)");
                        valueStack.Push(new Value(token.text, variable.type, true));
                    }
                    else
                    {
                        // Without the address flag, the value is loaded using the variable's size,
                        // and the tracked value is not an address.
                        PushValueFromPopAddress(bytecode, variable.typeSize);
                        valueStack.Push(new Value(token.text, variable.type, false));
                    }
                }
                else if (token.type == TokenType.Array)
                {
                    // The index expression has already been compiled, because ParseExpression
                    // emits the array token after its index. Only the array base, the scaling and
                    // the final load remain to be generated.
                    variable = localScope.GetVariableWithName(token.text, true); // search both parameters and locals
                    if (variable == null)
                    {
                        variable = globalScope.GetVariableWithName(token.text, true);
                        if (variable == null)
                        {
                            Results.ShowError("Unrecognized array {0}", token.text);
                            localScope.Dump(null, 0);
                            return false;
                        }
                    }
                    if (!(variable.isArray || variable.isPointer))
                    {
                        Results.ShowError("Variable cannot be indexed as an array");
                        return false;
                    }

                    if (valueStack.Count == 0)
                    {
                        Results.ShowError("Array missing index");
                        return false;
                    }
                    // Pop the index
                    valueStack.Pop();

                    // Element size: a pointer array steps by the size of a VoidPtr, a plain
                    // pointer by the size of its dereferenced type, and an ordinary array by its
                    // own typeSize.
                    if (variable.isPointer)
                    {
                        if (variable.isArray)
                            elementSize = Variable.GetTypeSize(VariableType.VoidPtr);
                        else
                            elementSize = Variable.GetTypeSize(Variable.Dereference(variable.type));
                    }
                    else
                        elementSize = variable.typeSize;


                    // Scales the index into a byte offset: size 1 needs nothing, sizes 2 and 4 use
                    // MulC2 and MulC4, and other sizes push the size and multiply. For a 4-byte
                    // array at index 3, MulC4 gives 12, and that is added to the base below.
                    // Schematic variables skip the scaling.
                    if (!variable.isSchematic)
                    {
                        // push array typesize
                        switch (elementSize)
                        {
                            case 2:
                                bytecode.Add((byte)OpCode.MulC2);
                                break;
                            case 4:
                                bytecode.Add((byte)OpCode.MulC4);
                                break;
                            case 1:
                                break;
                            default:
                                PushConstant(bytecode, elementSize);
                                bytecode.Add((byte)OpCode.Mul);
                                break;
                        }
                        if (showDebugText)
                            debugText.AppendFormat(" (Idx{0})", elementSize);
                    }

                    // push array base
                    PushConstant(bytecode, variable.address);
                    if (!variable.isGlobal)
                    {
                        bytecode.Add((byte)OpCode.AddSP);
                        if (showDebugText)
                            debugText.Append(" (Stack)");
                    }

                    if (variable.isArray)
                    {
                        if (includeDebugOpCodes)
                        {
                            bytecode.Add((byte)OpCode.DbgPop);
                        }
                        if (showDebugText)
                            debugText.Append(" (Array1)");
                    }
                    // For a plain pointer, the base is the pointer's stored 4-byte value, loaded
                    // from its address, rather than the variable's own address.
                    if (variable.isPointer && !variable.isArray)
                    {
                        PushValueFromPopAddress(bytecode, 4);
                        if (showDebugText)
                            debugText.Append(" (Pointer)");
                    }

                    bytecode.Add((byte)OpCode.Add); // add with index
                    // With the address flag (assignment target, increment target or "&#"), the
                    // element address stays on the stack and is typed as the element type for
                    // arrays or the pointee type for pointers. Otherwise the element is loaded
                    // using elementSize.
                    if (token.address)
                    {
                        valueStack.Push(new Value(variable.name, variable.isArray ? variable.type : Variable.Dereference(variable.type), true));
                        if (showDebugText)
                            debugText.Append(" (Addr)");
                    }
                    else
                    {
                        PushValueFromPopAddress(bytecode, elementSize);
                        valueStack.Push(new Value(variable.name, variable.type, false));
                    }
                }
                else if (token.type == TokenType.Cast)
                {
                }
                else if (token.type == TokenType.Operator)
                {
                    // Binary operators need two tracked values and the unary and increment
                    // operators need one. This is checked before the switch, so the pops in the
                    // cases below cannot find the stack empty.
                    if (token.text == "+" || token.text == "-" ||
                        token.text == "*" || token.text == "/" ||
                        token.text == "%" || token.text == "&" ||
                        token.text == "^" || token.text == "|" ||
                        token.text == "<<" || token.text == ">>" ||
                        token.text == "&&" || token.text == "||" ||
                        token.text == "==" || token.text == "!=" ||
                        token.text == ">" || token.text == "<" ||
                        token.text == ">=" || token.text == "<=")
                    {
                        if (valueStack.Count == 0 || valueStack.Count == 1)
                        {
                            Results.ShowError("Operator missing value");
                            return false;
                        }
                    }
                    else if (token.text == "~" || token.text == "!" ||
                             token.text == "+#" || token.text == "-#" || token.text == "*#" ||
                             token.text == "++" || token.text == "--" ||
                             token.text == "++@" || token.text == "--@")
                    {
                        if (valueStack.Count == 0)
                        {
                            Results.ShowError("Operator missing value");
                            return false;
                        }
                    }

                    switch (token.text)
                    {
                        case ":":
                            break;

                        // value1 is the right-hand value on top and value2 the target address
                        // beneath it. The store size comes from the target, not from the
                        // right-hand value. If the statement continues, for example in "a = b =
                        // 1", the stored value is tracked as the result.
                        case "=":
                            if (valueStack.Count == 0)
                            {
                                Results.ShowError("Assignment missing left value");
                                return false;
                            }
                            value1 = valueStack.Pop();
                            if (valueStack.Count == 0)
                            {
                                Results.ShowError("Assignment missing right value");
                                return false;
                            }
                            value2 = valueStack.Pop();
                            StoreValueFromStack(bytecode, value2.typeSize, !lastToken);
                            if (!lastToken)
                                valueStack.Push(new Value(value2, token.text));
                            break;

                        case "+=":
                        case "-=":
                        case "*=":
                        case "/=":
                        case "%=":
                        case "&=":
                        case "^=":
                        case "|=":
                        case "<<=":
                        case ">>=":
                            if (valueStack.Count == 0)
                            {
                                Results.ShowError("Assignment missing left value");
                                return false;
                            }
                            value1 = valueStack.Pop();
                            if (valueStack.Count == 0)
                            {
                                Results.ShowError("Assignment missing right value");
                                return false;
                            }
                            value2 = valueStack.Pop();
                            // Computes target OP value in place. Trace for "x 3 -=": [addr, 3],
                            // then Over gives [addr, 3, addr], the load gives [addr, 3, x], Swap
                            // gives [addr, x, 3], and Sub gives [addr, x-3] before the store.
                            bytecode.Add((byte)OpCode.Over);
                            PushValueFromPopAddress(bytecode, value2.typeSize);
                            // Swap is added only for the operators where operand order matters, so
                            // the current value ends up as the left operand.
                            if (token.text == "-=" ||
                                token.text == "/=" ||
                                token.text == "%=" ||
                                token.text == "<<=" ||
                                token.text == ">>=")
                                bytecode.Add((byte)OpCode.Swap);

                            switch (token.text)
                            {
                                case "+=":
                                    bytecode.Add((byte)OpCode.Add);
                                    break;
                                case "-=":
                                    bytecode.Add((byte)OpCode.Sub);
                                    break;
                                case "*=":
                                    bytecode.Add((byte)OpCode.Mul);
                                    break;
                                case "/=":
                                    bytecode.Add((byte)OpCode.Div);
                                    break;
                                case "%=":
                                    bytecode.Add((byte)OpCode.Mod);
                                    break;
                                case "&=":
                                    bytecode.Add((byte)OpCode.And);
                                    break;
                                case "^=":
                                    bytecode.Add((byte)OpCode.Xor);
                                    break;
                                case "|=":
                                    bytecode.Add((byte)OpCode.Or);
                                    break;
                                case "<<=":
                                    bytecode.Add((byte)OpCode.Lsh);
                                    break;
                                case ">>=":
                                    bytecode.Add((byte)OpCode.Rsh);
                                    break;
                            }
                            StoreValueFromStack(bytecode, value2.typeSize, !lastToken);
                            if (!lastToken)
                                valueStack.Push(new Value(value2, token.text));
                            break;

                        case "+":
                            // For binary operators, value1 is the right operand (top) and value2
                            // the left. The combined Value records the operator for the result.
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.Add);
                            break;
                        case "-":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.Sub);
                            break;
                        case "*":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.Mul);
                            break;
                        case "/":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.Div);
                            break;
                        case "%":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.Mod);
                            break;
                        case "&":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.And);
                            break;
                        case "^":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.Xor);
                            break;
                        case "|":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.Or);
                            break;
                        case "<<":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.Lsh);
                            break;
                        case ">>":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.Rsh);
                            break;
                        case "~":
                            value1 = valueStack.Pop();
                            valueStack.Push(new Value(value1, token.text));
                            // The bitwise complement operator "~" is compiled to the Neg opcode,
                            // while arithmetic negation "-#" uses UnaryNeg below.
                            bytecode.Add((byte)OpCode.Neg);
                            break;
                        case "&&":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.LogAnd);
                            break;
                        case "||":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.LogOr);
                            break;
                        case "!":
                            value1 = valueStack.Pop();
                            valueStack.Push(new Value(value1, token.text));
                            bytecode.Add((byte)OpCode.LogNot);
                            break;
                        case "==":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.Equal);
                            break;
                        case "!=":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.NotEqual);
                            break;
                        case ">":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.Greater);
                            break;
                        case "<":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.Less);
                            break;
                        case ">=":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.GrtEqual);
                            break;
                        case "<=":
                            value1 = valueStack.Pop();
                            value2 = valueStack.Pop();
                            valueStack.Push(new Value(value1, value2, token.text));
                            bytecode.Add((byte)OpCode.LssEqual);
                            break;
                        case "-#":     // unary negative
                            value1 = valueStack.Pop();
                            valueStack.Push(new Value(value1, token.text));
                            bytecode.Add((byte)OpCode.UnaryNeg);
                            break;
                        case "+#":     // unary positive
                            value1 = valueStack.Pop();
                            valueStack.Push(new Value(value1, token.text));
                            bytecode.Add((byte)OpCode.UnaryPos);
                            break;
                        case "*#":     // pointer dereference
                            value1 = valueStack.Pop();
                            // Dereference gives the pointee type. When the operand is not an
                            // address, the load size is the pointee size; when it is, the
                            // operand's own size is used and the result keeps the address flag.
                            value2 = new Value(value1, token.text);
                            value2.type = Variable.Dereference(value1.type);
                            value2.isAddress = value1.isAddress;
                            if (!value1.isAddress)
                                varSize = value2.typeSize;
                            else
                                varSize = value1.typeSize;
                            PushValueFromPopAddress(bytecode, varSize);
                            valueStack.Push(value2);
                            break;
                        case "++@":
                            // Pre-increment: Dup keeps the address for the store, then load, Inc,
                            // and store. StorePush leaves the new value when later tokens still
                            // need it.
                            bytecode.Add((byte)OpCode.Dup);
                            value1 = valueStack.Pop();
                            PushValueFromPopAddress(bytecode, value1.typeSize);
                            bytecode.Add((byte)OpCode.Inc);
                            StoreValueFromStack(bytecode, value1.typeSize, !lastToken);
                            if (lastToken)
                                break;
                            valueStack.Push(new Value(value1, token.text));
                            break;
                        case "++":
                            // Post-increment, when the value is still needed: [addr], Dup gives
                            // [addr, addr], load gives [addr, v], Swap gives [v, addr], Over gives
                            // [v, addr, v], Inc gives [v, addr, v+1], and the plain store leaves
                            // the old value v. As a last token the Swap and Over are left out, so
                            // the code is the same as pre-increment.
                            bytecode.Add((byte)OpCode.Dup);
                            value1 = valueStack.Pop();
                            PushValueFromPopAddress(bytecode, value1.typeSize);
                            if (!lastToken)
                            {
                                bytecode.Add((byte)OpCode.Swap);
                                bytecode.Add((byte)OpCode.Over);
                            }
                            bytecode.Add((byte)OpCode.Inc);
                            StoreValueFromStack(bytecode, value1.typeSize, false);
                            if (lastToken)
                                break;
                            valueStack.Push(new Value(value1, token.text));
                            break;
                        case "--@":
                            bytecode.Add((byte)OpCode.Dup);
                            value1 = valueStack.Pop();
                            PushValueFromPopAddress(bytecode, value1.typeSize);
                            bytecode.Add((byte)OpCode.Dec);
                            StoreValueFromStack(bytecode, value1.typeSize, !lastToken);
                            if (lastToken)
                                break;
                            valueStack.Push(new Value(value1, token.text));
                            break;
                        case "--":
                            // Post-decrement follows the same stack pattern as post-increment,
                            // with Dec in place of Inc.
                            bytecode.Add((byte)OpCode.Dup);
                            value1 = valueStack.Pop();
                            PushValueFromPopAddress(bytecode, value1.typeSize);
                            if (!lastToken)
                            {
                                bytecode.Add((byte)OpCode.Swap);
                                bytecode.Add((byte)OpCode.Over);
                            }
                            bytecode.Add((byte)OpCode.Dec);
                            StoreValueFromStack(bytecode, value1.typeSize, false);
                            if (!lastToken)
                                valueStack.Push(new Value(value1, token.text));
                            break;
                        // ParseExpression never emits "&#", so reaching it here means the tokens
                        // did not come through that parse.
                        case "&#":
                            Results.ShowError("Address-of operator should be handled during parse");
                            return false;
                        default:
                            Results.ShowError("Unrecognized operator: " + token.text);
                            return false;
                    }
                }

                else if (token.type == TokenType.Method)
                {
                    callMethod = Compile.GetCallMethod(method, token);

                    if (callMethod == null)
                    {
                        Results.ShowError("Unrecognized method: " + token.text);
                        method.script.constantPool.Dump();
                        return false;
                    }

                    // Nested calls that the release pre-check did not skip reach this check: in a
                    // release build they are errors, otherwise only warnings.
                    if (!IsMethodSupported(callMethod))
                    {
                        if (compileForRelease)
                        {
                            Results.ShowError("The method \"{0}\" is not supported by this target platform", callMethod.name);
                            return false;
                        }
                        else
                            Results.ShowOutput("Warning: The method \"{0}\" is not supported by this target platform", callMethod.name);
                    }

                    methodIndex = callMethod.index;
                    int minParameters = callMethod.parameterList.Count;

                    // Extra arguments are allowed only for variadic methods, and
                    // maxOptionalParameters 0 means no limit. Example: with 1 declared parameter,
                    // a maximum of 2 optional parameters and a call count of 4, the 3 extra
                    // arguments exceed the limit.
                    if (token.count > minParameters)
                    {
                        if (callMethod.variableParameterLength == false)
                        {
                            Results.ShowError("Too many parameters in function call");
                            return false;
                        }
                        if (callMethod.maxOptionalParameters != 0 &&
                            (token.count - minParameters) > callMethod.maxOptionalParameters)
                        {
                            Results.ShowError("Too many optional parameters in function call");
                            return false;
                        }
                    }
                    if (token.count < minParameters)
                    {
                        Results.ShowError("Insufficient parameters in function call");
                        return false;
                    }

                    // Each argument's compiled value is already on the VM stack; here only the
                    // tracked entries are removed, one per argument.
                    for (int j = 0; j < token.count; j++)
                    {
                        if (valueStack.Count == 0)
                        {
                            Results.ShowError("Insufficient parameters in function call remaining on value stack");
                            return false;
                        }
                        // Method parameters are pushed onto the stack, the
                        // calling method can read them off the stack.
                        valueStack.Pop();
                    }
                    debugText.Append(" (Count:" + token.count + ")");
                    // A variadic call also pushes the number of extra arguments after its
                    // arguments, for example 2 for four arguments to a method declaring two.
                    if (callMethod.variableParameterLength)
                    {
                        PushConstant(bytecode, token.count - minParameters);
                    }

                    // CallV is used when the result feeds a later token, Call when the statement
                    // discards it.
                    if (lastToken)
                        bytecode.Add((byte)OpCode.Call);
                    else
                        bytecode.Add((byte)OpCode.CallV);

                    // The method index follows the opcode as two bytes, low byte first.
                    bytecode.Add((byte)methodIndex);
                    bytecode.Add((byte)(methodIndex >> 8));
                    if (!lastToken)
                    {
                        // A call used as a value must return something; a void method is rejected
                        // here.
                        if (callMethod.returnType == VariableType.Void)
                        {
                            Results.ShowError("Method does not return a value");
                            return false;
                        }
                        valueStack.Push(new Value(callMethod.name, callMethod.returnType, false));
                    }
                }
                else if (token.type == TokenType.Control)
                {
                    if (token.text == "goto")
                    {
                        if (i == tokenList.Count - 1)
                        {
                            Results.ShowError("Goto statement is missing a label");
                            return false;
                        }
                        // The goto consumes the following identifier token as its label name, so
                        // that token is never compiled as a variable.
                        i++;
                        gotoToken = tokenList[i];
                        if (gotoToken.type != TokenType.Identifier)
                        {
                            Results.ShowError("Goto statement is missing a label");
                            return false;
                        }
                        // Records the jump by label name at the offset of the GotoS opcode, which
                        // is followed by two placeholder bytes.
                        method.statementJumpList.Add(new StatementJump(bytecode.Count, gotoToken.text));
                        bytecode.Add((byte)OpCode.GotoS);
                        bytecode.Add((byte)3); //placeholder
                        bytecode.Add((byte)0); //placeholder
                    }
                    else if (token.text == "return")
                    {
                        // Because "return" comes after its expression in postfix, a tracked value
                        // means a value is being returned (RetV); otherwise Ret is emitted.
                        if (valueStack.Count > 0)
                        {
                            valueStack.Pop();
                            bytecode.Add((byte)OpCode.RetV);
                        }
                        else
                        {
                            bytecode.Add((byte)OpCode.Ret);
                        }
                    }
                    else if (token.text == "continue")
                    {
                        // continue and break jump through the references set on the enclosing
                        // group by the While, Do and ForCond handling below. Without such a
                        // reference the statement is misplaced.
                        if (parentGroup.continueRef == null)
                        {
                            Results.ShowError("Misplaced continue");
                            return false;
                        }
                        method.statementJumpList.Add(new StatementJump(bytecode.Count, parentGroup.continueRef));
                        bytecode.Add((byte)OpCode.GotoS);
                        bytecode.Add((byte)3); //placeholder
                        bytecode.Add((byte)0); //placeholder
                    }
                    else if (token.text == "break")
                    {
                        if (parentGroup.breakRef == null)
                        {
                            Results.ShowError("Misplaced break");
                            return false;
                        }
                        method.statementJumpList.Add(new StatementJump(bytecode.Count, parentGroup.breakRef));
                        bytecode.Add((byte)OpCode.GotoS);
                        bytecode.Add((byte)3); //placeholder
                        bytecode.Add((byte)0); //placeholder
                    }
                    else if (token.text == "else")
                    {
                        // else, do, case and default emit no code; they only check that the token
                        // matches the statement's type. The branching for them is built by the
                        // parent statement.
                        if (statement.type != StatementType.Else)
                        {
                            Results.ShowError("Unexpected else statement");
                            return false;
                        }
                    }
                    else if (token.text == "do")
                    {
                        if (statement.type != StatementType.Do)
                        {
                            Results.ShowError("Unexpected do statement");
                            return false;
                        }
                    }
                    else if (token.text == "case")
                    {
                        if (parentGroup.type != StatementType.Switch)
                        {
                            Results.ShowError("Unexpected case statement");
                            return false;
                        }

                        if (statement.type != StatementType.Case)
                        {
                            Results.ShowError("Unexpected case statement");
                            return false;
                        }
                        if (lastToken)
                        {
                            Results.ShowError("Case statement requires constant");
                            return false;
                        }
                        // Skips the constant that follows "case" so it is not compiled; the switch
                        // statement reads it from the case's token list itself.
                        i++;
                        constantToken = tokenList[i];
                        if (constantToken.type != TokenType.Constant)
                        {
                            Results.ShowError("Case statement requires constant");
                            return false;
                        }
                    }
                    else if (token.text == "default")
                    {
                        if (statement.type != StatementType.Default)
                        {
                            Results.ShowError("Unexpected default statement");
                            return false;
                        }
                    }
                    else if (token.text == "debugbreak")
                    {
                        bytecode.Add((byte)OpCode.DebugBreak);
                    }
                    else
                    {
                        Results.ShowError("Unrecognized control statement: {0}", token.text);
                        return false;
                    }
                }
                else
                {
                    Results.ShowError("Unexpected token: " + token.type + " " + token.text);
                }
                if (showDebugText)
                    Results.ShowOutputDebug(debugText.ToString());
            }


            // Jump target: the next statement in the parent group, or the group's exit statement
            // if this is the last one. A While also uses it as the break target for its body.
            if (statement.type == StatementType.If ||
                statement.type == StatementType.ElseIf ||
                statement.type == StatementType.While)
            {
                lastStatement = nextStatement;
                if (statementIndex < parentGroup.statementList.Count - 1)
                    lastStatement = parentGroup.statementList[statementIndex + 1];

                if (statement.type == StatementType.While)
                    statement.subGroup.breakRef = new StatementRef(lastStatement);

                // If condition is zero, else condition is non-zero, break out
                method.statementJumpList.Add(new StatementJump(bytecode.Count, lastStatement));
                Results.ShowStatement("[jumpifzero]", bytecode.Count, parentGroup.indent, parentGroup.uniqueID, StatementType.Normal);

                if (valueStack.Count == 0)
                {
                    Results.ShowError("Control statement missing condition");
                    return false;
                }
                value1 = valueStack.Pop();

                bytecode.Add((byte)OpCode.JumpZS);
                bytecode.Add((byte)3); //placeholder
                bytecode.Add((byte)0); //placeholder
            }
            else if (statement.type == StatementType.Switch)
            {
                lastStatement = nextStatement;
                if (statementIndex < parentGroup.statementList.Count - 1)
                    lastStatement = parentGroup.statementList[statementIndex + 1];

                // The switch body's break target is the statement after the switch.
                newGroup = statement.subGroup;
                newGroup.breakRef = new StatementRef(lastStatement);

                Results.ShowStatement("[switch]", bytecode.Count, parentGroup.indent, parentGroup.uniqueID, StatementType.Normal);

                if (valueStack.Count == 0)
                {
                    Results.ShowError("Control statement missing condition");
                    return false;
                }

                caseStatementList = new List<Statement>();
                caseConstantList = new List<int>();
                // If no default case is found, the default jump goes past the switch.
                defaultStatement = lastStatement;

                caseCount = 0;
                // Collects case constants in body order. Each Case statement's tokens must be
                // exactly "case" and one constant. Duplicate constants and a second default are
                // errors.
                for (i2 = 0; i2 < newGroup.statementList.Count; i2++)
                {
                    caseStatement = newGroup.statementList[i2];
                    if (caseStatement.type == StatementType.Default)
                    {
                        defaultStatement = caseStatement;
                        caseCount++;
                        if (caseCount > 1)
                        {
                            Results.ShowError("Case statement contains multiple defaults");
                            return false;
                        }
                    }
                    else if (caseStatement.type == StatementType.Case)
                    {
                        if (caseStatement.tokenList.Count != 2)
                        {
                            Results.ShowError("Case statement requires single constant");
                            return false;
                        }

                        constantToken = caseStatement.tokenList[1];
                        if (!ConstantToInt(constantToken.text, out caseConstant))
                        {
                            Results.ShowError(constantToken, "Case statement has invalid constant");
                            return false;
                        }
                        if (caseConstantList.Contains(caseConstant))
                        {
                            Results.ShowError(constantToken, "Switch statement contains duplicate constants {0}", caseConstant);
                            return false;
                        }
                        caseStatementList.Add(caseStatement);
                        caseConstantList.Add(caseConstant);
                    }
                }

                if (caseStatementList.Count == 0)
                {
                    Results.ShowError("switch statement with no case statements");
                    return false;
                }

                // Emits one test per case. For each case except the last: Dup the switch value,
                // compare it with the constant, and on a match Drop the copy and jump to the case.
                // The last case compares without a Dup, so the switch value is used up there. If
                // no case matches, a final GotoS jumps to the default.
                for (i = 0; i < caseStatementList.Count; i++)
                {
                    caseStatement = caseStatementList[i];
                    caseConstant = caseConstantList[i];

                    lastCase = (i == caseStatementList.Count - 1);
                    Results.ShowOutputDebug("Testing Constant \"{0}\" (PC={1})", caseConstant, bytecode.Count);
                    if (!lastCase)
                        bytecode.Add((byte)OpCode.Dup);

                    PushConstant(bytecode, caseConstant);
                    bytecode.Add((byte)OpCode.Equal);

                    if (lastCase)
                    {
                        Results.ShowOutputDebug("     Jump if stack not zero (PC={0})", bytecode.Count);
                        method.statementJumpList.Add(new StatementJump(bytecode.Count, caseStatement));
                        bytecode.Add((byte)OpCode.JumpNZS);
                        bytecode.Add((byte)3); //placeholder
                        bytecode.Add((byte)0); //placeholder
                    }
                    else
                    {
                        // 7 is the distance from this JumpZS to the next case test: this JumpZS (3
                        // bytes), the Drop (1 byte) and the GotoS (3 bytes). A failed comparison
                        // therefore lands on the next case's Dup.
                        bytecode.Add((byte)OpCode.JumpZS); // if condition is zero, else condition is non-zero, break out
                        bytecode.Add((byte)7);
                        bytecode.Add((byte)0);

                        // On a match, the duplicated switch value is removed before jumping.
                        bytecode.Add((byte)OpCode.Drop);
                        Results.ShowOutputDebug("     Jump always (PC={0})", bytecode.Count);
                        method.statementJumpList.Add(new StatementJump(bytecode.Count, caseStatement));
                        bytecode.Add((byte)OpCode.GotoS);
                        bytecode.Add((byte)3); //placeholder
                        bytecode.Add((byte)0); //placeholder
                    }
                }

                method.statementJumpList.Add(new StatementJump(bytecode.Count, defaultStatement));
                bytecode.Add((byte)OpCode.GotoS);
                bytecode.Add((byte)3); //placeholder
                bytecode.Add((byte)0); //placeholder

                // The switch value is consumed by the generated tests, so its tracked entry is
                // removed here.
                value1 = valueStack.Pop();
            }
            else if (statement.type == StatementType.Do)
            {
                // Do only registers itself as its group's pending do statement and creates break
                // and continue references. Both point at the Do for now; the matching DoWhile
                // retargets them.
                statement.group.doStatement = statement;
                statement.subGroup.breakRef = new StatementRef(statement);
                statement.subGroup.continueRef = new StatementRef(statement);
            }
            else if (statement.type == StatementType.DoWhile)
            {
                // Pairs with the most recent Do in the same group and clears it at the end, so the
                // next Do/DoWhile pair starts fresh.
                doStatement = statement.group.doStatement;
                if (doStatement == null)
                {
                    Results.ShowError("Found DoWhile without Do");
                    return false;
                }
                lastStatement = nextStatement;
                if (statementIndex < parentGroup.statementList.Count - 1)
                    lastStatement = parentGroup.statementList[statementIndex + 1];

                // Retargets the Do body's break to the statement after the DoWhile, and its
                // continue to the DoWhile itself, so the condition is re-checked.
                doStatement.subGroup.breakRef.statement = lastStatement;
                doStatement.subGroup.continueRef.statement = statement;

                method.statementJumpList.Add(new StatementJump(bytecode.Count, doStatement));
                Results.ShowStatement("[jumpifnotzero]", bytecode.Count, parentGroup.indent, parentGroup.uniqueID, StatementType.Normal);

                if (valueStack.Count == 0)
                {
                    Results.ShowError("Control statement missing condition");
                    return false;
                }
                value1 = valueStack.Pop();

                // JumpNZS jumps back to the Do while the condition is non-zero.
                bytecode.Add((byte)OpCode.JumpNZS);
                bytecode.Add((byte)3); //placeholder
                bytecode.Add((byte)0); //placeholder

                statement.group.doStatement = null;
            }
            else if (statement.type == StatementType.ForCond)
            {
                // The exit target is two statements ahead in the parent group, or the exit
                // statement if fewer remain. Example: at index 3 in a 7-statement group, 3 < 5
                // holds, so the target is index 5.
                loopStatement = nextStatement;
                if (statementIndex < parentGroup.statementList.Count - 2)
                    loopStatement = parentGroup.statementList[statementIndex + 2];
                statement.subGroup.breakRef = new StatementRef(loopStatement);

                // If condition is zero, else condition is non-zero, break out
                method.statementJumpList.Add(new StatementJump(bytecode.Count, loopStatement));
                if (valueStack.Count == 0)
                {
                    Results.ShowError("Control statement missing condition");
                    return false;
                }
                Results.ShowStatement("[jumpifzero]", bytecode.Count, parentGroup.indent, parentGroup.uniqueID, StatementType.Normal);
                value1 = valueStack.Pop();


                bytecode.Add((byte)OpCode.JumpZS);
                bytecode.Add((byte)3); //placeholder
                bytecode.Add((byte)0); //placeholder
            }

            // A value left over means an expression whose result nothing used, such as "a + 1" on
            // its own. The first leftover is reported and compilation of the statement stops.
            while (valueStack.Count > 0)
            {
                value1 = valueStack.Pop();
                Results.ShowOutputDebug("VALUE LEFT ON STACK: {0}", value1.name);
                Results.ShowError("Invalid statement");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Constants from -1 to 7 take one byte, 1 + (constant + 1): -1 gives 1, 0 gives 2 and 7
        /// gives 9. Example: 300 (0x12C) becomes PushUShort followed by 0x2C, 0x01.
        /// </summary>
        public static void PushConstant(List<byte> bytecode, int constant)
        {
            if (constant >= -1 && constant <= 7)
            {
                bytecode.Add((byte)(1 + (constant + 1)));
            }
            else if ((constant & 0xFFFFFF00) == 0)
            {
                bytecode.Add((byte)OpCode.PushByte);
                bytecode.Add((byte)(constant));
            }
            else if ((constant & 0xFFFF0000) == 0)
            {
                bytecode.Add((byte)OpCode.PushUShort);
                bytecode.Add((byte)(ushort)(constant));
                bytecode.Add((byte)((ushort)(constant) >> 8));
            }
            else
            {
                // Multi-byte constants are written low byte first.
                bytecode.Add((byte)OpCode.PushInt);
                bytecode.Add((byte)constant);
                bytecode.Add((byte)(constant >> 8));
                bytecode.Add((byte)(constant >> 16));
                bytecode.Add((byte)(constant >> 24));
            }
        }

        /// <summary>
        /// Accepts 'c', escaped '\c', 0x hexadecimal and decimal text. Text that fails the decimal
        /// parse is reported as an error and returns false.
        /// </summary>
        public static bool ConstantToInt(string text, out int result)
        {
            // result stays 0 whenever the method returns false.
            result = 0;

            // 'c' gives the character code of c, and a backslash escape is translated by
            // Parse.GetSlashChar. Any other text starting with a quote is invalid.
            if (text.Length == 3 && text[0] == '\'' && text[2] == '\'')
            {
                result = (int)text[1];
                return true;
            }
            if (text.Length == 4 && text[0] == '\'' && text[1] == '\\' && text[3] == '\'')
            {
                result = (int)Parse.GetSlashChar(text[2]);
                return true;
            }
            if (text[0] == '\'')
            {
                Results.ShowError("Invalid character constant!");
                return false;
            }
            // A "0x" or "0X" prefix is parsed as base 16 by Convert.ToInt32, which reads eight hex
            // digits as two's complement, so 0xFFFFFFFF gives -1. A bare "0x" is too short for
            // this branch and fails the decimal parse instead.
            if (text.Length > 2 && text[0] == '0')
            {
                if (text[1] == 'x' || text[1] == 'X')
                {
                    text = text.Remove(0, 2);
                    try
                    {
                        result = System.Convert.ToInt32(text, 16);
                        return true;
                    }
                    catch
                    {
                        Results.ShowError("Invalid hexadecimal constant!");
                        return false;
                    }
                }
            }

            if (!int.TryParse(text, out result))
            {
                Results.ShowError("Invalid decimal constant!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Folds constants in postfix token lists, in place. A constant followed by a unary
        /// operator, or two constants followed by a binary operator, are replaced by one constant
        /// token; token1 is reused with its text set to the decimal result. Passes repeat until
        /// nothing folds. Example: 2 3 * 4 + becomes 6 4 + and then 10. The list must be in postfix
        /// order.
        /// </summary>
        public static bool EvaluateConstantExpressions(List<Token> tokenList)
        {
            int val1, val2;
            int val;
            bool repeat = true;

            while (repeat)
            {
                repeat = false;
                // The bound Count - 2 means a constant and unary operator pair is only considered
                // when at least one more token follows it.
                for (int i = 0; i < tokenList.Count - 2; i++)
                {
                    Token token1 = tokenList[i];
                    if (token1.type == TokenType.Constant && ConstantToInt(token1.text, out val1))
                    {
                        Token token2 = tokenList[i + 1];
                        if (token2.type == TokenType.Operator)
                        {
                            switch (token2.text)
                            {
                                case "!":
                                    val = (val1 == 0 ? 1 : 0);
                                    break;
                                case "~":
                                    val = ~val1;
                                    break;
                                case "-#":     // unary negative
                                    val = -val1;
                                    break;
                                case "+#":     // unary positive
                                    val = (val1);
                                    break;
                                // Any other operator leaves the pair alone and the scan moves on
                                // to the next position.
                                default:
                                    continue;
                            }

                            // Removes the constant and the operator, then puts the reused token
                            // back with the folded value. The break restarts the scan after this
                            // change.
                            tokenList.RemoveAt(i);
                            tokenList.RemoveAt(i);
                            token1.text = val.ToString();
                            tokenList.Insert(i, token1);
                            repeat = true;
                            break;
                        }
                    }
                }

                for (int i = 0; i < tokenList.Count - 2; i++)
                {
                    Token token1 = tokenList[i];
                    if (token1.type == TokenType.Constant && ConstantToInt(token1.text, out val1))
                    {
                        Token token2 = tokenList[i + 1];
                        if (token2.type == TokenType.Constant && ConstantToInt(token2.text, out val2))
                        {
                            Token token3 = tokenList[i + 2];
                            if (token3.type == TokenType.Operator)
                            {
                                switch (token3.text)
                                {
                                    case "+":
                                        // Arithmetic uses C# int rules, and shift counts use only
                                        // their low five bits.
                                        val = (val1 + val2);
                                        break;
                                    case "-":
                                        val = (val1 - val2);
                                        break;
                                    case "*":
                                        val = (val1 * val2);
                                        break;
                                    case "/":
                                        // Division or remainder by a zero constant is reported at
                                        // the divisor's token, and folding stops.
                                        if (val2 == 0)
                                        {
                                            Results.ShowError(token2, "Division by zero in constant.");
                                            return false;
                                        }
                                        val = (val1 / val2);
                                        break;
                                    case "%":
                                        if (val2 == 0)
                                        {
                                            Results.ShowError(token2, "Division by zero in constant.");
                                            return false;
                                        }
                                        val = (val1 % val2);
                                        break;
                                    case "<<":
                                        val = (val1 << val2);
                                        break;
                                    case ">>":
                                        val = (val1 >> val2);
                                        break;
                                    case "&":
                                        val = (val1 & val2);
                                        break;
                                    case "|":
                                        val = (val1 | val2);
                                        break;
                                    case "^":
                                        val = (val1 ^ val2);
                                        break;
                                    case "&&":
                                        // Logical and comparison results are normalized to 0 or 1.
                                        val = (val1 == 0 || val2 == 0 ? 0 : 1);
                                        break;
                                    case "||":
                                        val = (val1 == 0 && val2 == 0 ? 0 : 1);
                                        break;
                                    case "==":
                                        val = (val1 == val2 ? 1 : 0);
                                        break;
                                    case "!=":
                                        val = (val1 != val2 ? 1 : 0);
                                        break;
                                    case ">":
                                        val = (val1 > val2 ? 1 : 0);
                                        break;
                                    case "<":
                                        val = (val1 < val2 ? 1 : 0);
                                        break;
                                    case ">=":
                                        val = (val1 >= val2 ? 1 : 0);
                                        break;
                                    case "<=":
                                        val = (val1 <= val2 ? 1 : 0);
                                        break;
                                    default:
                                        continue;
                                }
                                // Removes the two constants and the operator, then inserts token1
                                // back carrying the result.
                                tokenList.RemoveAt(i);
                                tokenList.RemoveAt(i);
                                tokenList.RemoveAt(i);
                                token1.text = val.ToString();
                                tokenList.Insert(i, token1);
                                repeat = true;
                                break;
                            }
                        }
                    }
                }
            }

            return true;
        }
    }
}
