/*
 * Reads one whitespace-delimited chunk and turns it into a number. It tries decimal first, then
 * bare hex, then hex after a two-character prefix. TokenValue holds a boxed double or a boxed int.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace GenericTokenizer.DefaultToken
{
    /// <summary>
    /// Assumption: The number format, separator and dot symbol is independent from the current system culture.
    /// </summary>
    public class DefaultTokenNumber : Token
    {
        public DefaultTokenNumber(InputSource scanner) : base(scanner)
        {
        }
        public DefaultTokenNumber(InputSource source, AbstractTokenType type) : base(source, type) { }

        protected override void extract()
        {
            StringBuilder stb = new StringBuilder();
            char c = source.GetCurrentChar();
            while (!Char.IsWhiteSpace(c) && c != InputSource.EOL && c != InputSource.EOF)
            {// extract number

                stb.Append(source.ConsumeCurrentChar());
                c = source.GetCurrentChar();
            }
            // Decimal wins, so "10" becomes 10.0 rather than hex 16, and "1E5" becomes 100000.
            // NumberStyles.Any also accepts signs and group separators such as "1,000".
            if (double.TryParse(stb.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out double tmpDouble))
            { // decimal
                TokenStr = stb.ToString();
                TokenValue = tmpDouble;
            }
            else
            {
                // Bare hex: "1A" gives 26, and "FFFFFFFF" gives -1 because hex parsing fills all
                // 32 bits. Failing that, the next branch needs length 2 so that Substring(2) stays
                // in range, and "0x1A" parses its tail "1A" as 26.
                if (int.TryParse(stb.ToString(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int tmpInt)) // is type int - no 0x
                {
                    TokenStr = stb.ToString();
                    TokenValue = tmpInt;
                }
                else if (stb.Length >= 2 && int.TryParse(stb.ToString().Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out tmpInt)) // is type int but with 0x
                {
                    TokenStr = stb.ToString();
                    TokenValue = tmpInt;
                }
                else
                {
                    // An empty chunk fails all three parses and also ends here.
                    Valid = false;
                    throw new TokenizerException(source, this, stb.ToString());
                }
            }
        }
    }
}
