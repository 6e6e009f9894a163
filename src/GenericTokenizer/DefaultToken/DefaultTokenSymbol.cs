/*
 * Reads every character up to whitespace, a line end or EOF as one symbol, so "a+b" stays a single
 * token. TokenValue is the same string as TokenStr.
 */
using System;
using System.Linq;
using System.Text;

namespace GenericTokenizer.DefaultToken
{
    /// <summary>
    /// A default token that symbols name e.g. a,x,a2,cos,computeSomething.
    /// </summary>
    public class DefaultTokenSymbol : Token
    {
        public DefaultTokenSymbol(InputSource source) : base(source) { }

        public DefaultTokenSymbol(InputSource source, AbstractTokenType type) : base(source, type) { }

        protected override void extract()
        {	// varName as default
            StringBuilder sb = new StringBuilder();
            char c = source.GetCurrentChar();
            // Starting on whitespace or a line end consumes nothing and yields an empty TokenStr.
            while (!Char.IsWhiteSpace(c) && c != InputSource.EOL && c != InputSource.EOF)
            {
                sb.Append(source.ConsumeCurrentChar());
                c = source.GetCurrentChar();
            }
            TokenStr = sb.ToString();
            TokenValue = TokenStr;
        }
    }
}
