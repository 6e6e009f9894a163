/*
 * Quoted-string token delimited by double quotes.
 */
namespace GenericTokenizer.DefaultToken
{
    using _internal;
    public class DefaultTokenDoubleQuotedString : DefaultTokenQuotedString
    {
        public DefaultTokenDoubleQuotedString(InputSource source) : base(source, '"')
        {
            // Extraction runs here rather than in extract, because QuoteSymbol is set only after
            // the base Token constructor returns.
            extractInternal();
        }
        public DefaultTokenDoubleQuotedString(InputSource source, AbstractTokenType type)
            : base(source, type, '"')
        {
            extractInternal();
        }
    }
}
