/*
 * Reads a // comment up to the end of its line, keeping the full text in TokenStr and the text
 * after // in TokenValue, so "// abc" gives " abc".
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GenericTokenizer.DefaultToken
{
    public class DefaultTokenCommentCpp : Token
    {
        public DefaultTokenCommentCpp(InputSource source) : base(source)
        {
        }
        public DefaultTokenCommentCpp(InputSource source, AbstractTokenType type) : base(source, type) { }

        protected override void extract()
        {
            StringBuilder strBld = new StringBuilder();

            if (source.GetCurrentChar() == '/' && source.PeekNextChar() == '/')
            {
                strBld.Append(source.ConsumeCurrentChar());
                strBld.Append(source.ConsumeCurrentChar());
                char current = source.GetCurrentChar();
                // The line end itself is left unconsumed, so the next token starts at the EOL.
                while (current != '\n' && current != InputSource.EOF)
                {
                    strBld.Append(source.ConsumeCurrentChar());
                    current = source.GetCurrentChar();
                }

                // Input that ends with EOF instead of a line end is rejected as invalid.
                if (current == InputSource.EOF)
                {
                    Valid = false;
                    throw new TokenizerException(source, this, strBld.ToString());
                }
                TokenStr = strBld.ToString();
                strBld.Remove(0, 2);// remove //
                TokenValue = strBld.ToString();
            }
            else
            {
                // Input not starting with // throws with an empty invalid string.
                Valid = false;
                throw new TokenizerException(source, this, strBld.ToString());
            }
        }
    }
}
