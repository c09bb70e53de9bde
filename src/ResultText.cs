/*
 * Holds one result message: its text, an optional find string, an error flag and a position. line
 * and column stay -1 unless a positional constructor sets them, and error stays false unless the
 * four-argument constructor sets it.
 */
namespace CANcreate
{
    public class ResultText
    {
        public string text;
        public string find;
        public bool error;
        public int line = -1;
        public int column = -1;
        public ResultText()
        {
            text = null;
            find = null;
        }
        public ResultText(string text)
        {
            this.text = text;
            find = null;
        }
        public ResultText(string text, string find)
        {
            this.text = text;
            this.find = find;
        }
        public ResultText(string text, int line, int column)
        {
            this.text = text;
            this.line = line;
            this.column = column;
        }
        public ResultText(string text, int line, int column, bool error)
        {
            this.text = text;
            this.line = line;
            this.column = column;
            this.error = error;
        }
        /// <summary>
        /// Formatting the object yields just the message text.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }
}
