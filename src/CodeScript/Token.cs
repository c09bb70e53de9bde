using System;

namespace CodeScript
{
    // Identifier..Operator grow character by character; LeftParen and after are single characters.
    enum TokenType
    {
        None,
        Identifier,
        Constant,
        String,
        Operator,
        Method,
        Array,
        Type,
        Control,
        Label,
        Cast,
        LeftParen,
        RightParen,
        LeftBracket,
        RightBracket,
        LeftBrace,
        RightBrace,
        Semicolon,
        EOF,
        Null
    }

    class Token
    {
        /// <summary>
        /// One instance shared by every user of Empty, with empty text, type Null and line and
        /// column 0.
        /// </summary>
        public static readonly Token Empty = new Token();

        public string text = "";
        /// <summary>
        /// A new token starts as Null, not None. None is kept separate and has no short text.
        /// </summary>
        public TokenType type = TokenType.Null;
        public int line;
        public int column;
        public int count;           // argument count of a method call
        public bool address;        // push the address instead of the value

        public Token()
        {
        }

        public Token(string text, TokenType type, int line, int column)
        {
            this.text = text;
            this.type = type;
            this.line = line;
            this.column = column;
        }

        public override string ToString()
        {
            return text;
        }

        public static string GetTypeShortText(TokenType type)
        {
            switch (type)
            {
                case TokenType.Identifier: return "ID";
                case TokenType.Constant: return "C";
                case TokenType.String: return "S";
                case TokenType.Operator: return "OP";
                case TokenType.Method: return "M";
                case TokenType.Array: return "A";
                case TokenType.Type: return "T";
                case TokenType.Control: return "CT";
                case TokenType.Label: return "L";
                case TokenType.Cast: return "CS";
                case TokenType.LeftParen: return "(";
                case TokenType.RightParen: return ")";
                case TokenType.LeftBracket: return "[";
                case TokenType.RightBracket: return "]";
                case TokenType.LeftBrace: return "{";
                case TokenType.RightBrace: return "}";
                case TokenType.Semicolon: return ";";
                case TokenType.EOF: return "EOF";
                case TokenType.Null: return "NULL";
            }
            // Only None reaches this point, because every other TokenType has a case above.
            return "?";
        }

        public static string TypeToText(TokenType type)
        {
            switch (type)
            {
                case TokenType.LeftParen: return "Left parenthesis";
                case TokenType.RightParen: return "Right parenthesis";
                case TokenType.LeftBracket: return "Left bracket";
                case TokenType.RightBracket: return "Right bracket";
                case TokenType.LeftBrace: return "Left brace";
                case TokenType.RightBrace: return "Right brace";
                case TokenType.Method: return "Method call";
                case TokenType.Array: return "Array";
                case TokenType.Type: return "Type";
                case TokenType.Control: return "Control statement";
            }
            // Any other type prints its enum name, such as "Semicolon" or "EOF".
            return type.ToString();
        }
    }
}
