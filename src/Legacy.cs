using System.Linq;
using System.Text;

namespace CANcreate {
    //*****************************************************************
    /// <summary>
    /// Static class with C style string formatting
    /// </summary>
    static class Legacy {

        /// <summary>
        /// Legacy string formatting
        /// </summary>
        /// <param name="format">string to be formatted</param>
        /// <param name="args">arguments to be evaluated and used in string</param>
        /// <returns></returns>
        public static string Format(string format, params object[] args) {
            
            int i, len;
            char letter;
            int idx = 0;
            StringBuilder sb = new StringBuilder();

            len = format.Length;
            for (i = 0; i < len; i++) {
                letter = format[i];
                // process format fields
                if (letter == '%' && i < len - 1) {
                    i++;
                    letter = format[i];
                    // A doubled percent sign stands for a literal one and uses up no argument
                    // index.
                    if (letter == '%') {        // handle '%%'
                        sb.Append('%');
                        continue;
                    }

                    // %[width][.precision] characters
                    while (i < len)  {
                        letter = format[i];
                        if ((letter >= '0' && letter <= '9') ||
                            letter == '.') {
                            i++;
                        } else
                            break;
                    }
                    // Each C-style field becomes the next positional placeholder, so "%d of %5.2f"
                    // becomes "{0} of {1}" and the arguments must come in field order.
                    sb.Append($"{{{idx}}}");
                    idx += 1;
                } else if (letter == '\\' && i < len - 1) {
                    i++;
                    letter = format[i];
                    switch (letter) {
                        case 's':
                        case 'u':
                            break;
                        case 'a':
                            sb.Append('\a');    // BEL alarm bell
                            break;
                        case 'b':
                            sb.Append('\b');    // BS back space
                            break;
                        case 'f':
                            sb.Append('\f');    // FF new page
                            break;
                        case 'n':
                            sb.Append('\n');    // LF line feed
                            break;
                        case 'r':
                            sb.Append('\r');    // CR carriage return
                            break;
                        case 't':
                            sb.Append('\t');    // HT horizontal tab
                            break;
                        case 'v':
                            sb.Append('\v');    // VT vertical tab
                            break;
                        case '\\':
                            sb.Append('\\');    // '\' backslash character
                            break;
                        default:
                            // something else
                            break;
                    }
                } else if (letter == '{' || letter == '}') {
                    sb.Append(letter, 2);
                } else {
                    sb.Append(letter);
                }
            }

            // invoke standard string.Format with new format
            return string.Format(sb.ToString(), args);
        }

    } // class Legacy
} // namespace CANcreate
