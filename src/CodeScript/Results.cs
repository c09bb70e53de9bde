/*
 * Collects error and output text as ResultText entries in one shared static list. Errors take the
 * line and column of the token last given to SetToken. That token stays current for every later
 * ShowError until it is replaced, and the Token overload of ShowError replaces it. Format passes
 * text through unchanged when there are no arguments. ShowStatement prints only while
 * Compile.showDebugText is set, and it also writes to the debugger output.
 */
using System;
using System.Collections.Generic;
using CANcreate;

namespace CodeScript
{
    // Messages of parse, compile and run; ResultsForm shows resultTextList.
    static class Results
    {
        public static List<ResultText> resultTextList = new List<ResultText>();
        /// <summary>
        /// Stays null until SetToken is called. While it is null, or its line is not above 0,
        /// errors are added with -1 for line and column.
        /// </summary>
        private static Token currentToken = null;

        // Errors that follow are reported at this token's line and column.
        public static void SetToken(Token token)
        {
            currentToken = token;
        }

        private static string Format(string format, object[] args)
        {
            // With no arguments the text is returned untouched, so a message holding braces, such
            // as ShowError("missing }"), is not parsed by string.Format and cannot throw.
            if (args == null || args.Length == 0)
                return format;
            return string.Format(format, args);
        }

        public static void ShowError(string text)
        {
            if (currentToken != null && currentToken.line > 0)
                resultTextList.Add(new ResultText(string.Format("Error: {0} [Line {1}, Column {2}]", text, currentToken.line, currentToken.column), currentToken.line, currentToken.column, true));
            else
                resultTextList.Add(new ResultText("Error: " + text, -1, -1, true));
        }

        public static void ShowError(string format, params object[] args)
        {
            ShowError(Format(format, args));
        }

        public static void ShowError(Token token, string format, params object[] args)
        {
            SetToken(token);
            // Setting the token first means it also stays current for later ShowError calls made
            // without a token.
            ShowError(Format(format, args));
        }

        public static void ShowOutput(string format, params object[] args)
        {
            resultTextList.Add(new ResultText(Format(format, args)));
        }

        public static void ShowOutputDebug(string format, params object[] args)
        {
            string text = Format(format, args);
            System.Diagnostics.Debug.WriteLine(text);
            resultTextList.Add(new ResultText(text));
        }

        public static void ShowStatement(string text, int pc, int indent, int uniqueID, StatementType type)
        {
            // For example, pc 12, indent 2, text "x=1", type If and ID 3 print as "  12     x=1 If
            // (3)". The pc is right-aligned in four characters, and each indent level adds two
            // spaces.
            if (Compile.showDebugText)
                ShowOutputDebug("{0,4} {1}{2} {3} ({4})", pc, new string(' ', indent * 2), text, type, uniqueID);
        }
    }
}
