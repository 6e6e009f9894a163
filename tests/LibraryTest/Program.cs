/*
 * Entry point of the test program: it registers every test case of both test classes with a
 * console test environment named LibraryTest and returns the result of RunAllTestCases as the exit
 * code. Throws is the shared check that the test classes use for expected exceptions.
 */
using System;

using SunTestEnvLib;

namespace LibraryTest
{
    /// <summary>
    /// Tests of the rules that the programs rest on, in GenericTokenizer and SunTestEnvLib. Run from the project's root.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            ITestEnvCtx testEnvCtx = SunTestEnv.CreateConsoleDefault("LibraryTest");

            // Cases run in the order they are added, as the recorder tests show, and each is
            // listed under the description given here.
            testEnvCtx.AddTestCase(GenericTokenizerTests.NumberToken, "DefaultTokenNumber: decimal, hex with and without 0x, invalid");
            testEnvCtx.AddTestCase(GenericTokenizerTests.NumberAndSymbolLeaveLineEnd, "Number and symbol leave the line end");
            testEnvCtx.AddTestCase(GenericTokenizerTests.QuotedStringTokens, "Quoted strings: value without quotes, with a space, empty, unterminated");
            testEnvCtx.AddTestCase(GenericTokenizerTests.CommentTokens, "Comments: C, empty C, unclosed C, C++");
            testEnvCtx.AddTestCase(GenericTokenizerTests.InputSourcePeekAndReset, "InputSource: Peek without EOL reporting, Reset");
            testEnvCtx.AddTestCase(GenericTokenizerTests.DelimiterListMatchesEndOfLine, "StringDelimiter: delimiter list and EOL reporting");
            testEnvCtx.AddTestCase(GenericTokenizerTests.NewLineEventsInOrder, "StringDelimiter: new line events in order");
            testEnvCtx.AddTestCase(GenericTokenizerTests.CloseReleasesFile, "StringDelimiter: Close releases the file");
            testEnvCtx.AddTestCase(SunTestEnvLibTests.RunReportsVerdicts, "SunTestEnv: run, verdicts and names");
            testEnvCtx.AddTestCase(SunTestEnvLibTests.ThrowingCaseAndSameName, "SunTestEnv: a throwing case, two cases of one name");
            testEnvCtx.AddTestCase(SunTestEnvLibTests.NullTestCaseAndStepOutsideRun, "SunTestEnv: null test case, step outside a run");
            testEnvCtx.AddTestCase(SunTestEnvLibTests.Comparisons, "TestCaseCtx: comparisons");
            testEnvCtx.AddTestCase(SunTestEnvLibTests.ConsoleReportOfFailure, "Console processor: report of a failed suite");

            // RunAllTestCases returns the number of failed cases, so the exit code is 0 only when
            // all pass; two failures give 2.
            return testEnvCtx.RunAllTestCases();
        }

        /// <summary>
        /// True when the action throws an exception of the given type
        /// </summary>
        public static bool Throws<TException>(Action action) where TException : Exception
        {
            // Only TException or a type derived from it is caught; any other exception leaves
            // Throws and fails the calling test case instead of returning false.
            try
            {
                action();
            }
            catch (TException)
            {
                return true;
            }
            // An action that completes without throwing gives false.
            return false;
        }
    }
}
