/*
 * Shared base for quoted-string tokens. Token's constructor calls extract before this class stores
 * QuoteSymbol, so extract is left empty here. Subclasses instead call extractInternal from their
 * own constructors, once the quote character is known. extractInternal consumes an opening quote,
 * the text, and the matching closing quote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GenericTokenizer.DefaultToken._internal
{
    /// <summary>
    /// Extracts the string value enclosed by the quoteSymbol
    /// </summary>
    public class DefaultTokenQuotedString : Token
    {
        public char QuoteSymbol { get; protected set; }
        internal DefaultTokenQuotedString(InputSource source, char quoteSymbol) : base(source)
        {
            QuoteSymbol = quoteSymbol;
        }
        internal DefaultTokenQuotedString(InputSource source, AbstractTokenType type, char quoteSymbol)
            : base(source, type) {
            QuoteSymbol = quoteSymbol;
        }

        protected override void extract()
        {
        }

        /// <summary>
        /// Has to be called at the end of inheriting subclass constructor.
        /// When using: If valid, TokenValue is without contained quote-symbols [ex: 'Fff'-> Fff,  "ffaf" -> ffaf  ]
        /// </summary>
        protected void extractInternal()
        {
            StringBuilder sb = new StringBuilder();

            if (source.GetCurrentChar() == QuoteSymbol)
            {
                sb.Append(source.ConsumeCurrentChar());
                char current = source.GetCurrentChar();

                // There is no escape handling: the first matching quote ends the string. A line
                // end or EOF before that quote throws, so strings cannot span lines when EOL is
                // reported.
                while (current != InputSource.EOF && 
                    current != InputSource.EOL && current != QuoteSymbol)
                {
                    sb.Append(source.ConsumeCurrentChar());
                    current = source.GetCurrentChar();
                }

                if (current == QuoteSymbol)
                {
                    sb.Append(source.ConsumeCurrentChar());
                    // For example, "ab" in quotes gives a TokenStr that includes both quotes and a
                    // TokenValue of ab; an empty pair of quotes gives an empty TokenValue.
                    TokenStr = sb.ToString();
                    sb.Remove(0, 1); //remove leading quote-symbol
                    if (sb.Length > 0)
                    {   // remove trailing
                        sb.Remove(sb.Length - 1, 1);
                    }
                    TokenValue = sb.ToString();
                }
                else
                {
                    Valid = false;
                    throw new TokenizerException(source, this, sb.ToString());
                }
            }
            else
            {
                // With no opening quote, nothing is consumed and the exception carries an empty
                // string.
                Valid = false;
                throw new TokenizerException(source, this, sb.ToString());
            }
        }
    }
}
