using System;
using System.Collections.Generic;
using System.Text;

namespace GenericTokenizer.Util
{
    /// <summary>
    /// Utility StringDelimiter class to split strings in customized tokens (strings) according to the delimiter list 
    /// </summary>
    public class StringDelimiter
    {
        /// <summary>
        /// Owned by this instance and opened in the constructor; Close releases the file.
        /// </summary>
        private readonly InputSource source;
        // delimiter characters list
        private List<char> delimiterList;

        //arguments of the pending new line events, in line order
        private readonly Queue<NextLineEventArgs> pendingNewLineEvents = new Queue<NextLineEventArgs>();

        //indicates, that we are to process the first line currently, 
        //so no new line event should be triggered, only LineProcessingStart
        private bool waitingFirstLine;

        //constructor param
        private readonly bool reportEndOfLine;
        public bool ReportEndOfLine { get { return reportEndOfLine; } }

        public event EventHandler<NextLineEventArgs> NextLineProcessingStart;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringDelimiter"/> class and loads the specified filePathName.
        /// The default delimiter is TAB or SPACE. 
        /// </summary>
        /// <param name="filePathName">Path and Name of the file to initialize</param>
        /// <param name="reportEol">Should EOL reported as delimiter?</param>
        public StringDelimiter(String filePathName, bool reportEol)
        {
            // Set before the handler is attached, because the handler reads this flag when the
            // first line event arrives.
            waitingFirstLine = true;
            reportEndOfLine = reportEol;
            source = InputSource.CreateFromFile(filePathName);
            source.NextLineProcessingStart += Source_NextLineProcessingStart;
            delimiterList = new List<char> { '\t', ' ' };
            // When EOL is not reported, '\n' separates symbols like any other delimiter.
            // SetDelimiterByList enforces the same rule for custom lists.
            if (!reportEol)
            {
                delimiterList.Add('\n');
            }
        }

        /// <summary>
        /// Sets the delimiter from a given list
        /// </summary>
        /// <param name="delimiter">List of chars to use as delimiter</param>
        public void SetDelimiterByList(List<char> delimiter)
        {
            //check for report EOL
            if (ReportEndOfLine && delimiter.Contains('\n'))
            {
                // The list must contain '\n' exactly when EOL is not reported. Otherwise
                // SkipDelimiter would swallow a reported line end.
                throw new ArgumentException("If EOL is reported, the EOL character must not be used as delimiter.");
            }
            if (!ReportEndOfLine && !delimiter.Contains('\n'))
            {
                // Without '\n' here, a line end would be read into a symbol.
                throw new ArgumentException("If EOL is not reported, the EOL character must be used as delimiter.");
            }
            // The list is kept as given, so later changes the caller makes to it change what
            // counts as a delimiter.
            delimiterList = delimiter;
        }

        /// <summary>
        /// Gets a value indicating whether the end of file is reached and no more symbols are available.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if finished; otherwise, <c>false</c>.
        /// </returns>
        public bool IsFinished()
        {
            return source.IsEOF();
        }

        /// <summary>
        /// Gets the next complete syllable (symbol) from the specified filePathName and returns it as string
        /// </summary>
        /// <returns>Next string wrapped by the delimiter, empty if no more chars ahead</returns>
        public String GetNextSymbol()
        {
            //create return string builder
            StringBuilder sb = new StringBuilder();
            
            //process new lines
            ProcessPendingNewLineEvent();
            //empty at EOF
            if (!waitingFirstLine && source.IsEOF())
                return string.Empty;
            //skip delimiters at beginning
            this.SkipDelimiter();
            // Skipping may have crossed into new lines. Their events are raised here, before the
            // first symbol of the new line is returned.
            ProcessPendingNewLineEvent();
            // A reported line end comes back as the one-char symbol "\n".
            if (ReportEndOfLine && source.GetCurrentChar() == InputSource.EOL)
            {
                source.ConsumeCurrentChar();
                // When the line end is the last char, the EOF behind it is consumed too, so the
                // caller's IsFinished check ends its loop after this symbol.
                if (source.PeekNextChar() == InputSource.EOF)
                {
                    source.ConsumeCurrentChar();
                }
                return sb.Append(InputSource.EOL).ToString();
            }
            
            // The first char is taken before the loop; an empty string from here on marks the end
            // (see IsSymbolEOF).
            char c = source.ConsumeCurrentChar();

            //EOF found?
            if (source.IsEOF())
            {
                return string.Empty;
            }

            // create string until delimiter found or EOL reported and occured
            while (!IsDelimiter(c))
            {
                //process next character
                sb.Append(c);
                // Stop before the line end so it stays current and is returned as its own symbol
                // by the next call.
                if (ReportEndOfLine && source.GetCurrentChar() == InputSource.EOL)
                {
                    break;
                }
                c = source.ConsumeCurrentChar();
            }

            //move to next position(s)
            this.SkipDelimiter();

            return sb.ToString();
        }

        /// <summary>
        /// Closes the file
        /// </summary>
        public void Close()
        {
            source.Close();
        }

        /// <summary>
        /// Gets a value indicating whether the specified String ist empty. (end of file reached)
        /// </summary>
        /// <returns>True if EOF is reached</returns>
        public Boolean IsSymbolEOF(String s)
        {
            // Any empty string counts as the end. A null argument throws.
            return s.Equals(string.Empty);
        }

        /// <summary>
        /// Skips the delimiter to get directly to the next symbol
        /// </summary>
        private void SkipDelimiter()
        {
            char c = source.GetCurrentChar();

            // The EOF check ends the loop at the end of input, whatever the current char is.
            while (IsDelimiter(c) && !source.IsEOF())
            {
                source.ConsumeCurrentChar();
                c = source.GetCurrentChar();
            };
        }

        /// <summary>
        /// Gets a value indicating whether the given char is a delimiter
        /// </summary>
        /// <returns>True if the given char is delimiter</returns>
        private Boolean IsDelimiter(char c)
        {
            return delimiterList.Contains(c);
        }

        /// <summary>
        /// Processes the pending calls of new line event
        /// </summary>
        private void ProcessPendingNewLineEvent()
        {
            // Several lines, such as empty ones, can be crossed in one skip. The queue raises
            // their events in line order.
            while (pendingNewLineEvents.Count > 0)
            {
                //new line event
                OnNextLineProcessing(pendingNewLineEvents.Dequeue());
            }
        }

        /// <summary>
        /// Method to trigger event of new line processing
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNextLineProcessing(NextLineEventArgs e)
        {
            // Copied to a local so a handler removed after the null check cannot leave a null
            // delegate to call.
            EventHandler<NextLineEventArgs> handler = NextLineProcessingStart;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Method to handle event triggering of new line in input source
        /// </summary>
        private void Source_NextLineProcessingStart(object sender, NextLineEventArgs e)
        {
            // Only the first line's event is raised at once. Later lines are reached while
            // trailing delimiters are skipped at the end of GetNextSymbol. Raising their events
            // there would announce line N+1 before the caller has the last symbol of line N, so
            // they wait in the queue.
            if(waitingFirstLine)
            {
                //just critically wait for the first line and 
                //provide opportunity to addedd event handlers to register
                waitingFirstLine = false;

                //propagating the event even in the first line case, as the user needs to know, that currently
                //a new line is processing
                OnNextLineProcessing(e);
                return;
            }
            //set pending
            pendingNewLineEvents.Enqueue(e);
        }

        /// <summary>
        /// Gets the 1-based current line number.
        /// </summary>
        public int CurrentLineNum
        {
            get
            {
                return source.CurrentLineNum;
            }
        }

        /// <summary>
        /// Gets the 0-based current position in line number.
        /// </summary>
        public int CurrentLinePos
        {
            get
            {
                return source.CurrentLinePos;
            }
        }

        /// <summary>
        /// Gets the string of the current line.
        /// </summary>
        public string CurrentLineStr
        {
            get
            {
                return source.CurrentLineStr;
            }
        }
    }
}
