using System;
using System.IO;

namespace GenericTokenizer
{
    /// <summary>
    /// The InputSource class reads an input (e.g. a file or other stream) and
    /// provides position information and single character access to a Tokenizer
    /// object.
    /// </summary>
    public class InputSource
    {
        private StreamReader reader = null;
        private String currentLineString = null;
        private String nextLineString = null;
        private int currentLinePos;
        private int currentLineNumber;
        private bool reportEndOfLine;

        public event EventHandler<NextLineEventArgs> NextLineProcessingStart;

        public const char EOF = '\0';
        public const char EOL = '\n';

        #region Constructor

        /// <summary>
        /// Basic constructor is made private to ensure proper initialization
        /// via CreateFromFile or CreateFromString
        /// </summary>
        private InputSource() {}

        /// <summary>
        /// Create an InputSource by opening a new file
        /// </summary>
        public static InputSource CreateFromFile(string filePathName, bool reportEndOfLine = true)
        {
            var source = new InputSource();

            source.reader = new StreamReader(filePathName);

            source.reportEndOfLine = reportEndOfLine;
            // -1 means nothing has been read yet; the first GetCurrentChar or PeekNextChar reads
            // the first two lines.
            source.currentLinePos = -1;
            source.currentLineString = null;
            source.nextLineString = null;
            source.currentLineNumber = 0;

            return source;
        }

        /// <summary>
        /// Create an InputSource by interpreting an existing string
        /// </summary>
        public static InputSource CreateFromString(string str, bool reportEndOfLine = true)
        {
            var source = new InputSource();
            var memStream = new MemoryStream();
            var stringWriter = new StreamWriter(memStream);
            stringWriter.Write(str);
            // Flushing pushes the written bytes into the stream, and rewinding lets the reader
            // start at the first byte; without either the reader sees no text.
            stringWriter.Flush();
            memStream.Position = 0;
            source.reader = new StreamReader(memStream);
            source.reportEndOfLine = reportEndOfLine;
            source.currentLinePos = -1;
            source.currentLineString = null;
            source.nextLineString = null;
            source.currentLineNumber = 0;

            return source;
        }

        #endregion

        /// <summary>
        /// Read current line and following line at usage
        /// </summary>
        private void ReadLine()
        {
            // Both null means first use or just after Reset; at EOF the reader keeps returning
            // null, so taking this branch again changes nothing.
            if (currentLineString == null && nextLineString == null)
            {
                // first usage
                currentLineString = reader.ReadLine();
                nextLineString = reader.ReadLine();
            }
            else
            {
                // One line is kept in advance so PeekNextChar can look at the start of the next
                // line.
                currentLineString = nextLineString; //move to next line
                nextLineString = reader.ReadLine();
            }
            currentLinePos = 0;
            // Counts up even when the end is reached, so after the last line CurrentLineNum is one
            // past it; the event fires only for real lines.
            currentLineNumber++;
            if (currentLineString != null)
            {
                //notify listeners only if not in the state
                //of initializing/ finished/ using next line String
                var args = new NextLineEventArgs()
                {
                    LineStr = currentLineString,
                    LineNumber = currentLineNumber
                };
                OnNextLineProcessing(args);
            }
        }

        public char GetCurrentChar()
        {
            if (currentLinePos == -1)
                ReadLine();
            
            // check if EOF
            if (IsEOF()) return EOF;

            // skip empty lines
            while (IsEOL())
            {
                // return end of line character
                if (reportEndOfLine) return EOL;
                // Without EOL reporting, line ends and empty lines are skipped, so the last char
                // of one line is followed directly by the first char of the next.
                ReadLine();

                if (IsEOF()) return EOF;
            }

            // preventing to pass line limit
            if (currentLinePos + 1 > currentLineString.Length) { ReadLine(); }

            if (IsEOF()) return EOF;

            // The freshly read line may itself be empty.
            while (IsEOL())
            {
                if (reportEndOfLine) return EOL;
                ReadLine();

                if (IsEOF()) return EOF;
            }

            // returning current char
            return currentLineString[currentLinePos];
        }


        /// <summary>
        /// No bounds check; the next GetCurrentChar handles running past the line end.
        /// </summary>
        public void MoveToNextChar()
        {
            this.currentLinePos++;
        }

        /// <summary>
        /// Returns the current character in the input stream and moves position to next character in
        /// one operation. If the EOF is reached, repeated calls return the EOF character.
        /// </summary>
        /// <returns>The current char in the stream</returns>
        public char ConsumeCurrentChar()
        {
            // At EOF the position still advances, but IsEOF is checked first, so EOF keeps being
            // returned.
            char c = GetCurrentChar();
            MoveToNextChar();
            return c;
        }

        /// <summary>
        /// Return the next character in the stream and return '\0' at EOF. Fails when
        /// EOL is not enabled.
        /// </summary>
        public char PeekNextChar()
        {
            if (!reportEndOfLine) throw new InvalidOperationException("Peek() not supported if EOL reporting is disabled");
            if (currentLinePos == -1) ReadLine();       

            //check if EOF
            if (this.IsEOF()) return EOF;

            // last char of the line
            if (currentLinePos + 1 == this.currentLineString.Length)
            {
                return EOL;
            }

            // at the line end: look into the following line
            if (currentLinePos >= this.currentLineString.Length)
            {
                // At the line end the next char comes from the look-ahead line; an empty next line
                // yields EOL.
                if (nextLineString == null) return EOF;
                if (nextLineString.Length == 0) return EOL;
                return nextLineString[0];
            }

            return currentLineString[currentLinePos + 1];

        }

        /// <summary>
        /// checks, whether end of line is reached
        /// </summary>
        /// <returns></returns>
        public bool IsEOL()
        {
            // Call only when IsEOF is false; with a null current line, reading Length throws
            // NullReferenceException.
            return currentLinePos == currentLineString.Length;
        }

        /// <summary>
        /// Checks, whether we've reached the end of the file.
        /// </summary>
        public bool IsEOF()
        {
            return currentLineString == null;
        }

        /// <summary>
        /// Resets the input source to its initial state
        /// </summary>
        public void Reset()
        {
            // Buffered data is dropped before seeking, otherwise the reader would return stale
            // characters; the stream must support seeking.
            this.reader.DiscardBufferedData();
            this.reader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin );
            // -1 makes the next access re-read the first two lines as on first use.
            this.currentLinePos = -1;
            this.currentLineString = null;
            this.nextLineString = null;
            this.currentLineNumber = 0;
        }

        /// <summary>
        /// Close the input source
        /// </summary>
        public void Close()
        {
            this.reader.Close();
        }

        /// <summary>
        /// Method to trigger event of new line processing
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNextLineProcessing(NextLineEventArgs e)
        {
            // Copying to a local keeps an unsubscribe between the null check and the call from
            // causing a NullReferenceException.
            EventHandler<NextLineEventArgs> handler = NextLineProcessingStart;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #region Properties
        /// <summary>
        /// Returns the current line number in the input stream.
        /// </summary>
        public int CurrentLineNum
        {
            // 0 before the first read, then 1-based.
            get { return currentLineNumber; }
        }

        /// <summary>
        /// Returns the current position in line
        /// </summary>
        public int CurrentLinePos
        {
            get { return currentLinePos; }
        }

        /// <summary>
        /// Returns the string of the line we're currently in.  Useful for reporting
        /// tokenizer error messages.
        /// </summary>
        public String CurrentLineStr
        {
            get { return currentLineString; }
        }
        #endregion
    }

    /// <summary>
    /// Arguments of the event, that is triggered at the beginning of processing a new line
    /// </summary>
    public class NextLineEventArgs : EventArgs
    {
        public string LineStr { get; set; }
        public int LineNumber { get; set; }
    }

}
