/*
 * Writes and reads a small XML-like settings format through one set of static state. Writing goes
 * WriteStartDocument, then nested WriteStartElement/WriteEndElement pairs with typed Write*
 * leaves, then WriteEndDocument. All of these share binaryWriter and the indent depth, so only one
 * document can be written at a time. Reading starts with ParseDocument, which turns the whole file
 * into a tree of Element objects under MainElementList. ReadStartDocument then points currentList
 * at that tree, ReadStartElement and ReadEndElement move down and up it, and the typed Read*
 * methods take leaf values by tag, marking each one read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Windows.Forms;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CANcreate
{
    static class Parse
    {
        /// <summary>
        /// Shared by every Write method; it is null outside a WriteStartDocument/WriteEndDocument
        /// pair, so a Write call made there throws NullReferenceException.
        /// </summary>
        static BinaryWriter binaryWriter = null;

        #region Write Methods

        public static void WriteLine(string text)
        {
            WriteRawText(text);

            // Carriage return and line feed
            binaryWriter.Write((byte)13);
            binaryWriter.Write((byte)10);
        }
        public static void WriteRawText(string text)
        {
            // Written as utf-8, as the header says.
            binaryWriter.Write(Encoding.UTF8.GetBytes(text));
        }
        public static bool WriteStartDocument(string filename)
        {
            // Resetting the depth here keeps a previous document that ended with unbalanced
            // elements from shifting this one's indentation.
            indent = 0;

            try
            {
                binaryWriter = new BinaryWriter(new FileStream(filename, FileMode.Create, FileAccess.Write));

                // Write document header
                WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            }
            catch
            {
                // If the header write fails after the stream opened, the writer is closed so the
                // file handle is not held; on any failure the method returns false and
                // binaryWriter is null again.
                if (binaryWriter != null)
                {
                    binaryWriter.Close();
                }

                binaryWriter = null;

                return false;
            }

            return true;
        }
        public static void WriteEndDocument()
        {
            // Closing the BinaryWriter also closes the FileStream it wraps, which flushes the
            // file.
            binaryWriter.Close();
            binaryWriter = null;
        }
        public static void WriteStartElement(string name)
        {
            // The open tag is written at the current depth and the depth is raised afterwards, so
            // children sit one step (two spaces) further in.
            string elementString = string.Format("{0}<{1}>", GetIndentSpaces(), name);
            WriteLine(elementString);
            indent++;
        }
        public static void WriteEndElement(string name)
        {
            // Depth is lowered before writing so the close tag lines up with its open tag; an
            // extra end call takes it to -1, which GetIndentSpaces treats as no indent, and it is
            // then held at 0.
            indent--;
            string elementString = string.Format("{0}</{1}>", GetIndentSpaces(), name);
            WriteLine(elementString);

            if (indent < 0)
            {
                indent = 0;
            }
        }
        public static void WriteString(string name, string text)
        {
            // Only < and > are escaped, to &lt; and &gt;; ParseElement reverses exactly these two,
            // so text such as a<b is stored as a&lt;b and read back as a<b.
            text = text.Replace("<", "&lt;");
            text = text.Replace(">", "&gt;");

            string elementString = string.Format("{0}<{1}>{2}</{3}>", GetIndentSpaces(), name, text, name);
            WriteLine(elementString);
        }
        /// <summary>
        /// The defaultValue overloads write nothing when the value equals the default, so a reader
        /// must pass the same default to get that value back when the tag is missing.
        /// </summary>
        public static void WriteString(string name, string text, string defaultValue)
        {
            if (text == defaultValue)
                return;
            WriteString(name, text);
        }
        public static void WriteBoolean(string name, bool value)
        {
            WriteString(name, value ? "True" : "False");
        }
        public static void WriteBoolean(string name, bool value, bool defaultValue)
        {
            if (value == defaultValue)
                return;
            WriteBoolean(name, value);
        }
        public static void WriteInt32(string name, int value)
        {
            // Formatted with the current culture, as ReadInt32's int.TryParse also parses it.
            WriteString(name, string.Format("{0}", value));
        }
        public static void WriteInt32(string name, int value, int defaultValue)
        {
            if (value == defaultValue)
                return;
            WriteInt32(name, value);
        }
        public static void WriteFloat(string name, float value)
        {
            // Invariant culture gives a '.' decimal separator whatever the machine locale,
            // matching ReadFloat, so 1.5 is stored as 1.5 rather than 1,5.
            WriteString(name, string.Format(CultureInfo.InvariantCulture, "{0}", value));
        }
        public static void WriteFloat(string name, float value, float defaultValue)
        {
            if (value == defaultValue)
                return;
            WriteFloat(name, value);
        }
        public static void WriteHexUInt32(string name, uint value)
        {
            // Upper-case hex with no prefix, e.g. 255 becomes FF, the form ReadHexUInt32 converts
            // back with base 16.
            WriteString(name, string.Format("{0:X}", value));
        }
        public static void WriteHexUInt32(string name, uint value, uint defaultValue)
        {
            if (value == defaultValue)
                return;
            WriteHexUInt32(name, value);
        }
        
        static int indent = 0;
        public static string GetIndentSpaces()
        {
            var sb = new StringBuilder();
            // Depth is capped at 100 levels (200 spaces); a negative depth gives an empty string.
            for (int n = 0; n < Math.Min(100, indent); n++)
            {
                sb.Append("  ");
            }
            return sb.ToString();
        }
        #endregion

        #region Parse Methods
        /// <summary>
        /// Root of the parsed tree, filled by ParseDocument and walked by the Read methods; it is
        /// reused between files, so each parse clears it first.
        /// </summary>
        static ElementList MainElementList = new ElementList(null);
        public static bool ParseDocument(string filename)
        {
            exceptionMessage = null;
            try
            {
                // Clearing first means a failed parse leaves an empty or partial tree, never the
                // previous file's elements.
                MainElementList.List.Clear();
                readPosition = 0;

                FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                byte[] bytes = new byte[fileStream.Length];
                fileStream.Read(bytes, 0, (int)fileStream.Length);
                fileStream.Close();
                // A file saved one byte per char, before utf-8 was written, is read as Latin-1.
                try
                {
                    // The strict decoder throws on any invalid UTF-8 sequence, which is what
                    // triggers the fallback; Latin-1 maps every byte to a char, so the fallback
                    // path cannot fail.
                    readBuffer = new UTF8Encoding(false, true).GetChars(bytes);
                }
                catch (DecoderFallbackException)
                {
                    readBuffer = Encoding.GetEncoding("iso-8859-1").GetChars(bytes);
                }

                while (readPosition < readBuffer.Length)
                {
                    // ParseElement returns without moving only when it meets a close tag right at
                    // the start; it rewinds to the '<', so the +2 below skips the '</' and the
                    // leftover name and '>' are passed over as untagged text.
                    int startPosition = readPosition;
                    ParseElement(MainElementList);
                    // A close tag with no open tag at top level is stepped over.
                    if (readPosition == startPosition)
                        readPosition += 2;
                }

                // The decoded text is dropped after parsing; only the element tree is kept.
                readBuffer = null;
                return true;
            }
            catch (Exception e)
            {
                readBuffer = null;
                // The reason is kept for the caller to show, since the method itself only returns
                // false.
                exceptionMessage = e.Message;

                return false;
            }
        }
        static char[] readBuffer = null;
        static int readPosition = 0;
        public static string exceptionMessage = null;
        /// <summary>
        /// Reads one element starting at readPosition into a new Element, recursing for child
        /// elements, and adds it to currentList only when its matching close tag is found; an
        /// element cut off by the end of the buffer is dropped. started marks that the open tag was
        /// read, ended that the current tag began with '/', and hasCodeStarted that the element is
        /// a CodeScript, whose inner tags are kept as text instead of becoming children.
        /// </summary>
        public static void ParseElement(ElementList currentList)
        {
            bool started = false;
            bool ended = false;
            bool hasCodeStarted = false;

            ParseMode mode = ParseMode.None;

            StringBuilder tagString = new StringBuilder();
            StringBuilder valueString = new StringBuilder();

            Element element = new Element(currentList);

            while (readPosition < readBuffer.Length)
            {
                char c = readBuffer[readPosition++];

                // A '<' while reading text or between elements opens a tag; inside a tag it is not
                // special and falls through to the branches below.
                if (c == '<' && mode != ParseMode.Tag)
                {
                    mode = ParseMode.Tag;
                    tagString.Clear();
                    continue;
                }
                if (mode == ParseMode.Tag)
                {
                    if (c == '>')
                    {
                        if (ended)
                        {
                            // A close tag must match the open tag exactly, case included; when it
                            // does, the element is complete and this call ends.
                            if (tagString.ToString() == element.Tag)
                            {
                                // Reverses WriteString's escaping, for these two entities only.
                                valueString.Replace("&lt;", "<");
                                valueString.Replace("&gt;", ">");

                                element.Value = valueString.ToString();
                                currentList.List.Add(element);

                                return;
                            }
                            else
                            {
                                // A mismatched close tag, e.g. </b> inside <a>, is put back into
                                // the value as text and reading goes on.
                                valueString.AppendFormat("</{0}>", tagString.ToString());
                                mode = ParseMode.Value;
                                ended = false;
                            }
                        }
                        else
                        {
                            // First '>' of the element: the text read so far is its tag, and what
                            // follows is its value.
                            element.Tag = tagString.ToString();

                            // From here on, tags inside a CodeScript element are kept as text
                            // instead of being parsed as children.
                            if (element.Tag == "CodeScript")
                                hasCodeStarted = true;

                            mode = ParseMode.Value;

                            started = true;
                            valueString.Clear();
                        }
                    }
                    else if (c == '/' && tagString.Length == 0)
                    {
                        // A '</' seen before any open tag has no element to close here; the
                        // position is rewound to the '<' and the call returns without adding
                        // anything.
                        if (!started)
                        {
                            readPosition -= 2;
                            return;
                        }

                        ended = true;
                    }
                    else if (c == '?' && tagString.Length == 0)
                    {
                        // A '<?' instruction, such as the XML header, is skipped: mode None
                        // ignores every char up to the next '<'.
                        mode = ParseMode.None;
                    }
                    else
                    {
                        if (!ended && started)
                        {
                            if (hasCodeStarted)
                            {
                                // Inside CodeScript the '<' and first char of a nested tag go into
                                // the value as text, and the rest follows in value mode, so <x>
                                // ends up in the value unchanged.
                                valueString.AppendFormat("<{0}", c);
                                mode = ParseMode.Value;
                            }
                            else
                            {
                                // Otherwise this is a child's open tag: rewinding to its '<' lets
                                // the recursive call parse the whole child into SubElementList,
                                // after which this element goes on collecting its own text.
                                readPosition -= 2;
                                ParseElement(element.SubElementList);
                                mode = ParseMode.Value;
                            }
                        }
                        else
                        {
                            // Chars of a tag name; once ended is set they form the close tag name
                            // compared above.
                            tagString.Append(c);
                        }
                    }
                }
                else if (mode == ParseMode.Value)
                {
                    // Text between tags, including whitespace and line breaks around child
                    // elements, builds the value.
                    valueString.Append(c);
                }
            }
        }
        #region Debug
        static TextWriter debugWriter = null;
        /// <summary>
        /// Dumps the parsed tree to a fixed file, one Tag=Value line per element, indented two
        /// spaces per depth.
        /// </summary>
        public static void DebugParse()
        {
            debugWriter = new StreamWriter("C:\\debug.txt");

            foreach (Element element in MainElementList.List)
            {
                DebugElement(element, 0);
            }

            debugWriter.Close();
        }
        static void DebugElement(Element element, int indent)
        {
            for (int n = 0; n < indent; n++)
            {
                debugWriter.Write("  ");
            }

            debugWriter.WriteLine("{0}={1}", element.Tag, element.Value);

            foreach (Element subElement in element.SubElementList.List)
            {
                DebugElement(subElement, indent + 1);
            }
        }
        #endregion

        /// <summary>
        /// The list the Read methods search; ReadStartElement moves it into a child's list and
        /// ReadEndElement back out, so reads must follow the document's nesting.
        /// </summary>
        static ElementList currentList = null;
        public static void ReadStartDocument()
        {
            // Must be called after ParseDocument and before the other Read methods; until the
            // first call currentList is null.
            currentList = MainElementList;
        }
        public static bool ReadStartElement(string name)
        {
            // Tag matching is case-insensitive here, unlike the case-sensitive close-tag match in
            // ParseElement.
            name = name.ToUpperInvariant();

            foreach (Element element in currentList.List)
            {
                // Each element is used once: with two sibling Item elements, the first call takes
                // the first and the next call the second. ReadStartDocument does not clear these
                // flags, so a second pass over the same tree finds nothing.
                if (element.Read)
                    continue;
                if (element.Tag.ToUpperInvariant() != name)
                    continue;
                
                element.Read = true;
                currentList = element.SubElementList;
                return true;
            }

            return false;
        }
        public static bool ReadEndElement(string name)
        {
            // The name is not checked; this only moves up one level, and returns false where there
            // is no ParentList.
            if (currentList == null)
                return false;
            if (currentList.ParentList == null)
                return false;

            currentList = currentList.ParentList;
            return true;
        }
        public static string ReadString(string name)
        {
            // Passes an empty default, which the typed readers below treat the same as a missing
            // tag.
            return ReadString(name, "");
        }
        public static string ReadString(string name, string defaultValue)
        {
            name = name.ToUpperInvariant();

            foreach (Element element in currentList.List)
            {
                if (element.Read)
                    continue;
                if (element.Tag.ToUpperInvariant() != name)
                    continue;
                
                element.Read = true;
                return element.Value;
            }

            return defaultValue;
        }
        public static int ReadInt32(string name)
        {
            return ReadInt32(name, -1);
        }
        public static int ReadInt32(string name, int defaultValue)
        {
            string value = ReadString(name);
            // A missing tag and an empty value both give defaultValue; ReadInt32(name) uses -1.
            if (value == "")
                return defaultValue;

            int result = 0;
            // Text that is not an integer, e.g. 12a, also gives the default.
            if (!int.TryParse(value, out result))
                return defaultValue;
            return result;
        }
        public static uint ReadUInt32(string name)
        {
            return ReadUInt32(name, 0);
        }
        public static uint ReadUInt32(string name, uint defaultValue)
        {
            string value = ReadString(name);
            if (value == "")
                return defaultValue;

            uint result = 0;
            // Only a missing or empty value gives defaultValue; text that fails to parse leaves
            // result at 0.
            try
            {
                result = uint.Parse(value);
            }
            catch
            { }

            return result;
        }
        public static ulong ReadUInt64(string name)
        {
            return ReadUInt64(name, 0);
        }
        public static ulong ReadUInt64(string name, ulong defaultValue)
        {
            string value = ReadString(name);
            if (value == "")
                return defaultValue;

            ulong result = 0;
            // As in ReadUInt32, unparsable text yields 0 rather than defaultValue.
            try
            {
                result = ulong.Parse(value);
            }
            catch
            { }

            return result;
        }
        public static float ReadFloat(string name)
        {
            return ReadFloat(name, 0.0f);
        }
        public static float ReadFloat(string name, float defaultValue)
        {
            string value = ReadString(name);
            if (value == "")
                return defaultValue;

            float result = 0.0f;
            // Invariant culture matches WriteFloat, so a '.' separator parses on any locale;
            // unparsable text gives the default.
            if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                return defaultValue;
            return result;
        }
        public static uint ReadHexUInt32(string name)
        {
            return ReadHexUInt32(name, 0);
        }
        public static uint ReadHexUInt32(string name, uint defaultValue)
        {
            string value = ReadString(name);
            if (value == "")
                return defaultValue;

            uint result = 0;
            try
            {
                // Base-16 conversion reverses WriteHexUInt32, e.g. FF gives 255; unparsable text
                // leaves result at 0.
                result = Convert.ToUInt32(value, 16);
            }
            catch
            { }

            return result;
        }
        public static bool ReadBoolean(string name)
        {
            return ReadBoolean(name, false);
        }
        public static bool ReadBoolean(string name, bool defaultValue)
        {
            string value = ReadString(name);
            if (value == "")
                return defaultValue;

            // Any non-empty text other than TRUE in any letter case reads as false, e.g. yes or 1.
            return value.ToUpperInvariant() == "TRUE";
        }
        #endregion
    }
}
