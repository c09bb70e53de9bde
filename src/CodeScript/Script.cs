/*
 * Turns script source text into a list of methods and global variables that are then compiled.
 * ParseScript runs the preprocessor and tokenizer and records every called method name. It then
 * replaces each string literal with the heap offset of a shared string constant and splits the
 * tokens into global declarations (ended by a top-level semicolon) and method bodies (ended by a
 * closing brace that returns to depth zero). After checking that Init and Update exist, it sorts
 * and renumbers the user methods, links in the called library methods from a library file, and
 * appends the built-in standard method signatures. CompileScript is meant to run after a
 * successful parse, because it compiles whatever methodList holds; the constant pool, the memory
 * heap address and the global scope are state shared by all of these steps.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

// -----------------------------------------------------------------------------
namespace CodeScript {
    /// <summary>
    /// Holds one script's parsed state: global variables, string constants, memory layout and the
    /// method table used for name and overload lookup.
    /// </summary>
    internal class Script {
        /// <summary>
        /// Receives every top-level declaration that ParseTypeIdentifier accepts, as plain
        /// variables or as arrays. CheckArrayBounds searches it first when it maps an address to a
        /// variable.
        /// </summary>
        public Scope globalScope;
        /// <summary>
        /// String literals are stored here and looked up by their text, so identical literals in
        /// the script share one constant and one heap slot.
        /// </summary>
        public ConstantPool constantPool;
        /// <summary>
        /// ParseScript advances its heapAddress by each new string literal's length plus one.
        /// CheckArrayBounds uses its stackPointer to turn an absolute address into a method-local
        /// offset.
        /// </summary>
        public Memory memory;
        /// <summary>
        /// Can be null: AddLibraryMethods builds its temporary library Script with no design.
        /// </summary>
        public CANcreate.Design design;
        /// <summary>
        /// After a parse the order is: the sorted user methods, then the linked library methods,
        /// then the standard methods. Both GetMethod overloads return the first match in this
        /// order.
        /// </summary>
        public List<Method> methodList = new List<Method>();            // all methods (local and library)
        /// <summary>
        /// Filled only from tokens of type Method, and each name is added once. AddLibraryMethods
        /// links only library methods whose names appear here.
        /// </summary>
        public List<string> callList = new List<string>();              // all methods that are called

        // --------------------------------------------------------------------------
        public Script(CANcreate.Design design) {
            this.design = design;
            // Each helper is given a reference back to this script when it is created.
            this.globalScope = new Scope(this, null);
            this.constantPool = new ConstantPool(this);
            this.memory = new Memory(this);
        }

        // --------------------------------------------------------------------------
        public bool ParseScript(string script) {
            // Cleared so that a new parse links only the library methods that the current text
            // calls.
            callList.Clear();

            // The preprocessor can rewrite the source text through the ref parameter, and it can
            // reject the text before tokenizing starts.
            if(!Parse.Preprocessor(ref script)) {
                return false;
            }

            List<Token> tokenList = Parse.CreateTokenList(script);
            if(tokenList == null)
                return false;

            // add method calls to call list
            foreach(Token token in tokenList) {
                // The Contains check keeps callList free of duplicates when a method is called
                // several times.
                if(token.type == TokenType.Method && !callList.Contains(token.text)) {
                    callList.Add(token.text);
                }
            }


            // add (replace) strings with constants
            List<Token> statement = new List<Token>();
            // Holds the rewritten token stream: pointer stars merged into their type and string
            // literals replaced by constants. The statement splitter below reads from this queue.
            Queue<Token> queue = new Queue<Token>();
            int i, braceDepth;
            int line = 1;
            int count = tokenList.Count;

            // look for strings and setup their storage
            StringBuilder sb = new StringBuilder();
            // A Type token followed by "*" becomes one pointer type, e.g. "int" then "*" gives the
            // text "int*". The star token is skipped and never queued, so
            // Variable.GetTypeFromToken later sees the merged text.
            for(i = 0; i < count; i++) {
                Token token = tokenList[i];
                if(token.type == TokenType.Type && i + 1 < count) {
                    Token peek = tokenList[i + 1];
                    if(peek.text == "*") {
                        token.text += "*";
                        i++;
                    }
                }
                // String literals do not stay in the token stream; each one becomes an integer
                // constant holding its heap offset.
                if(token.type == TokenType.String) {
                    // search for duplicate constant strings
                    Variable variable = constantPool.FindStringConstant(token.text);
                    // Example: heapAddress is 100 and the literal is "abc". The offset becomes 100
                    // and heapAddress becomes 104 (3 characters plus one terminating byte). The
                    // constant is named __constString100, and the token becomes the Constant
                    // "100". A later "abc" finds the same constant and also becomes "100".
                    int offset = 0;
                    if(variable == null) {
                        // add to heap section
                        offset = memory.heapAddress;
                        memory.heapAddress += token.text.Length + 1;

                        // add global variable
                        variable = constantPool.AddConstant(string.Format("__constString{0}", offset), VariableType.String);
                        // AddConstant returning null fails the whole parse.
                        if(variable == null)
                            return false;
                        variable.address = offset;
                        variable.text = token.text;
                        // The stored length counts the extra terminating byte, matching the heap
                        // space reserved above.
                        variable.length = variable.text.Length + 1;
                    }
                    else {
                        offset = variable.address;
                    }

                    // replace with constant value
                    Token constToken = new Token(offset.ToString(), TokenType.Constant, token.line, token.column);
                    queue.Enqueue(constToken);
                }
                else {
                    queue.Enqueue(token);
                }

                // Debug dump: tokens are collected per source line, and the buffer is printed
                // whenever a token starts a new line. Each token appears as its short type tag in
                // brackets, followed by its text for types ordered before EOF.
                if(Compile.showDebugText) {
                    if(token.line != line) {
                        Results.ShowOutputDebug(sb.ToString());
                        sb.Clear();
                    }
                    sb.AppendFormat("[{0}]", Token.GetTypeShortText(token.type));
                    if(token.type < TokenType.EOF) {
                        sb.AppendFormat("{0}", token.text);
                    }
                    line = token.line;
                }
            }
            // Prints the tokens of the last line, which the loop never flushes.
            if(Compile.showDebugText) {
                Results.ShowOutputDebug(sb.ToString());
            }


            // separate by code lines
            braceDepth = 0;
            // Example: "int a; void F() { x = 1; }" yields the statement [int a ;], then the
            // method tokens [void F ( ) { x = 1 ; }]. Semicolons inside braces do not split a
            // statement because braceDepth is not zero there.
            while(queue.Count > 0) {
                Token token = queue.Dequeue();

                // enable error reporting on this token
                Results.SetToken(token);

                statement.Add(token);

                // The semicolon test comes before brace counting, so only semicolons outside every
                // method body end a global statement.
                if(braceDepth == 0 && token.type == TokenType.Semicolon) {
                    if(!ParseStatement(statement))
                        return false;

                    statement.Clear();
                    continue;
                }

                if(token.type == TokenType.LeftBrace)
                    braceDepth++;

                if(token.type == TokenType.RightBrace) {
                    braceDepth--;
                    if(braceDepth == 0) {
                        // The list position is only provisional; the loop after the sort assigns
                        // the final index.
                        Method method = new Method(this, methodList.Count);
                        // The collected tokens run from the end of the previous statement to this
                        // brace, so they include the method header as well as its body.
                        if(!method.ParseMethod(statement))
                            return false;

                        methodList.Add(method);
                        statement.Clear();
                    }
                    else if(braceDepth < 0) {
                        Results.ShowError("Found unexpected closing brace");
                        return false;
                    }
                }

            }

            // The tokens ran out while a method body was still open.
            if(braceDepth > 0) {
                Results.ShowError("Open brace without closing brace detected");
                return false;
            }

            // Leftover tokens were never ended by a semicolon or by a closing brace at depth zero.
            if(statement.Count > 0) {
                Results.ShowError("Found unexpected code at end of file");
                return false;
            }

            // These checks use the name-only lookup, so Init and Update are accepted with any
            // parameter list.
            if(GetMethod("Init") == null) {
                Results.ShowError("Script must contain an Init() method.");
                return false;
            }
            if(GetMethod("Update") == null) {
                Results.ShowError("Script must contain an Update() method.");
                return false;
            }

            // The sort uses Method's own ordering and covers only user methods, because library
            // and standard methods are added afterwards. Reassigning index keeps each user
            // method's index equal to its list position.
            methodList.Sort();
            for(i = 0; i < methodList.Count; i++) {
                methodList[i].index = i;
                Results.ShowOutputDebug(" {0} - {1}", i, methodList[i].name);
            }

            // Library methods are linked before the standard methods are appended, so the name
            // check in AddLibraryMethods sees only user methods.
            AddLibraryMethods();
            AddStandardMethods();

            return true;
        }

        // --------------------------------------------------------------------------
        public bool CompileScript() {
            // Cleared before compiling, because this global flag is not tied to any one script.
            CANcreate.Global.showSimulateError = false;

            // compile code for each method
            int i, n = methodList.Count;
            for(i = 0; i < n; i++) {
                Method method = methodList[i];
                if(!method.CompileMethod())
                    return false;
            }

            Results.ShowOutput("Code compile succeeded.");

            return true;
        }

        // --------------------------------------------------------------------------
        public Method GetMethod(string name, int paramCount) {
            foreach(Method method in methodList) {
                if(method.name != name)
                    continue;

                // A variable-length method accepts its declared parameters plus any extra ones.
                // Example: Text.Format declares 2, so 2 or 7 arguments match and 1 does not.
                // maxOptionalParameters is not checked here.
                if(method.variableParameterLength) {
                    if(paramCount < method.parameterList.Count)
                        continue;
                }
                else if(method.parameterList.Count != paramCount)
                    continue;

                return method;
            }

            return null;
        }

        // --------------------------------------------------------------------------
        public Method GetMethod(string name) {
            foreach(Method method in methodList) {
                if(method.name != name)
                    continue;

                return method;
            }

            return null;
        }

        // --------------------------------------------------------------------------
        // Parse statement
        public bool ParseStatement(List<Token> tokenList) {
            if(tokenList.Count == 0)
                return true;

            Token token = tokenList[0];
            if(token.type == TokenType.Type) {
                return ParseTypeIdentifier(tokenList);
            }

            // The error points at the statement's first token rather than at the last token the
            // splitter handled.
            Results.SetToken(tokenList[0]);
            Results.ShowError("Invalid statement");
            return false;
        }

        // --------------------------------------------------------------------------
        // Parses type identifer and possible shared statements.
        // Not used for method declarations.
        public bool ParseTypeIdentifier(List<Token> tokenList) {
            // The queue is a copy, so consuming tokens here leaves the caller's list unchanged.
            Queue<Token> queue = new Queue<Token>(tokenList);

            // check first token must be a Type
            Token token = queue.Dequeue();
            if(token.type != TokenType.Type) {
                Results.ShowError(token, "Expecting variable type");
                return false;
            }
            // Pointer types were merged in ParseScript, so the text here can be a form such as
            // "int*".
            VariableType type = Variable.GetTypeFromToken(token.text);
            if(type == VariableType.Invalid) {
                Results.ShowError(token, "Unrecognized variable type");
                return false;
            }

            while(queue.Count > 0) {
                // expect identifier or array
                token = queue.Dequeue();
                Results.SetToken(token);
                if(token.type == TokenType.Identifier) {
                    int value = 0;
                    string name = token.text;
                    // An initializer needs at least "=" and a value still queued. For "a ;" only
                    // one token remains, so the "=" check is skipped and the value stays 0.
                    if(queue.Count >= 2) {
                        token = queue.Peek();
                        if(token.text == "=") {
                            // get assignement expression value
                            queue.Dequeue();
                            token = queue.Dequeue();
                            // Only a single constant token can follow "="; an expression such as
                            // "1 + 2" gives the "Expecting constant" error.
                            if(token.type == TokenType.Constant) {
                                if(!Compile.ConstantToInt(token.text, out value))
                                    return false;
                            }
                            else {
                                Results.ShowError(token, "Expecting constant after assignment.");
                                return false;
                            }
                        }
                    }
                    if(globalScope.AddVariable(name, true, type, value) == null)
                        return false;
                }
                else if(token.type == TokenType.Array) {
                    string name = token.text;
                    if(queue.Count >= 2) {
                        // open bracket
                        token = queue.Dequeue();
                        if(token.type != TokenType.LeftBracket) {
                            Results.ShowError(token, "Expecting left bracket.");
                            return false;
                        }

                        token = queue.Dequeue();
                        int length = 0;
                        // The size must be one constant token, e.g. "b [ 10 ]" gives length 10. A
                        // name or an expression inside the brackets is rejected.
                        if(token.type == TokenType.Constant) {
                            if(!Compile.ConstantToInt(token.text, out length))
                                return false;
                            token = queue.Dequeue();
                        }
                        else {
                            Results.ShowError(token, "Array requires constant size.");
                            return false;
                        }

                        // close bracket
                        if(token.type != TokenType.RightBracket) {
                            Results.ShowError(token, "Expecting right bracket.");
                            return false;
                        }

                        // As with AddVariable, a null result from the scope fails the parse.
                        if(globalScope.AddArray(name, true, type, length) == null)
                            return false;

                    }
                    else {
                        Results.ShowError(token, "Expecting closing array bracket.");
                        return false;
                    }

                }

                // Reached when the declarator list runs out without a final semicolon.
                if(queue.Count == 0)
                    return true;

                token = queue.Dequeue();
                // A semicolon ends the declaration; any other token after a declarator must be a
                // comma.
                if(token.type == TokenType.Semicolon) {
                    break;
                }
                if(token.text != ",") {
                    Results.ShowError(token, "Expecting comma seperator.");
                    return false;
                }
            }

            return true;
        }

        // --------------------------------------------------------------------------
        public bool AddStandardMethods() {

            //*****  GRAPHICS  *****

            Method method = new Method(this, 50000);
            method.name = "Graphics.DrawBitmap";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("X", VariableType.Int));
            method.parameterList.Add(new Variable("Y", VariableType.Int));
            method.parameterList.Add(new Variable("File", VariableType.CharPtr));
            this.methodList.Add(method);

            method = new Method(this, 50001);
            method.name = "Text.Format";
            method.standardMethod = true;
            // Text.Format is the only entry marked variable-length: its two declared parameters
            // are the minimum, and up to 12 optional arguments are recorded on the method.
            method.variableParameterLength = true;
            method.maxOptionalParameters = 12;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("Str", VariableType.CharPtr));
            method.parameterList.Add(new Variable("Format", VariableType.CharPtr));
            this.methodList.Add(method);

            method = new Method(this, 50002);
            method.name = "Graphics.TextOut";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("X", VariableType.Int));
            method.parameterList.Add(new Variable("Y", VariableType.Int));
            method.parameterList.Add(new Variable("Text", VariableType.CharPtr));
            this.methodList.Add(method);

            // A second Graphics.TextOut that adds Fore and Back; 3 arguments select 50002 and 5
            // select this one.
            method = new Method(this, 50003);
            method.name = "Graphics.TextOut";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("X", VariableType.Int));
            method.parameterList.Add(new Variable("Y", VariableType.Int));
            method.parameterList.Add(new Variable("Text", VariableType.CharPtr));
            method.parameterList.Add(new Variable("Fore", VariableType.Int));
            method.parameterList.Add(new Variable("Back", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50004);
            method.name = "Graphics.SetBackgroundMode";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("Mode", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50005);
            method.name = "Graphics.DrawBackground";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("File", VariableType.CharPtr));
            this.methodList.Add(method);


            //*****  CAN  *****

            method = new Method(this, 50006);
            method.name = "CAN.TransmitMessage";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("Port", VariableType.Int));
            method.parameterList.Add(new Variable("ID", VariableType.Int));
            method.parameterList.Add(new Variable("Bytes", VariableType.Int));
            method.parameterList.Add(new Variable("Data", VariableType.CharPtr));
            this.methodList.Add(method);

            method = new Method(this, 50007);
            method.name = "CAN.ReceiveMessage";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Port", VariableType.Int));
            // ID and Bytes are pointer parameters, so the call can write values back to the
            // caller's variables.
            method.parameterList.Add(new Variable("ID", VariableType.IntPtr));
            method.parameterList.Add(new Variable("Bytes", VariableType.IntPtr));
            method.parameterList.Add(new Variable("Data", VariableType.CharPtr));
            this.methodList.Add(method);

            method = new Method(this, 50008);
            method.name = "CAN.SetSpeed";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("Port", VariableType.Int));
            method.parameterList.Add(new Variable("Bps", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50009);
            method.name = "CAN.SetFilter";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("Port", VariableType.Int));
            method.parameterList.Add(new Variable("ID", VariableType.Int));
            method.parameterList.Add(new Variable("Mask", VariableType.Int));
            this.methodList.Add(method);

            //*****  GRAPHICS  *****

            method = new Method(this, 50010);
            method.name = "Graphics.DrawLine";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("X1", VariableType.Int));
            method.parameterList.Add(new Variable("Y1", VariableType.Int));
            method.parameterList.Add(new Variable("X2", VariableType.Int));
            method.parameterList.Add(new Variable("Y2", VariableType.Int));
            method.parameterList.Add(new Variable("Color", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50011);
            method.name = "Graphics.FillRegion";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("X", VariableType.Int));
            method.parameterList.Add(new Variable("Y", VariableType.Int));
            method.parameterList.Add(new Variable("Width", VariableType.Int));
            method.parameterList.Add(new Variable("Height", VariableType.Int));
            method.parameterList.Add(new Variable("Color", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50012);
            method.name = "Graphics.SetFont";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("Font", VariableType.Int));
            this.methodList.Add(method);

            //*****  FILE  *****

            method = new Method(this, 50013);
            method.name = "File.Open";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("File", VariableType.CharPtr));
            method.parameterList.Add(new Variable("Flags", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50014);
            method.name = "File.Close";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Handle", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50015);
            method.name = "File.Read";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Handle", VariableType.Int));
            method.parameterList.Add(new Variable("Buffer", VariableType.CharPtr));
            method.parameterList.Add(new Variable("Count", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50016);
            method.name = "File.Write";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Handle", VariableType.Int));
            method.parameterList.Add(new Variable("Buffer", VariableType.CharPtr));
            method.parameterList.Add(new Variable("Count", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50017);
            method.name = "File.GetPosition";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Handle", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50018);
            method.name = "File.SetPosition";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Handle", VariableType.Int));
            method.parameterList.Add(new Variable("Position", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50019);
            method.name = "File.GetSize";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Handle", VariableType.Int));
            this.methodList.Add(method);

            //*****  GRAPHICS  *****

            method = new Method(this, 50020);
            method.name = "Graphics.EraseRegion";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("X", VariableType.Int));
            method.parameterList.Add(new Variable("Y", VariableType.Int));
            method.parameterList.Add(new Variable("Width", VariableType.Int));
            method.parameterList.Add(new Variable("Height", VariableType.Int));
            this.methodList.Add(method);

            //*****  VIDEO  *****

            method = new Method(this, 50021);
            method.name = "Video.SetOptions";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("Options", VariableType.Int));
            this.methodList.Add(method);

            //*****  FILE  *****

            method = new Method(this, 50022);
            method.name = "File.ReadLine";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Handle", VariableType.Int));
            method.parameterList.Add(new Variable("Buffer", VariableType.CharPtr));
            method.parameterList.Add(new Variable("Size", VariableType.Int));
            this.methodList.Add(method);

            //*****  TOUCH  *****

            method = new Method(this, 50023);
            method.name = "Touch.Read";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("X", VariableType.IntPtr));
            method.parameterList.Add(new Variable("Y", VariableType.IntPtr));
            this.methodList.Add(method);

            //*****  SYSTEM  *****

            method = new Method(this, 50024);
            method.name = "System.SetTime";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("Year", VariableType.Int));
            method.parameterList.Add(new Variable("Month", VariableType.Int));
            method.parameterList.Add(new Variable("Day", VariableType.Int));
            method.parameterList.Add(new Variable("Hour", VariableType.Int));
            method.parameterList.Add(new Variable("Minute", VariableType.Int));
            method.parameterList.Add(new Variable("Second", VariableType.Int));
            this.methodList.Add(method);

            //*****  MATH  *****

            method = new Method(this, 50025);
            method.name = "Math.Sqrt";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Value", VariableType.Int));
            this.methodList.Add(method);

            //*****  NET  *****

            method = new Method(this, 50026);
            method.name = "Net.SendEmail";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Address", VariableType.CharPtr));
            method.parameterList.Add(new Variable("Subject", VariableType.CharPtr));
            method.parameterList.Add(new Variable("Body", VariableType.CharPtr));
            this.methodList.Add(method);

            //*****  GRAPHICS  *****

            method = new Method(this, 50027);
            method.name = "Graphics.DrawBitmap";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("X", VariableType.Int));
            method.parameterList.Add(new Variable("Y", VariableType.Int));
            method.parameterList.Add(new Variable("Width", VariableType.Int));
            method.parameterList.Add(new Variable("Height", VariableType.Int));
            method.parameterList.Add(new Variable("File", VariableType.CharPtr));
            method.parameterList.Add(new Variable("SX", VariableType.Int));
            method.parameterList.Add(new Variable("SY", VariableType.Int));
            this.methodList.Add(method);

            //*****  SYSTEM  *****

            method = new Method(this, 50028);
            method.name = "System.SetOptions";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("Options", VariableType.Int));
            this.methodList.Add(method);


            //*****  BLUETOOTH  *****

            method = new Method(this, 50029);
            method.name = "Bluetooth.WriteValue";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Index", VariableType.Int));
            method.parameterList.Add(new Variable("Buffer", VariableType.CharPtr));
            method.parameterList.Add(new Variable("Count", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50030);
            method.name = "Bluetooth.ReadValue";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Index", VariableType.Int));
            method.parameterList.Add(new Variable("Buffer", VariableType.CharPtr));
            method.parameterList.Add(new Variable("Count", VariableType.Int));
            this.methodList.Add(method);

            //*****  SYSTEM  *****

            method = new Method(this, 50031);
            method.name = "System.WriteEEPROM";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Address", VariableType.Int));
            method.parameterList.Add(new Variable("Buffer", VariableType.CharPtr));
            method.parameterList.Add(new Variable("Count", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50032);
            method.name = "System.ReadEEPROM";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Address", VariableType.Int));
            method.parameterList.Add(new Variable("Buffer", VariableType.CharPtr));
            method.parameterList.Add(new Variable("Count", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50033);
            method.name = "System.Trace";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("Text", VariableType.CharPtr));
            this.methodList.Add(method);

            //*****  INTERFACE  *****

            method = new Method(this, 50034);
            method.name = "System.ReadRegister";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Address", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50035);
            method.name = "System.WriteRegister";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("Address", VariableType.Int));
            method.parameterList.Add(new Variable("Value", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50036);
            method.name = "Video.Play";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("FileName", VariableType.CharPtr));
            this.methodList.Add(method);

            // Video.Stop has no parameters, so only a call with 0 arguments matches it.
            method = new Method(this, 50037);
            method.name = "Video.Stop";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            this.methodList.Add(method);

            method = new Method(this, 50038);
            method.name = "Video.IsPlaying";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            this.methodList.Add(method);

            //*****  GRAPHICS  *****

            method = new Method(this, 50039);
            method.name = "Graphics.DrawBitmap";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("X", VariableType.Int));
            method.parameterList.Add(new Variable("Y", VariableType.Int));
            method.parameterList.Add(new Variable("Width", VariableType.Int));
            method.parameterList.Add(new Variable("Height", VariableType.Int));
            method.parameterList.Add(new Variable("File", VariableType.CharPtr));
            method.parameterList.Add(new Variable("SX", VariableType.Int));
            method.parameterList.Add(new Variable("SY", VariableType.Int));
            method.parameterList.Add(new Variable("SourceWidth", VariableType.Int));
            method.parameterList.Add(new Variable("SourceHeight", VariableType.Int));
            method.parameterList.Add(new Variable("Color", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50040);
            method.name = "Graphics.SetBitmapRotation";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("Rotation", VariableType.Int));
            method.parameterList.Add(new Variable("OriginX", VariableType.Int));
            method.parameterList.Add(new Variable("OriginY", VariableType.Int));
            this.methodList.Add(method);

            //*****  SYSTEM  *****

            method = new Method(this, 50041);
            method.name = "System.GetElapsedMS";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            this.methodList.Add(method);

            //*****  MODULE LED  ****
            
            method = new Method(this, 50042);
            method.name = "Module.SetLEDColor";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("Position", VariableType.Int));
            method.parameterList.Add(new Variable("Color", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50043);
            method.name = "Module.ReadSwitches";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            this.methodList.Add(method);

            method = new Method(this, 50044);
            method.name = "Module.WriteLEDs";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            this.methodList.Add(method);

            method = new Method(this, 50045);
            method.name = "Module.GetLEDColor";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Position", VariableType.Int));
            this.methodList.Add(method);


            //*****  CAN  *****

            method = new Method(this, 50046);
            method.name = "CAN.GetStatus";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Port", VariableType.Int));
            this.methodList.Add(method);


            //*****  MODULE KSA0 *****

            method = new Method(this, 50047);
            method.name = "Module.WriteRelays";
            method.standardMethod = true;
            method.returnType = VariableType.Void;
            method.parameterList.Add(new Variable("State", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50048);
            method.name = "Module.ReadFeedback";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            this.methodList.Add(method);

            method = new Method(this, 50049);
            method.name = "Module.ReadVoltage";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Channel", VariableType.Int));
            this.methodList.Add(method);

            method = new Method(this, 50050);
            method.name = "Module.ReadSerial";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            this.methodList.Add(method);

            method = new Method(this, 50051);
            method.name = "Module.WriteSerial";
            method.standardMethod = true;
            method.returnType = VariableType.Int;
            method.parameterList.Add(new Variable("Value", VariableType.Int));
            this.methodList.Add(method);

            return true;
        }

        // --------------------------------------------------------------------------
        public int GetUserMethodCount() {
            int count = 0;
            foreach(Method method in methodList) {
                if(!method.standardMethod)
                    count++;
            }

            return count;
        }

        // --------------------------------------------------------------------------
        public void AddLibraryMethods() {
            // add library methods to our own method list

            // import library
            Script script = new Script(null);
            // The path is built from the application folder with a backslash separator.
            Export.ImportScript(script, CANcreate.Global.ApplicationPath + "\\Script\\Library.cod");

            // go through library methods
            int n = script.methodList.Count;
            for(int i = 0; i < n; i++) {
                Method method = script.methodList[i];

                // link it if it is called but not part of our script
                if(GetMethod(method.name) == null && callList.Contains(method.name)) {
                    // The method is rebound to this script, both directly and through its local
                    // scope, so it resolves variables and calls against this script's tables
                    // instead of the temporary one.
                    method.libraryMethod = true;
                    method.script = this;
                    method.index = methodList.Count;
                    method.localScope.script = this;
                    methodList.Add(method);
                    Results.ShowOutput("Linking Function: {0} at {1}", method.name, method.index);
                }
            }
        }

        // --------------------------------------------------------------------------
        public void CheckArrayBounds(Method method, int address, int index) {
            // find variable
            Variable variable = null;
            variable = globalScope.GetVariableWithAddress(address);
            if(variable == null) {
                if(method != null) {
                    // Locals are matched relative to the stack pointer of the method's own script.
                    variable = method.localScope.GetVariableWithAddress(address - method.script.memory.stackPointer);
                }
                if(variable == null) {
                    return;
                }
            }
            if(!variable.isArray)
                return;

            // check array bounds
            int length = variable.length;
            // For non-schematic arrays the incoming index is a byte offset and is converted to an
            // element index. Example: typeSize 4 and offset 12 give element 3, which is out of
            // range for length 3.
            if(!variable.isSchematic) {
                // just index...divide by size
                index /= variable.typeSize;
            }
            // Valid element indexes run from 0 to length - 1.
            if(index < 0 || index >= length) {
                // report error
                Trace("{4} ERROR: Array \"{0}[{1}]\" access out of bounds in method \"{2}()\": index = {3}", variable.name, length, (method == null ? "[null]" : method.name), index, Interpret.GetDebugLineColumnText());
            }
        }

        // --------------------------------------------------------------------------
        public void Trace(string text) {
            if(CANcreate.Global.traceForm != null) {
                CANcreate.Global.traceForm.AddMessage(text);
            }
        }

        // --------------------------------------------------------------------------
        public void Trace(string format, params object[] args) {
            Trace(string.Format(format, args));
        }
    }
}
