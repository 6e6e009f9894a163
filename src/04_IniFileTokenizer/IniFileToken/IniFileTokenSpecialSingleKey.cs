/*
 * Turns the single characters '[', ']' and '=' into one-character tokens whose types come from a
 * shared table. The string token reads the same table to decide where a string stops, so adding a
 * character here also splits strings at it.
 */
using System.Collections.Generic;
using GenericTokenizer;

namespace _04_IniFileTokenizer.IniFileToken
{
    public class IniFileTokenSpecialSingleKey : Token
    {
        /// <summary>
        /// This table is the only list of special characters; both the tokenizer's dispatch and the
        /// string token's stop test use it.
        /// </summary>
        public static Dictionary<char, AbstractTokenType> specialSingleKeyTokens =
            new Dictionary<char, AbstractTokenType>()
            {
                {'[', IniFileTokenType.SQUARE_BRACKET_LEFT},
                {']', IniFileTokenType.SQUARE_BRACKET_RIGHT},
                {'=', IniFileTokenType.EQUAL_SIGN},
            };

        public IniFileTokenSpecialSingleKey(InputSource source) : base(source)
        {
        }

        public IniFileTokenSpecialSingleKey(InputSource source, AbstractTokenType type) : base(source, type, 1)
        {
        }

        protected override void extract()
        {
            char c = source.GetCurrentChar();

            // If the current character is not in the table, nothing is set and nothing is
            // consumed.
            if (IsSpecialSingleKey(c))
            {
                TokenStr = c.ToString();
                TokenValue = TokenStr;
                TokenType = specialSingleKeyTokens[c];
                source.ConsumeCurrentChar();
            }
        }

        public static bool IsSpecialSingleKey(char c)
        {
            return specialSingleKeyTokens.ContainsKey(c);
        }
    }
}
