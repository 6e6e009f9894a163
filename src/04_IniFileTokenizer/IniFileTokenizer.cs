/*
 * Produces one token for each ProcessToken call and keeps the most recent one for GetCurrentToken.
 * After skipping whitespace, it picks the token class from the current character. The chosen token
 * reads its own characters from the shared source.
 */
using GenericTokenizer;
using DefaultToken = GenericTokenizer.DefaultToken;

namespace _04_IniFileTokenizer
{
    class IniFileTokenizer : AbstractTokenizer
    {
        /// <summary>
        /// This is set only by ProcessToken, so it is null until the first call.
        /// </summary>
        private Token currentToken;

        public IniFileTokenizer(InputSource sourcefile) : base(sourcefile)
        {
        }

        public override Token GetCurrentToken()
        {
            return currentToken;
        }

        public override Token ProcessToken()
        {
            SkipWhiteSpaces();
            Token tok;
            char c = source.GetCurrentChar();


            source.PeekNextChar();

            // The order of checks matters: the end and newline markers come first, then ';' and
            // the special characters. Any other character becomes a STRING, so only these earlier
            // tests keep those characters out of strings.
            if (c == '\0')
            {
                tok = new DefaultToken.TokenEOF(source, IniFileTokenType.EOF);
            }
            else if (c == '\n')
            {
                tok = new DefaultToken.TokenEOL(source, IniFileTokenType.EOL);
            }
            else if (IniFileToken.IniFileTokenComment.IsCommentStart(c))
            {
                tok = new IniFileToken.IniFileTokenComment(source);
            }
            else if (IniFileToken.IniFileTokenSpecialSingleKey.IsSpecialSingleKey(c))
            {
                tok = new IniFileToken.IniFileTokenSpecialSingleKey(source);
            }
            else
            {
                tok = new IniFileToken.IniFileTokenString(source);
            }

            currentToken = tok;
            return tok;
        }
    }
}
