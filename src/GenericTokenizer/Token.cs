/*
 * Defines the base token and the exception raised when a token cannot be read. Each Token
 * constructor records the source's line and position, then calls the virtual extract. extract
 * consumes characters and fills TokenStr and TokenValue, and derived token types override it with
 * their own rules. On failure a derived extract sets Valid to false and throws TokenizerException,
 * which keeps the source and the half-built token.
 */
using System;
using System.Linq;
using System.Text;

namespace GenericTokenizer
{
    public class TokenizerException : Exception
    {
        private InputSource source;
        private Token token;
        private string invalidTokenStr;

        public TokenizerException(InputSource source, Token token, string invalidTokenStr)
        {
            this.source = source;
            this.token = token;
            this.invalidTokenStr = invalidTokenStr;
        }

        /// <summary>
        /// These properties query the live source rather than a snapshot, so CurrentChar may read
        /// further lines and NextChar throws when EOL reporting is off.
        /// </summary>
        public char CurrentChar
        {
            get { return source.GetCurrentChar(); }
        }
        
        public char NextChar
        {
            get { return source.PeekNextChar(); }
        }

        public int CurrentLineNum
        {
            get { return source.CurrentLineNum;}
        }

        public int CurrentLinePos
        {
            get {
                // Backs up by the characters consumed for the failed token: reading "abc" from
                // position 4 leaves the source at 7, which is reported as 4.
                return source.CurrentLinePos - InvalidTokenStr.Length;
            }
        }

        public string CurrentLineStr
        {
            get { return source.CurrentLineStr; }
        }

        public Token Token
        {
            get { return token;}
        }

        public string InvalidTokenStr
        {
            get { return invalidTokenStr; }
        }
    }

    public class Token
    {
        protected InputSource source;

        public int LineNumber { get; protected set; }
        public int LinePosition { get; protected set; }
        public string TokenStr { get; protected set; }
        public object TokenValue { get; protected set; }
        public AbstractTokenType TokenType { get; set; }
        public bool Valid { get; protected set; }

        private int NumOfCharsToParse;

        public Token(InputSource source)
        {
            this.source = source;
            LineNumber = source.CurrentLineNum;
            LinePosition = source.CurrentLinePos;
            Valid = true;

            NumOfCharsToParse = 1;

            //extract Token
            extract();
        }

        public Token(InputSource source, AbstractTokenType type, int numOfCharsToParse = 1)
        {
            this.source = source;
            LineNumber = source.CurrentLineNum;
            LinePosition = source.CurrentLinePos;
            Valid = true;
            TokenType = type;
            NumOfCharsToParse = numOfCharsToParse;
            //extract Token
            extract();
        }

        /// <summary>
        /// Default tokenizer will not generate any tokens instead of symbol tokens. This method 
        /// enable derived tokenizers to generate any token
        /// </summary>
        protected virtual void extract()
        {
            if (NumOfCharsToParse == 1)
            {
                // parse exact one char
                char c = source.ConsumeCurrentChar();
                TokenStr = c.ToString();
                TokenValue = TokenStr;
            }
            else
            {
                // consume NumOfCharsToParse chars
                StringBuilder sb = new StringBuilder();

                // A count of zero or less skips the loop and gives an empty TokenStr; at EOF each
                // consumed char is '\0'.
                for (int i = 0; i < NumOfCharsToParse; i++)
                {
                    sb.Append(source.ConsumeCurrentChar());
                }

                TokenStr = sb.ToString();
                TokenValue = TokenStr;
            }
        }

        public override string ToString()
        {
            return TokenStr;
        }
    
    }
}
