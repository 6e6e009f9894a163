/*
 * Reads a bare word such as a section name, key or value as a STRING token, stopping at the first
 * character that belongs to a different token.
 */
using System.Text;
using GenericTokenizer;

namespace _04_IniFileTokenizer.IniFileToken
{
    public class IniFileTokenString : Token
    {
        public IniFileTokenString(InputSource source) : base(source)
        {
        }

        public IniFileTokenString(InputSource source, AbstractTokenType type) : base(source, type, 1)
        {
        }

        protected override void extract()
        {
            StringBuilder sb = new StringBuilder();
            char c = source.GetCurrentChar();

            // Whitespace ends the word, so "my value" gives two STRING tokens. The ';' character
            // is not a stop character, so "a;b" stays one token.
            while (c != '\n' && c != '\0' && !IniFileTokenSpecialSingleKey.IsSpecialSingleKey(c) &&
                   !char.IsWhiteSpace(c))
            {
                sb.Append(source.ConsumeCurrentChar());
                c = source.GetCurrentChar();
            }

            TokenStr = sb.ToString();
            TokenValue = TokenStr;
            TokenType = IniFileTokenType.STRING;
        }
    }
}
