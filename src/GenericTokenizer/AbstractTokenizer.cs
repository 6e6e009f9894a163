/*
 * Base for tokenizers that read characters from a shared InputSource.
 */
using System;

namespace GenericTokenizer
{
    public abstract class AbstractTokenizer
    {
        protected InputSource source;

        public abstract Token ProcessToken();
        public abstract Token GetCurrentToken();

        public AbstractTokenizer(InputSource sourcefile)
        {
            source = sourcefile;
        }

        protected void SkipWhiteSpaces() 
        {
            // Line ends ('\n') count as whitespace and are skipped too; EOF reads as '\0' and ends
            // the loop.
            for (char c = source.GetCurrentChar(); Char.IsWhiteSpace(c) && !source.IsEOF(); c = source.GetCurrentChar()) source.ConsumeCurrentChar();
        }
    }
}
