namespace GenericTokenizer.DefaultToken
{
    /// <summary>
    /// This class is used so that individual tokenizer can check the current char is EOF or not.
    /// TokenStr is null
    /// </summary>
    public class TokenEOF : Token
    {
        public TokenEOF(InputSource source) : base(source)
        {
        }
        public TokenEOF(InputSource source, AbstractTokenType type) : base(source, type) { }

        /// <summary>
        /// Consumes nothing, so TokenStr stays null and the source position is unchanged.
        /// </summary>
        protected override void extract()
        {
        }
    }
}
