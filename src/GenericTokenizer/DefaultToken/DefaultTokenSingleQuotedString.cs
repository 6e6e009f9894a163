namespace GenericTokenizer.DefaultToken
{
    using _internal;
    public class DefaultTokenSingleQuotedString : DefaultTokenQuotedString
    {
        public DefaultTokenSingleQuotedString(InputSource source) : base(source, '\'')
        {
            // Extraction runs here, after all base constructors have finished, not from a base
            // constructor.
            extractInternal();
        }
        public DefaultTokenSingleQuotedString(InputSource source, AbstractTokenType type)
            : base(source, type, '\'')
        {
            extractInternal();
        }
    }
}
