/*
 * Turns script source into a list of tokens. Preprocessor runs first on raw text: ProcessImport
 * splices in the contents of #import files through ImportFile, RemoveComments blanks comments,
 * lines starting with '#' are blanked while #define lines are recorded in the static defineList,
 * each define symbol is replaced as a whole word outside string and character literals, and the
 * result goes through Library.ProcessResources. CreateTokenList scans text one character at a
 * time, using the Is* predicates to decide where a token starts and ends and tracking each token's
 * line and column. It has no handling of comments or directives, which Preprocessor has already
 * turned into blanks. Errors are reported through Results.ShowError and signalled by a false or
 * null return.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace CodeScript
{
	static class Parse
	{
        /// <summary>
        /// Counts every control character, the space and every char from 127 up (DEL and all
        /// non-ASCII text) as whitespace, so such chars outside a string or character literal end a
        /// token or are skipped.
        /// </summary>
        public static bool IsWhitespace(char c)
        {
            if (c <= 32) return true;
            if (c >= 127) return true;
            return false;
        }

        public static bool IsNumber(char c)
        {
            if (c < '0') return false;
            if (c > '9') return false;
            return true;
        }

        public static bool IsLetter(char c)
        {
            if (c >= 'a' && c <= 'z') return true;
            if (c >= 'A' && c <= 'Z') return true;
            return false;
        }

        /// <summary>
        /// Anything IsWhitespace, IsNumber and IsLetter all reject, i.e. printable ASCII
        /// punctuation such as '+', '{' or '#'.
        /// </summary>
        public static bool IsSymbol(char c)
        {
            if (IsWhitespace(c)) return false;
            if (IsNumber(c)) return false;
            if (IsLetter(c)) return false;
            return true;
        }

        /// <summary>
        /// existing is the token text gathered so far: an identifier starts with a letter or '_'
        /// and may then go on with letters, digits, '.', '_' or ':'. Preprocessor passes a
        /// non-empty dummy string to test a char against the continuation rules only.
        /// </summary>
        public static bool IsIdentifier(char c, string existing)
        {
            if (existing.Length == 0)
            {
                if (c == '_') return true;
                return IsLetter(c);
            }

            if (IsLetter(c)) return true;
            if (IsNumber(c)) return true;
            if (c == ':')
            {
                // Refusing ':' after default splits 'default:' into the control word and a
                // separate ':' token, while 'loop:' stays one token that CreateTokenList turns
                // into a label.
                if (existing == "default") return false;
                return true;
            }
            if (c == '.') return true;
            if (c == '_') return true;
            return false;
        }

        /// <summary>
        /// Decides whether c can extend a numeric or character constant whose text so far is
        /// existing; a constant starts with a digit or a single quote. Tokens keep their raw text,
        /// quotes and escapes included.
        /// </summary>
        public static bool IsValue(char c, string existing)
        {
            char hex_char = Char.ToUpper(c);

            if (existing.Length == 0)
            {
                if (c == '\'') return true;
                return IsNumber(c);
            }

            //letter x matches a hex string
            if (existing.Length == 1 && hex_char == 'X')
            {
                return true;
            }
            // Character literal: rescan the text after the opening quote, skipping the char after
            // each backslash. Once an unescaped closing quote is present the literal is complete
            // and nothing more is accepted; until then any char is, including that closing quote.
            // E.g. 'a takes the quote, 'a' then rejects the next char, and '\' keeps going because
            // its quote is escaped.
            if (existing[0] == '\'')
            {
                bool slash_char = false;
                for (int i = 1; i < existing.Length; ++i)
                {
                    if (slash_char)
                    {
                        slash_char = false;
                        continue;
                    }
                    if (existing[i] == '\'') return false;
                    if (existing[i] == '\\')
                    {
                        slash_char = true;
                        continue;
                    }
                }
                return true;
            }

            //hex number
            if (existing.Length >= 2 && existing[0] == '0' && (existing[1] == 'x' || existing[1] == 'X'))
            {
                // After a 0x or 0X prefix, hex letters in either case extend the value, so 0x1F is
                // one token; the x itself was accepted by the length-1 check above.
                if (hex_char >= 'A' && hex_char <= 'F') return true;
            }

            // Otherwise only digits and '.' continue the constant, so 1.5 is one token and a
            // letter such as the f in 1.5f ends it.
            if (IsNumber(c)) return true;
            if (c == '.') return true;
            return false;
        }

        /// <summary>
        /// Whole-text membership test. CreateTokenList grows an operator only while adding the next
        /// char keeps it in this set, so the longest listed form wins: &lt; then &lt;&lt; then
        /// &lt;&lt;= for '&lt;&lt;='. A single char not listed, such as '&lt;' or ',', is still
        /// emitted once the next char fails to extend it.
        /// </summary>
        public static bool IsOperator(string token)
        {
            // +# and -# are the unary forms that CreateTokenList produces by appending '#' to a
            // sign.
            if (token == "+#") return true;
            if (token == "-#") return true;
            if (token == "+") return true;
            if (token == "-") return true;
            if (token == "*") return true;
            if (token == "/") return true;
            if (token == "!") return true;
            if (token == "~") return true;
            if (token == "%") return true;
            if (token == "^") return true;
            if (token == "|") return true;
            if (token == "&") return true;
            if (token == "(") return true;
            if (token == ")") return true;
            if (token == "[") return true;
            if (token == "]") return true;

            if (token == "++") return true;
            if (token == "--") return true;
            if (token == "==") return true;
            if (token == "!=") return true;
            if (token == ">=") return true;
            if (token == "<=") return true;
            if (token == ">>") return true;
            if (token == "<<") return true;
            if (token == "&&") return true;
            if (token == "||") return true;

            if (token == "=") return true;
            if (token == "+=") return true;
            if (token == "-=") return true;
            if (token == "*=") return true;
            if (token == "/=") return true;
            if (token == "%=") return true;
            if (token == "&=") return true;
            if (token == "^=") return true;
            if (token == "|=") return true;
            if (token == "<<=") return true;
            if (token == ">>=") return true;
            return false;
        }

        /// <summary>
        /// Words that CreateTokenList tags as Control instead of Identifier, Method or Type.
        /// </summary>
        public static bool IsControl(string token)
        {
            if (token == "if") return true;
            if (token == "return") return true;
            if (token == "while") return true;
            if (token == "do") return true;
            if (token == "else") return true;
            if (token == "for") return true;
            if (token == "switch") return true;
            if (token == "case") return true;
            if (token == "continue") return true;
            if (token == "break") return true;
            if (token == "goto") return true;
            if (token == "default") return true;
            if (token == "debugbreak") return true;
            return false;
        }

        /// <summary>
        /// A word is a type name exactly when Variable.GetTypeFromToken maps it to something other
        /// than VariableType.None.
        /// </summary>
        public static bool IsType(string token)
        {
            if (Variable.GetTypeFromToken(token) == VariableType.None) return false;
            return true;
        }
        
        /// <summary>
        /// Maps the char after a backslash in a string literal to the char it stands for, e.g. 'n'
        /// gives 0x0A and 't' gives 0x09; quote, backslash and '?' stand for themselves.
        /// </summary>
        public static char GetSlashChar(char val)
        {
            switch (val)
            {
                case 'a': return (char)7;
                case 'b': return (char)8;
                case 'f': return (char)0x0c;
                case 'n': return (char)0x0a;
                case 'r': return (char)0x0d;
                case 't': return (char)0x09;
                case 'v': return (char)0x0b;
                case '\'': return '\'';
                case '"': return '\"';
                case '\\': return '\\';
                case '?': return '?';
            }
            // Any other escape is reported, yet NUL is returned, and CreateTokenList appends it
            // and keeps tokenizing.
            Results.ShowError("Parser error: Invalid escape sequence");
            return (char)0x00;
        }

        /// <summary>
        /// Builds tokens with the 1-based line and column of their first char. A token is gathered
        /// in current with its kind in type; each step either appends the char and advances, or
        /// emits the finished token. Emitting because a char cannot extend the token leaves i
        /// unchanged, so that char is examined again as the start of the next token. Returns null
        /// when the input ends inside an escape sequence.
        /// </summary>
        public static List<Token> CreateTokenList(string input)
        {
            int i;
            int length = input.Length;
            List<Token> list = new List<Token>();

            string current = "";
            var type = TokenType.None;

            char c;

            //start of token on line
            int token_line = 1;
            int token_column = 1;

            //end of token on line
            //used to compute next starting point
            int token_line_end = 1;

            i = 0;
            while (i < length)
            {
                c = input[i];

                // A newline is seen first here and again when it is skipped as whitespace; setting
                // the end to 0 lets that later increment bring the column back to 1. A token ending at
                // the newline sees it twice, so it counts only once it is consumed.
                if (c == '\n' && (current == "" || type == TokenType.String))
                {
                    token_line_end = 0;
                    token_column = 1;
                    ++token_line;
                }
                // Whitespace is skipped only between tokens; inside a string current is non-empty,
                // so spaces are kept. A tab adds 3 here plus the usual 1, so it counts as 4
                // columns: a token after one tab at line start gets column 5.
                if (current == "" && IsWhitespace(c))
                {
                    //skip whitespace
                    if (c == '\t') token_line_end += 3;
                    ++i;
                    ++token_line_end;
                    token_column = token_line_end;
                    continue;
                }
                else if (current.Length == 0)
                {
                    //start new token
                    if (IsIdentifier(c, "")) type = TokenType.Identifier;
                    else if (IsValue(c, "")) type = TokenType.Constant;
                    else if (c == '\"') type = TokenType.String;
                    else if (c == '(') type = TokenType.LeftParen;
                    else if (c == ')') type = TokenType.RightParen;
                    else if (c == '[') type = TokenType.LeftBracket;
                    else if (c == ']') type = TokenType.RightBracket;
                    else if (c == '{') type = TokenType.LeftBrace;
                    else if (c == '}') type = TokenType.RightBrace;
                    else if (c == ';') type = TokenType.Semicolon;
                    else type = TokenType.Operator;

                    // The first char decides the kind: a letter or '_' starts an identifier, a
                    // digit or single quote a constant, a double quote a string, brackets, braces
                    // and ';' their own kinds, and any other char, ':' and ',' included, an
                    // operator.
                    current = current + c;
                    ++token_line_end;
                    // Kinds from LeftParen on are one char long and are emitted at once; this
                    // relies on those being the only TokenType values ordered at or after
                    // LeftParen, with Identifier, Constant, String and Operator before it.
                    if (type >= TokenType.LeftParen)
                    {
                        //record single character tokens immediately
                        list.Add(new Token(current, type, token_line, token_column));
                        current = "";
                        token_column = token_line_end;
                    }
                    ++i;
                    continue;
                }
                else if (type == TokenType.Identifier)
                {
                    // An identifier ends at the first char it cannot take. That char picks Method
                    // for '(' or Array for '[' only when directly adjacent, so 'f (' stays
                    // Identifier; the char is not consumed here.
                    if (!IsIdentifier(c, current))
                    {
                        if (c == '(')
                        {
                            type = TokenType.Method;
                        }
                        if (c == '[')
                        {
                            type = TokenType.Array;
                        }
                        // Later checks override earlier ones: a type or control word wins over
                        // Method or Array, so if( gives Control.
                        if (IsType(current))
                        {
                            type = TokenType.Type;
                        }
                        if (IsControl(current))
                        {
                            type = TokenType.Control;
                        }
                        // A trailing ':' marks a label only while the kind is still Identifier;
                        // the colon is dropped from the text, so 'loop:' gives Label 'loop'.
                        if(current[current.Length-1] == ':' && type == TokenType.Identifier)
                        {
                            type = TokenType.Label;
                            current = current.Remove(current.Length - 1);
                        }
                        // true and false become the numeric constants 1 and 0 whatever kind they
                        // were given above.
                        if(current == "false")
                        {
                            type = TokenType.Constant;
                            current = "0";
                        }
                        else if (current == "true")
                        {
                            type = TokenType.Constant;
                            current = "1";
                        }
                        list.Add(new Token(current, type, token_line, token_column));
                        current = "";
                        token_column = token_line_end;
                        continue;
                    }
                }
                else if (type == TokenType.Constant)
                {
                    if(!IsValue(c, current))
                    {
                        //combine negative constant into constant instead of reverse
                        if (list.Count >= 1)
                        {
                            // A constant directly after a unary sign absorbs it and takes the
                            // sign's column: tokens '=', '-#', '5' become '=', '-5'. A unary '+#'
                            // is dropped and the digits stay unchanged.
                            Token prev = list[list.Count - 1];
                            if (prev.type == TokenType.Operator)
                            {
                                if ((prev.text == "-#" || prev.text == "+#"))
                                {
                                    token_column = prev.column;
                                    if (prev.text == "-#")
                                        current = "-" + current;
                                    list.RemoveAt(list.Count - 1);
                                }
                            }
                        }

                        list.Add(new Token(current, type, token_line, token_column));
                        current = "";
                        token_column = token_line_end;
                        continue;
                    }
                }
                else if (type == TokenType.String)
                {
                    // The opening quote was stored only to make current non-empty; it is cleared
                    // on the first char after it, so the string text excludes both quotes and ""
                    // yields an empty string token.
                    if (current == "\"")
                    {
                        current = "";
                    }
                    // An escape consumes two chars and stores the one GetSlashChar gives, so \"
                    // inside the string neither ends it nor is kept as two chars.
                    if (c == '\\')
                    {
                        ++i;
                        ++token_line_end;
                        // Input ending right after a backslash aborts the whole tokenization with
                        // null.
                        if(i >= length)
                        {
                            Results.ShowError("Parser error: Invalid escape sequence");
                            return null;
                        }
                        c = input[i];
                        current = current + GetSlashChar(c);
                        ++i;
                        ++token_line_end;
                        continue;
                    }

                    // The closing quote is consumed together with the token, unlike the
                    // terminating chars of other kinds.
                    if (c == '\"')
                    {
                        list.Add(new Token(current, type, token_line, token_column));
                        current = "";
                        token_column = token_line_end;

                        ++i;
                        continue;
                    }
                }
                else if (type == TokenType.Operator && !IsOperator(current + c))
                {
                    // Reached when the next char cannot extend the operator. A +, -, * or & counts
                    // as unary and gets a '#' suffix at the start of the list, after an operator
                    // or return, or after ';', '{', '}', '(' or '['; after an identifier,
                    // constant, ')' or ']' it stays binary. E.g. in 'a * -b' the '*' is binary and
                    // the '-' becomes '-#'.
                    if (current == "-" || current == "+" || current == "*" || current == "&")
                    {
                        bool is_unary = false;
                        if (list.Count == 0)
                        {
                            is_unary = true;
                        }
                        else
                        {
                            Token prev = list[list.Count-1];
                            if (prev.type == TokenType.Operator || prev.text == "return")
                            {
                                // A postfix ++ or -- ends an operand, so the sign after it stays
                                // binary, as in i++ - 1.
                                if (prev.text != "++" && prev.text != "--")
                                {
                                    is_unary = true;
                                }
                            }
                            if (prev.type == TokenType.Semicolon) is_unary = true;
                            if (prev.type == TokenType.LeftBrace) is_unary = true;
                            if (prev.type == TokenType.LeftParen) is_unary = true;
                            if (prev.type == TokenType.LeftBracket) is_unary = true;
                            if (prev.type == TokenType.RightBrace) is_unary = true;
                        }
                        if (is_unary)
                            current = current + "#";
                    }

                    list.Add(new Token(current, type, token_line, token_column));
                    current = "";
                    token_column = token_line_end;
                    continue;
                }

                // Shared path for a char that extends the current token: append it and advance
                // both the index and the end column.
                current = current + c;
                ++i;
                ++token_line_end;
            }

            // Text still pending at the end of input is added with the kind it started with,
            // without the identifier classification, sign merging or unary marking done above; an
            // unclosed string is added the same way.
            if (current != "")
            {
                list.Add(new Token(current, type, token_line, token_column));
            }

            return list;
        }

        /// <summary>
        /// Replaces each line that starts at column 0 with '#import' (any case) followed by a file
        /// name with that file's full text, copying every other line through with AppendLine.
        /// Imported text is not scanned again, so an #import inside it reaches Preprocessor, which
        /// blanks it like any other '#' line. On the first failed import it returns false and
        /// leaves text unchanged.
        /// </summary>
        public static bool ProcessImport(ref string text)
        {
            int i;
            System.Text.StringBuilder output = new StringBuilder();
            List<string> lines = ConvertToLines(text);
            foreach (string line in lines)
            {
                if (line.Length == 0)
                {
                    output.AppendLine(line);
                    continue;
                }
                if (line[0] != '#')
                {
                    output.AppendLine(line);
                    continue;
                }
                // Words are split on spaces and trimmed; only words[1] is used as the file name,
                // so a name containing spaces is cut at the first space.
                String[] words = line.ToString().Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (words.Length < 2)
                {
                    output.AppendLine(line);
                    continue;
                }
                for(i=0; i<words.Length; ++i)
                {
                    words[i] = words[i].Trim();
                }
                if (!words[0].Equals("#import", StringComparison.InvariantCultureIgnoreCase))
                {
                    output.AppendLine(line);
                    continue;
                }
                if (!ImportFile(words[1], output)) return false;

            }
            text = output.ToString();
            return true;
        }

        /// <summary>
        /// Symbol and value pairs from the last Preprocessor run, in source order; shared static
        /// state that each run clears before refilling.
        /// </summary>
        public static List<DefineItem> defineList = new List<DefineItem>();
        /// <summary>
        /// Runs imports, comment removal, directive handling, define substitution and the resource
        /// step in that order and writes the result back to text. Returns false if an import fails,
        /// in which case text is left as it was, or if ProcessResources fails, in which case text
        /// still gets the processed result.
        /// </summary>
        public static bool Preprocessor(ref string text)
        {
            if (!ProcessImport(ref text)) return false;

            int i, j, end;
            StringBuilder clean_output = RemoveComments(text);
            end = clean_output.Length;
            defineList.Clear();

            StringBuilder input = new StringBuilder(end);
            StringBuilder directiveLine = new System.Text.StringBuilder();
            
            //preprocessor
            bool need_start_of_line = true;
            bool ok = true;
            for (i = 0; i < end; ++i)
            {
                if (need_start_of_line)
                {
                    need_start_of_line = false;
                    // A directive must have '#' as the very first char of its line; RemoveComments
                    // has turned tabs into spaces, so an indented '#' line passes through as
                    // ordinary text.
                    if (clean_output[i] == '#')
                    {
                        directiveLine.Clear();
                        while (i < end)
                        {
                            if (clean_output[i] == '\n')
                            {
                                break;
                            }
                            // A '\r' is left out of the directive text so CRLF line ends do not
                            // stick to the last word.
                            if (clean_output[i] == '\r')
                            {
                                ++i;
                                continue;
                            }
                            directiveLine.Append(clean_output[i]);
                            ++i;
                        }
                        String[] words = directiveLine.ToString().Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                        for(j=0; j<words.Length; ++j)
                        {
                            words[j] = words[j].Trim();
                        }
                        // #define needs a name and at least one value word; value words are
                        // rejoined with single spaces, so '#define MAX  10 + 1' stores '10 + 1'. A
                        // #define without a value, and every other directive, is only blanked.
                        if (words.Length >= 3 && words[0].Equals("#define", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string param = "";
                            for (j = 2; j < words.Length; ++j)
                            {
                                if (param != "") param += " ";
                                param += words[j];
                            }
                            defineList.Add(new DefineItem(words[1], param));
                        }
                        //replace #define statement with a blank space
                        input.AppendLine(" ");
                        // The scan stopped on the directive's '\n' and the loop increment skips
                        // it; AppendLine puts a blank line in its place, so later lines keep their
                        // line numbers for the tokenizer.
                        need_start_of_line = true;
                        continue;
                    }
                }
                if (clean_output[i] == '\n')
                {
                    need_start_of_line = true;
                }
                input.Append(clean_output[i]);
            }

            //replace defines
            foreach (DefineItem dfn in defineList)
            {
                // Defines are applied one after another to the whole buffer, so each sees the
                // output of earlier ones: with '#define A B' then '#define B 1', A becomes B and
                // then 1, while the reverse order leaves B.
                char prev_char = ' ';
                bool is_in_string = false;
                bool is_in_char = false;
                // The bound is re-read each pass because replacements change the buffer length; it
                // keeps i + j and the look-ahead char after a match inside the buffer.
                for (i = 0; i < input.Length - dfn.symbol.Length; ++i)
                {
                    char c = input[i];
                    // Quotes toggle string and character state so text inside literals is not
                    // replaced; inside them a backslash skips the next char, so an escaped quote
                    // does not toggle.
                    if (c == '\"')
                    {
                        is_in_string = !is_in_string;
                    }
                    else if(c == '\'')
                    {
                        is_in_char = !is_in_char;
                    }
                    else if (is_in_string || is_in_char)
                    {
                        if(c == '\\')
                        {
                            ++i;
                        }
                    }
                    else
                    {
                        if (i != 0) prev_char = input[i - 1];
                        // Whole-word test: the char before must not be one an identifier could
                        // continue with (letter, digit, '.', '_' or ':'), and after a match the
                        // next char must not be a letter, digit, '.' or '_'. With define N, 'N;'
                        // and 'N:' are replaced but 'xN' and 'N1' are not.
                        if (!IsIdentifier(prev_char, "A"))
                        {
                            bool match = true;
                            int end_index = 0;
                            for (j = 0; j < dfn.symbol.Length; ++j)
                            {
                                end_index = i + j;
                                if (input[end_index] != dfn.symbol[j])
                                {
                                    match = false;
                                    break;
                                }
                            }
                            if (match && input.Length > end_index + 1)
                            {
                                char end_char = input[end_index + 1];
                                if (IsIdentifier(end_char, "default"))
                                {
                                    match = false;
                                }
                            }
                            if (match)
                            {
                                // The value replaces the symbol in place and scanning resumes one
                                // char later, inside the inserted text.
                                input.Remove(i, dfn.symbol.Length);
                                input.Insert(i, dfn.value);
                            }
                        }
                    }
                }
            }

            // A failure here makes the result false, but the substituted text is still written
            // back.
            if (!CANcreate.Library.ProcessResources(input)) ok = false;

            text = input.ToString();
            return ok;
        }

        /// <summary>
        /// Returns a copy of input with each comment turned into blanks of the same length, keeping
        /// chars up to 32 such as '\n' and '\r', so line and column positions after a comment do
        /// not move. Comment markers inside string or char literals are left alone, and every tab,
        /// inside literals too, becomes one space.
        /// </summary>
        public static System.Text.StringBuilder RemoveComments(string input)
        {
            int i;
            int length = input.Length;
            System.Text.StringBuilder output = new StringBuilder();

            //comments
            bool in_comment_line = false;
            bool in_comment_block = false;
            
            //constant and strings
            bool in_string = false;
            bool in_char = false;

            //whether slash char is active
            //to be skipped :P
            bool in_slash_char = false;

            for (i = 0; i < length; ++i)
            {
                //check for comments
                if (i < length - 1 && !in_string && !in_char)
                {
                    if (input[i] == '/' && input[i + 1] == '/' && !in_comment_block)
                    {
                        in_comment_line = true;
                        output.Append("  ");
                        ++i;
                        continue;
                    }
                    else if (input[i] == '/' && input[i + 1] == '*' && !in_comment_line)
                    {
                        in_comment_block = true;
                        output.Append("  ");
                        ++i;
                        continue;
                    }
                    else if (input[i] == '*' && input[i + 1] == '/' && in_comment_block)
                    {
                        in_comment_block = false;
                        output.Append("  ");
                        ++i;
                        continue;
                    }
                }

                char c = input[i];
                if (c == '\t') c = ' ';

                //constant and string
                if (in_string)
                {
                    // The char after a backslash is copied without being checked, so an escaped
                    // quote does not end the literal.
                    if (in_slash_char)
                    {
                        in_slash_char = false;
                    }
                    else
                    {
                        switch (c)
                        {
                            case '"':
                                in_string = false;
                                break;
                            case '\\':
                                in_slash_char = true;
                                break;
                        }
                    }
                }
                else if (in_char)
                {
                    if (in_slash_char)
                    {
                        in_slash_char = false;
                    }
                    else
                    {
                        switch (c)
                        {
                            case '\'':
                                in_char = false;
                                break;
                            case '\\':
                                in_slash_char = true;
                                break;
                        }
                    }
                }
                //replace comments with blanks. ignore \n
                else if (in_comment_line)
                {
                    // A line comment ends at '\n', which is kept along with any other char up to
                    // 32 inside comments.
                    if (c == '\n' ) in_comment_line = false;

                    if (c > 32) c = ' ';
                }
                else if (in_comment_block)
                {
                    if (c > 32) c = ' ';
                }
                else
                {
                    switch (c)
                    {
                        case '"': in_string = true; break;
                        case '\'': in_char = true; break;
                    }
                }

                output.Append(c);
            }

            return output;
        }

        /// <summary>
        /// Appends the whole text of fileName to output. A name starting with '&lt;' is looked up
        /// in the Script folder under the application path, any other relative to the folder of
        /// CodeControl.docForm.filename; surrounding quotes and angle brackets are trimmed first,
        /// so &lt;lib.txt&gt; and "lib.txt" name the same file in different folders. An empty name
        /// returns false without a message; any exception while opening or reading is shown and
        /// returns false.
        /// </summary>
        public static bool ImportFile(string fileName, System.Text.StringBuilder output)
        {
            if (fileName.Length == 0) return false;
            bool libFile = (fileName[0] == '<');

            fileName = fileName.Trim(new char[] { '\"', '<', '>' });
            if (libFile)
            {
                fileName = string.Format("{0}\\Script\\{1}", CANcreate.Global.ApplicationPath, fileName);
            }
            else
            {
                fileName = string.Format("{0}\\{1}", System.IO.Path.GetDirectoryName(CodeControl.docForm.filename), fileName);
            }
            System.IO.FileStream fs = null;
            System.IO.TextReader r = null;
            try {
                fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                r = new System.IO.StreamReader(fs);
                output.Append(r.ReadToEnd());
                r.Close();
                fs.Close();
            }
            catch(Exception e)
            {
                Results.ShowError(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits on '\n', dropping every '\r', so CRLF and LF endings give the same lines. Empty
        /// lines inside are kept but a final empty line is not: 'a\n\nb\n' gives 'a', '', 'b'.
        /// </summary>
        public static List<string> ConvertToLines(string text)
        {
            int i;

            List<string> lines = new List<string>();
            System.Text.StringBuilder line = new StringBuilder();

            //convert to lines
            for (i=0; i<text.Length; ++i)
            {
                if (text[i] == '\r')
                {
                    continue;
                }
                if (text[i] == '\n')
                {
                    string nl = line.ToString();
                    line.Clear();
                    lines.Add(nl);
                    continue;
                }
                line.Append(text[i]);
            }

            string l = line.ToString();
            if (l.Length > 0) lines.Add(l);

            return lines;
        }

    }
}
