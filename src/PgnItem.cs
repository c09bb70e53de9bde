/*
 * Pairs a label with a pgn for display; ToString pads pgn to five hex digits, e.g. 0xFEF1 gives
 * "0FEF1 - label".
 */
using System;

namespace CANcreate
{
    class PgnItem
    {
        public string text;
        public UInt32 pgn;

        public PgnItem(string text, UInt32 pgn)
        {
            this.text = text;
            this.pgn = pgn;
        }
        public override string ToString()
        {
            return string.Format("{0:X5} - {1}", pgn, text);
        }
    }
}
