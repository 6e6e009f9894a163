/*
 * Runs a console test program that checks how InputSource reads text files, both character by
 * character and line by line, and returns the harness result as the process exit code. Each
 * character case walks a file with GetCurrentChar, PeekNextChar (only when end-of-line reporting
 * is on) and ConsumeCurrentChar, comparing against an expected sequence that ends with '\x00'. The
 * line case consumes the whole file and checks each string raised by the NextLineProcessingStart
 * event. Both kinds load their file through SourceTestCase.LoadTestFile, which ends the process if
 * the file cannot be opened.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using GenericTokenizer;

using SunTestEnvLib;

namespace SourceTest
{
    class Program
    {
        /// <summary>
        /// The integer from RunAllTestCases becomes the exit code, so callers such as scripts can
        /// detect failures.
        /// </summary>
        static int Main(string[] args)
        {
            ITestEnvCtx testEnvCtx = SunTestEnv.CreateConsoleDefault("01_SourceTest");

            // Each case's RunTestCase method is registered as a delegate under its display name;
            // character cases are added before line cases.
            foreach (var t in new SourceCharacterBaseTests())
            {
                testEnvCtx.AddTestCase(t.RunTestCase, t.TestCaseName);
            }

            foreach (var t in new SourceLineBaseTests())
            {
                testEnvCtx.AddTestCase(t.RunTestCase, t.TestCaseName);
            }

            return testEnvCtx.RunAllTestCases();
        }
    }

    class SourceCharacterBaseTests : IEnumerable<SourceCharacterTestCase>
    {
        /// <summary>
        /// With EOL = true the newline '\x0A' characters appear in the expected sequence, and with
        /// EOL = false they are absent. Every sequence ends with '\x00', which the source returns
        /// once input is exhausted and which the loop counts as a processed character. For example,
        /// an empty file expects just { '\x00' }, which gives exactly one loop pass.
        /// </summary>
        private static readonly IList<SourceCharacterTestCase> TestCaseInstances = new System.Collections.ObjectModel.ReadOnlyCollection<SourceCharacterTestCase>(
            new SourceCharacterTestCase[]
            {
                new SourceCharacterTestCase("Character Test Basic 1 (EOL = true)"      , "Test1.txt"              , true,  new char[] { '1', '2', '\x0A', '3', '.', '1', '4', '\x0A', '\x0A', '/', ' ', '*', '\x0A', '\x0A', '\x0A', 'w', '\x09', '.', '\x0A', '\x00' }),
                new SourceCharacterTestCase("Character Test Basic 1 (EOL = false)"     , "Test1.txt"              , false, new char[] { '1', '2', '3', '.', '1', '4', '/', ' ', '*', 'w', '\x09', '.', '\x00' }),
                new SourceCharacterTestCase("Character Test Empty lines (EOL = true)"  , "Test2_EmptyLines.txt"   , true,  new char[] { '\x0A', '\x0A', '\x00' }),
                new SourceCharacterTestCase("Character Test Empty lines (EOL = false)" , "Test2_EmptyLines.txt"   , false, new char[] { '\x00' }),
                new SourceCharacterTestCase("Character Test Empty file (EOL = true)"   , "Test3_EmptyFile.txt"    , true,  new char[] { '\x00' }),
                new SourceCharacterTestCase("Character Test Empty file (EOL = false)"  , "Test3_EmptyFile.txt"    , false, new char[] { '\x00' })
            });

        public IEnumerator<SourceCharacterTestCase> GetEnumerator()
        {
            return TestCaseInstances.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return TestCaseInstances.GetEnumerator();
        }
    }

    class SourceCharacterTestCase : SourceTestCase
    {
        private char[] expectedCharacters;

        public SourceCharacterTestCase(string testCaseName, string testFileName, bool reportEndOfLine, char[] expChars)
        : base(testCaseName, testFileName, reportEndOfLine)
        {
            // The array is copied so that later changes to the caller's array do not alter the
            // expectations.
            this.expectedCharacters = new char[expChars.Length];
            Array.Copy(expChars, this.expectedCharacters, expChars.Length);
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<char> GetExpectedCharacters()
        {
            return Array.AsReadOnly(this.expectedCharacters);
        }

        public char GetExpectedCharacter(int pos)
        {
            return this.expectedCharacters[pos];
        }

        public int GetExpectedLength()
        {
            return this.expectedCharacters.Length;
        }

        /// <summary>
        /// Each pass checks the current character, optionally the peeked one, and then the consumed
        /// one at the same index pos, so both reads must agree before the source advances.
        /// </summary>
        public void RunTestCase(TestCaseCtx ctx)
        {
            int pos = 0;
            char s;

            InputSource source;
            LoadTestFile(out source);

            do
            {
                s = source.GetCurrentChar();
                // On a mismatch the actual character is printed, with '\x00' shown as EOF and
                // newline shown as \n for readability.
                if (!ctx.AssertEqual(s, this.GetExpectedCharacter(pos), ""))
                {
                    Console.Out.Write(" - failed at pos {0} (2): ", pos);
                    switch (s)
                    {
                        case '\x00':
                            Console.WriteLine("EOF");
                            break;

                        case '\n':
                            Console.WriteLine(@"\n");
                            break;

                        default:
                            Console.WriteLine(s);
                            break;
                    }
                }

                // The expected peek value is the next array element, or '\x00' at the last index.
                // For example, at pos 0 of Test1.txt with EOL = true the peek must return '2'.
                if (this.ReportEndOfLine)
                {
                    char nChar = source.PeekNextChar();
                    char expChar = pos < this.GetExpectedLength() - 1 ? this.GetExpectedCharacter(pos + 1) : '\x00';
                    ctx.AssertEqual(nChar, expChar, String.Format("Peek char at pos {0}", pos));
                }

                // ConsumeCurrentChar must return the same character that GetCurrentChar just
                // reported, and then advance.
                s = source.ConsumeCurrentChar();
                if (!ctx.AssertEqual(s, this.GetExpectedCharacter(pos), ""))
                {
                    Console.Out.Write(" - failed at pos {0} (2): ", pos);
                    switch (s)
                    {
                        case '\x00':
                            Console.WriteLine("EOF");
                            break;

                        case '\n':
                            Console.WriteLine(@"\n");
                            break;

                        default:
                            Console.WriteLine(s);
                            break;
                    }
                }

                ++pos;
            } while (s != '\x00');

            // After the terminating '\x00' has been consumed, pos equals the number of characters
            // including the terminator. A source that reaches '\x00' too early or too late fails
            // here even if every compared character matched.
            ctx.AssertEqual(pos, this.GetExpectedLength(), "Processed chars");
        }
    }

    class SourceLineBaseTests : IEnumerable<SourceLineTestCase>
    {
        /// <summary>
        /// These lines are Test1.txt split at each '\x0A' in the matching character case: "12",
        /// "3.14", then one empty line, then "/ *", then two empty lines, then "w\t.", giving seven
        /// lines for seven newlines.
        /// </summary>
        private static readonly IList<SourceLineTestCase> TestCaseInstances = new System.Collections.ObjectModel.ReadOnlyCollection<SourceLineTestCase>(
            new SourceLineTestCase[]
            {
                new SourceLineTestCase("Line Test 1 (EOL = true)", "Test1.txt", true, new string[] { "12", "3.14", "", "/ *", "", "", "w\t." }),
            });

        public IEnumerator<SourceLineTestCase> GetEnumerator()
        {
            return TestCaseInstances.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return TestCaseInstances.GetEnumerator();
        }
    }

    class SourceLineTestCase : SourceTestCase
    {
        private string[] expectedLines;
        private int currentLine;
        /// <summary>
        /// Kept as a field because the event handler has no other way to reach the context; it is
        /// assigned at the start of RunTestCase.
        /// </summary>
        private TestCaseCtx testCaseCtx;

        public SourceLineTestCase(string testCaseName, string testFileName, bool reportEndOfLine, string[] expLines)
        : base(testCaseName, testFileName, reportEndOfLine)
        {
            this.expectedLines = new string[expLines.Length];
            Array.Copy(expLines, this.expectedLines, expLines.Length);
            this.testCaseCtx = null;
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<string> GetExpectedLines()
        {
            return Array.AsReadOnly(this.expectedLines);
        }

        public string GetExpectedLine(int pos)
        {
            return this.expectedLines[pos];
        }

        public int GetExpectedLength()
        {
            return this.expectedLines.Length;
        }

        public void RunTestCase(TestCaseCtx ctx)
        {
            this.testCaseCtx = ctx;

            InputSource source;
            LoadTestFile(out source);

            this.currentLine = 0;
            // The handler is subscribed before any character is consumed, so every line event
            // raised during the loop is checked and counted.
            source.NextLineProcessingStart += Source_NextLineProcessingStart;

            currentLine = 0;
            char s;
            do
            {
                s = source.ConsumeCurrentChar();
            } while (s != '\x00');

            // currentLine counts the handler invocations, so this assertion catches missing line
            // events. An extra event would already have indexed past expectedLines inside the
            // handler.
            ctx.AssertEqual(this.currentLine, this.GetExpectedLength(), "Processed lines");
        }

        /// <summary>
        /// Compares the reported line text with the expected line at the running index, then
        /// advances the index for the next event.
        /// </summary>
        private void Source_NextLineProcessingStart(object sender, NextLineEventArgs e)
        {
            this.testCaseCtx.AssertEqual(e.LineStr, this.GetExpectedLine(this.currentLine), "");
            ++this.currentLine;
        }
    }

    /// <summary>
    /// Holds the name, file and end-of-line flag shared by both test kinds, and provides file
    /// loading.
    /// </summary>
    class SourceTestCase
    {
        public string TestCaseName { get; private set; }

        public string TestFileName { get; private set; }

        public bool ReportEndOfLine { get; private set; }

        public SourceTestCase(string testCaseName, string testFileName, bool reportEndOfLine)
        {
            this.TestCaseName = testCaseName;
            this.TestFileName = testFileName;
            this.ReportEndOfLine = reportEndOfLine;
        }

        /// <summary>
        /// The path resolves to TestFiles/01_SourceTestSimple/&lt;TestFileName&gt; under the
        /// current directory, for example TestFiles/01_SourceTestSimple/Test1.txt. Any exception
        /// from CreateFromFile prints the path and stack trace and then exits with -1, so callers
        /// only continue when source was created.
        /// </summary>
        protected void LoadTestFile(out InputSource source)
        {
            source = null;

            string filePath = Path.Combine(Environment.CurrentDirectory, "TestFiles", "01_SourceTestSimple", this.TestFileName);
            try
            {
                source = InputSource.CreateFromFile(filePath, this.ReportEndOfLine);
            }
            catch (Exception ex)
            {
                Console.WriteLine("FATAL ERROR: Cannot find file " + filePath + Environment.NewLine + ex.StackTrace);
                // Blocks until a console line is entered so the error stays visible before the
                // process exits.
                Console.In.ReadLine();
                Environment.Exit(-1);
            }
        }
    }
}
