/*
 * Builds a C printf-style string in one pass over the format. Ordinary characters are copied as
 * they are. Each % spec is parsed as flags, then width, then precision, then length modifiers,
 * which are skipped, then the conversion letter. Arguments are taken in order through NextArg, and
 * the * width and * precision forms consume an argument too. Every argument is an int: floating
 * conversions widen it to double, and %s reads a string from memory at that address. Padding to
 * the width is applied last, from the sign, prefix and body each conversion leaves.
 */
using System;
using System.Globalization;
using System.Text;

namespace AT.MIN
{
    internal static class Tools
    {
        // C printf formatting for Text.Format; script arguments are ints, a %s argument is an address in memory.
        public static string sprintf(CodeScript.Memory memory, string format, object[] args)
        {
            StringBuilder sb = new StringBuilder();
            int argIndex = 0;
            int i = 0;
            while (i < format.Length)
            {
                char c = format[i++];
                // A % that is the last character of the format is copied as plain text.
                if (c != '%' || i >= format.Length)
                {
                    sb.Append(c);
                    continue;
                }
                if (format[i] == '%')
                {
                    sb.Append('%');
                    i++;
                    continue;
                }
                // Marks the %, so that a spec that is unknown or runs off the end can be copied
                // back out unchanged.
                int start = i - 1;

                bool left = false, plus = false, space = false, zero = false, alt = false;
                // Flags may come in any order and may repeat. A leading 0 is taken here as a flag,
                // so in "%08d" the width is 8.
                for (; i < format.Length && "-+ 0#".IndexOf(format[i]) >= 0; i++)
                {
                    switch (format[i])
                    {
                        case '-': left = true; break;
                        case '+': plus = true; break;
                        case ' ': space = true; break;
                        case '0': zero = true; break;
                        case '#': alt = true; break;
                    }
                }

                int width = 0;
                if (i < format.Length && format[i] == '*')
                {
                    width = NextArg(args, ref argIndex);
                    // A negative * width turns on left-justification. An argument of -5 gives
                    // width 5, padded on the right.
                    if (width < 0)
                    {
                        left = true;
                        width = -width;
                    }
                    i++;
                }
                for (; i < format.Length && char.IsDigit(format[i]); i++)
                    width = width * 10 + (format[i] - '0');

                // -1 means no precision was given. A bare "." sets it to 0.
                int precision = -1;
                if (i < format.Length && format[i] == '.')
                {
                    i++;
                    precision = 0;
                    if (i < format.Length && format[i] == '*')
                    {
                        // A negative * precision argument is clamped to 0.
                        precision = Math.Max(0, NextArg(args, ref argIndex));
                        i++;
                    }
                    for (; i < format.Length && char.IsDigit(format[i]); i++)
                        precision = precision * 10 + (format[i] - '0');
                }

                // Length modifiers are accepted and ignored, because every argument is read as an
                // int.
                while (i < format.Length && "hlLqjzt".IndexOf(format[i]) >= 0)
                    i++;
                // A spec that ends before its conversion letter is copied out literally from the
                // %.
                if (i >= format.Length)
                {
                    sb.Append(format, start, format.Length - start);
                    break;
                }

                char conversion = format[i++];
                string sign = "";
                string prefix = "";
                string body;
                bool numeric = true;
                long value;
                switch (conversion)
                {
                    case 'd':
                    case 'i':
                        value = NextArg(args, ref argIndex);
                        if (value < 0) sign = "-";
                        else if (plus) sign = "+";
                        else if (space) sign = " ";
                        // The value is a long, so Math.Abs does not overflow for int.MinValue, and
                        // -2147483648 prints as "-" plus "2147483648".
                        body = Digits(Math.Abs(value).ToString(CultureInfo.InvariantCulture), value, precision);
                        break;
                    case 'u':
                        // The cast reinterprets the bits, so an argument of -1 prints as
                        // 4294967295.
                        value = (uint)NextArg(args, ref argIndex);
                        body = Digits(value.ToString(CultureInfo.InvariantCulture), value, precision);
                        break;
                    case 'x':
                    case 'X':
                        value = (uint)NextArg(args, ref argIndex);
                        body = Digits(value.ToString(conversion == 'x' ? "x" : "X"), value, precision);
                        // With the # flag, a prefix is added only for a non-zero value, so "%#x"
                        // of 0 prints "0".
                        if (alt && value != 0) prefix = conversion == 'x' ? "0x" : "0X";
                        break;
                    case 'o':
                        value = (uint)NextArg(args, ref argIndex);
                        body = Digits(Convert.ToString(value, 8), value, precision);
                        if (alt && body[0] != '0') prefix = "0";
                        break;
                    case 'c':
                        numeric = false;
                        // Only the low byte is kept, so an argument of 321 prints as 'A' (65).
                        body = ((char)(byte)NextArg(args, ref argIndex)).ToString();
                        break;
                    case 's':
                        numeric = false;
                        body = memory.GetString(null, NextArg(args, ref argIndex));
                        // The precision caps the number of characters taken from the string.
                        if (precision >= 0 && body.Length > precision)
                            body = body.Substring(0, precision);
                        break;
                    case 'f':
                    case 'F':
                    case 'e':
                    case 'E':
                    case 'g':
                    case 'G':
                        double d = NextArg(args, ref argIndex);
                        if (d < 0) sign = "-";
                        else if (plus) sign = "+";
                        else if (space) sign = " ";
                        d = Math.Abs(d);
                        if (precision < 0) precision = 6;
                        if (conversion == 'f' || conversion == 'F')
                            body = d.ToString("F" + precision, CultureInfo.InvariantCulture);
                        else if (conversion == 'e' || conversion == 'E')
                            body = d.ToString("0." + new string('0', precision) + "e+00", CultureInfo.InvariantCulture);
                        else
                            body = d.ToString("G" + Math.Max(1, precision), CultureInfo.InvariantCulture);
                        if (conversion == 'E' || conversion == 'G')
                            body = body.ToUpperInvariant();
                        else
                            body = body.ToLowerInvariant();
                        // Precision is cleared so that the 0 flag can still zero-pad a floating
                        // result in the padding step below.
                        precision = -1;
                        break;
                    default:
                        // An unknown conversion such as "%y" is copied out as written, but any *
                        // arguments it took stay consumed.
                        sb.Append(format, start, i - start);
                        continue;
                }

                // For example, "%05d" of -42 gives sign "-", body "42" and pad 2, so it prints
                // "-0042". The zero padding goes between the sign or prefix and the digits.
                int pad = width - sign.Length - prefix.Length - body.Length;
                if (pad <= 0)
                    sb.Append(sign).Append(prefix).Append(body);
                else if (left)
                    sb.Append(sign).Append(prefix).Append(body).Append(' ', pad);
                else if (zero && numeric && precision < 0)
                    sb.Append(sign).Append(prefix).Append('0', pad).Append(body);
                else
                    sb.Append(' ', pad).Append(sign).Append(prefix).Append(body);
            }
            return sb.ToString();
        }

        private static int NextArg(object[] args, ref int argIndex)
        {
            // When the arguments run out, or none were given, the value is 0.
            if (args == null || argIndex >= args.Length)
                return 0;
            // Each argument must be a boxed int. Unboxing any other type throws
            // InvalidCastException.
            return (int)args[argIndex++];
        }

        // Integer digits with a precision as a minimum digit count (precision 0 prints nothing for 0).
        private static string Digits(string digits, long value, int precision)
        {
            // For example, precision 5 turns "42" into "00042", and precision 0 with value 0
            // prints nothing.
            if (precision == 0 && value == 0)
                return "";
            if (precision > digits.Length)
                return new string('0', precision - digits.Length) + digits;
            return digits;
        }
    }
}
