using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GenericTokenizer.DefaultToken
{
    public class DefaultTokenCommentC : Token
    {
        public DefaultTokenCommentC(InputSource source)
            : base(source)
        {
        }
        public DefaultTokenCommentC(InputSource source, AbstractTokenType type)
            : base(source, type)
        {
        }

        protected override void extract()
        {
            StringBuilder strBld = new StringBuilder();
            if (source.GetCurrentChar() == '/' && source.PeekNextChar() == '*')
            {// grab first 2 chars /*
                strBld.Append(source.ConsumeCurrentChar());
                strBld.Append(source.ConsumeCurrentChar());
                char current = source.GetCurrentChar();

                while (current != InputSource.EOF && !(current == '*' && source.PeekNextChar() == '/'))
                {
                    if (current != '\n')
                    {
                        strBld.Append(source.ConsumeCurrentChar());
                    }
                    else
                    {
                        source.ConsumeCurrentChar();
                    }
                    current = source.GetCurrentChar();
                }

                if (current == '*' && source.PeekNextChar() == '/')
                {
                    // adding last two chars */
                    strBld.Append(source.ConsumeCurrentChar());
                    strBld.Append(source.ConsumeCurrentChar());

                    TokenStr = strBld.ToString();
                    strBld.Remove(0, 2);// removing /*
                    if (strBld.Length >= 2)// removing */ (if exists) (because comment might only be /*)
                    {
                        strBld.Remove(strBld.Length - 2, 2);
                    }
                    TokenValue = strBld.ToString();
                }
                else
                {
                    // An unterminated comment marks the token invalid and reports the text read so
                    // far.
                    Valid = false;
                    throw new TokenizerException(source, this, strBld.ToString());
                }
            }
        }
    }
}
