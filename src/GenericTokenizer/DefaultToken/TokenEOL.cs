namespace GenericTokenizer.DefaultToken
{
    /// <summary>
    /// This class is used so that individual tokenizer can check for EOL.
    /// Note: the '\r' of Windows line ends is skipped by the StreamReader, so there is no need to regard it.
    /// </summary>
    public class TokenEOL : Token
    {
        public TokenEOL(InputSource source) : base(source)
        {
        }
        public TokenEOL(InputSource source, AbstractTokenType type) : base(source, type) { }

        protected override void extract()
        {
            // Consuming the reported '\n' moves the position past the line end, so the next
            // GetCurrentChar reads the following line.
            source.ConsumeCurrentChar();
        }
    }
}
