/*
 * Reads one comment token from a ';' to the end of its line and marks it as a whole-line comment
 * or as one that trails other text on the line. The tokenizer creates it only when the current
 * character is ';', and the newline or end marker is left unread for the tokenizer's next call.
 */
using System;
using System.Text;
using GenericTokenizer;

namespace _04_IniFileTokenizer.IniFileToken
{
    public class IniFileTokenComment : Token
    {
        public IniFileTokenComment(InputSource source) : base(source)
        {
        }

        protected override void extract()
        {
            StringBuilder sb = new StringBuilder();
            if (IsCommentStart(source.GetCurrentChar()))
            {
                sb.Append(source.ConsumeCurrentChar());
                string lineStr = source.CurrentLineStr;
                char c = source.GetCurrentChar();
                // The loop stops before '\n' or '\0' without consuming it, so the tokenizer's next
                // call can still emit the EOL or EOF token.
                while (c != '\n' && c != '\0')
                {
                    sb.Append(source.ConsumeCurrentChar());
                    c = source.GetCurrentChar();
                }

                TokenStr = sb.ToString();
                // Drops the leading ';', so "; Header comment" gives the value " Header comment".
                TokenValue = TokenStr.Remove(0, 1);
                // Only spaces are trimmed here, so "  ; note" counts as a line comment, while
                // "Key2=1 ; note" starts with 'K' and becomes COMMENT_INVALID.
                lineStr = lineStr.TrimStart(' ');
                if (lineStr[0] == ';')
                {
                    TokenType = IniFileTokenType.COMMENT_LINE;
                }
                else
                {
                    TokenType = IniFileTokenType.COMMENT_INVALID;
                }
            }
            
        }

        public static bool IsCommentStart(char c)
        {
            return c == ';';
        }
    }
}
