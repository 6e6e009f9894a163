/*
 * Runs a console test suite for StringDelimiter. A fixed list of cases each names an input file,
 * says whether end-of-line symbols are reported, gives the symbols expected in order and may carry
 * a hook that changes the delimiter set. Main registers every case with a SunTestEnv console
 * context and returns the outcome of running them all. Each case opens its file under
 * TestFiles/02_StringDelimiterTest in the current directory, reads symbols until the delimiter
 * reports it is finished, compares each with the expected array and then checks how many symbols
 * were processed.
 */
using GenericTokenizer.Util;
using SunTestEnvLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.IO;

namespace _02_StringDelimiterTest
{
    class Program
    {
        static int Main(string[] args)
        {
            // The string given here names the context created for this test program.
            ITestEnvCtx testCtx = SunTestEnv.CreateConsoleDefault("02_StringDelimiterTest");

            var testCasesInstances = new StringDelimiterTests();
            // Cases come from a read-only static list, so they are registered, and presumably run,
            // in the order they appear in that array.
            foreach (var test_case in testCasesInstances)
                testCtx.AddTestCase(test_case.RunTestCase, test_case.TestCaseName);

            // The process exit code is whatever RunAllTestCases returns for the whole suite.
            return testCtx.RunAllTestCases();
        }
    }

    /// <summary>
    /// One test case: a file plus the exact symbol sequence StringDelimiter must produce from it.
    /// RunTestCase is the method handed to the test context.
    /// </summary>
    class StringDelimiterTestCase
    {
        public string TestCaseName { get; private set; }
        public string TestFileName { get; private set; }
        public bool ReportEOL { get; private set; }
        /// <summary>
        /// Private copy of the expected symbols, indexed by position in the read loop.
        /// </summary>
        private string[] expectedSymbols = null;
        private Action<StringDelimiter> preTestCaseHook = null;

        public StringDelimiterTestCase(string testCaseName,
                                       string testFileName,
                                       bool reportEol,
                                       string[] expSymbols,
                                       Action<StringDelimiter> preHook)
        {
            this.TestCaseName = testCaseName;
            this.TestFileName = testFileName;
            this.preTestCaseHook = preHook;
            this.ReportEOL = reportEol;

            // Copying means later edits to the caller's array cannot change what this case
            // expects. A null expSymbols throws here, during static list construction.
            expectedSymbols = new string[expSymbols.Length];
            Array.Copy(expSymbols, expectedSymbols, expSymbols.Length);
        }

        /// <summary>
        /// Any exception from the StringDelimiter constructor is reported as a missing file. The
        /// run then waits for a line of input and ends the whole process with code -1, so no later
        /// case runs.
        /// </summary>
        private void LoadTestFile(out StringDelimiter strDelimiter)
        {
            strDelimiter = null;
            var testFilePath = Path.Combine(Environment.CurrentDirectory,
                                            "TestFiles", "02_StringDelimiterTest", this.TestFileName);
            try
            {
                strDelimiter = new StringDelimiter(testFilePath, ReportEOL);
            }
            catch (Exception e)
            {
                Console.WriteLine("FATAL ERROR: Cannot find file " + testFilePath + Environment.NewLine + e.StackTrace);
                // Blocks until Enter is pressed, keeping the message visible before the process
                // exits.
                Console.In.ReadLine();
                Environment.Exit(-1);
            }
        }

        public void RunTestCase(SunTestEnvLib.TestCaseCtx ctx)
        {
            int symbIndex = 0;
            string symbol;

            LoadTestFile(out StringDelimiter strDelimiter);

            // The hook runs after the file is opened but before the first GetNextSymbol, so a
            // replaced delimiter list applies to the whole file.
            if (preTestCaseHook != null)
                preTestCaseHook(strDelimiter);

            // The do-while always makes at least one GetNextSymbol call. symbIndex advances on
            // every iteration, including one whose symbol is EOF and so skips the comparison. If
            // the file yields more non-EOF symbols than expected, expectedSymbols[symbIndex]
            // throws IndexOutOfRangeException.
            do
            {
                symbol = strDelimiter.GetNextSymbol();
                if (!strDelimiter.IsSymbolEOF(symbol))
                    if (!ctx.AssertEqual(symbol, expectedSymbols[symbIndex], ""))
                    {
                        // A mismatch does not stop the loop. The failing position is printed,
                        // followed by the actual symbol.
                        Console.Out.Write(" - failed at pos {0} : ", symbIndex);
                        Console.WriteLine(symbol);
                    }
                symbIndex++;
            }
            while (!strDelimiter.IsFinished());
            // Close is reached only when the loop ends normally.
            strDelimiter.Close();

            // Compares the number of loop iterations with the expected length, so missing or
            // surplus symbols fail even when every compared symbol matched.
            ctx.AssertEqual(symbIndex, expectedSymbols.Length, "Processed symbols");
        }
    }

    /// <summary>
    /// Supplies the fixed set of cases. Each input file appears twice: once with ReportEOL false
    /// and once with it true, where "\n" symbols appear among the expected ones.
    /// </summary>
    class StringDelimiterTests : IEnumerable<StringDelimiterTestCase>
    {
        /// <summary>
        /// A single shared static instance wrapped in ReadOnlyCollection, so the case list cannot
        /// be changed through this field.
        /// </summary>
        private static readonly IList<StringDelimiterTestCase> TestCaseInstances =
                                     new ReadOnlyCollection<StringDelimiterTestCase>(
                                         new[]
                                         {
                                              new StringDelimiterTestCase("StringDelimiterTest1",
                                                                          "StringDelimiterTest1.txt",
                                                                          false,
                                                                          new string[] {"abs", "1", "2349",
                                                                                        "1234567890", "asd", "0"},
                                                                          null),
                                              new StringDelimiterTestCase("StringDelimiterTest1 + EOL",
                                                                          "StringDelimiterTest1.txt",
                                                                          true,
                                                                          new string[] {"abs", "1", "2349", "\n",
                                                                                        "1234567890", "\n",
                                                                                        "asd", "0", "\n"},
                                                                          null),
                                              new StringDelimiterTestCase("StringDelimiterTest2",
                                                                          "StringDelimiterTest2.txt",
                                                                          false,
                                                                          new string[] {"3.14", "sun", "1",
                                                                                              "23", "456789"},
                                                                          strDelimiter => {
                                                                              // With ReportEOL off, '\n' is part of the
                                                                              // replacement delimiter list alongside tab, comma
                                                                              // and '\0'.
                                                                              List<char> new_delimiter = new List<char> {'\n', '\t', ',', '\0'};
                                                                              strDelimiter.SetDelimiterByList(new_delimiter);
                                                                          }),
                                              new StringDelimiterTestCase("StringDelimiterTest2 + EOL",
                                                                          "StringDelimiterTest2.txt",
                                                                          true,
                                                                          new string[] {"\n", "\n", "3.14", "sun", "\n", "\n",
                                                                                              "1", "23", "456789", "\n",
                                                                                        "\n"},
                                                                          strDelimiter => {
                                                                              // The list for the EOL variant leaves out '\n', and
                                                                              // this case expects "\n" symbols, including leading
                                                                              // and consecutive ones.
                                                                              List<char> new_delimiter = new List<char> {'\t', ',', '\0'};
                                                                              strDelimiter.SetDelimiterByList(new_delimiter);
                                                                          }),
                                              new StringDelimiterTestCase("StringDelimiterTest3",
                                                                          "StringDelimiterTest3.txt",
                                                                          false,
                                                                          new string[] {"//", "one-line", "comment",
                                                                                        "/*", "comment", "*/",
                                                                                        "public", "bool", "IsFinished()",
                                                                                        "{", "return", "source.isEOF();",
                                                                                        "}"},
                                                                          null),
                                              new StringDelimiterTestCase("StringDelimiterTest3 + EOL",
                                                                          "StringDelimiterTest3.txt",
                                                                          true,
                                                                          new string[] {"//", "one-line", "comment",
                                                                                        "\n", "/*", "comment", "*/",
                                                                                        "\n", "public", "bool", "IsFinished()",
                                                                                        "\n", "{", "\n", "return", "source.isEOF();",
                                                                                        "\n", "}", "\n"},
                                                                          null),
                                         }
                                     );

        /// <summary>
        /// Generic enumerator used by the foreach in Main.
        /// </summary>
        public IEnumerator<StringDelimiterTestCase> GetEnumerator()
        {
            return TestCaseInstances.GetEnumerator();
        }

        /// <summary>
        /// Non-generic form required by IEnumerable. It returns the same enumerator as the generic
        /// method.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return TestCaseInstances.GetEnumerator();
        }
    }
}
