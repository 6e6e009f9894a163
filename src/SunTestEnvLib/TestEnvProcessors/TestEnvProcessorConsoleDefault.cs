/*
 * Writes test suite progress to the console: a starred headline per suite, a dashed header per
 * testcase, an 'x' per passed step, an 'F:' line per failed step, then coloured testcase and suite
 * verdicts. Three fields carry state between calls. lastStepPassed tells whether a row of 'x'
 * marks is still open. markerLength sizes each closing rule. testSuiteName keeps the name for the
 * final message. TestSuiteStart must precede TestSuiteFinalize, and TestCaseStart must precede
 * TestCaseEnd, for these fields to be set.
 */
namespace SunTestEnvLib.TestEnvProcessors {
    using System;
    using System.Collections.Generic;

    internal class TestEnvProcessorConsoleDefault : ITestEnvProcessor {
        public void TestSuiteStart(string testSuiteName) {
            // A null or empty name leaves the name out; for example "Math" gives "Start running
            // test suite Math ..." (33 characters) under a 33-star line.
            string headlineStr = string.IsNullOrEmpty(testSuiteName)
                                 ? "Start running test suite..."
                                 : "Start running test suite " + testSuiteName + " ...";
            Console.WriteLine(headlineStr);
            Console.WriteLine(new string('*', headlineStr.Length));

            this.testSuiteName = testSuiteName;
        }

        public void TestSuiteFinalize(int numPassedTestCases, int numFailedTestCases, IReadOnlyCollection<string> failedTestCaseNames, long durationMs) {
            Console.WriteLine("Test suite " + testSuiteName + " finished.");
            Console.WriteLine();

            Console.Write("OVERALL RESULT: ");
            // The current colour is saved and restored so only the verdict word is coloured.
            var previousConsoleColor = Console.ForegroundColor;
            if (numFailedTestCases == 0) {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("PASSED");
                Console.ForegroundColor = previousConsoleColor;
                // The total is passed plus failed, so 3 passed gives "( 3 passed / 0 failed / 3
                // total)".
                Console.WriteLine("( " + numPassedTestCases.ToString() + " passed / 0 failed / " + (numPassedTestCases + numFailedTestCases).ToString() + " total)");
            } else {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("FAILED");
                Console.ForegroundColor = previousConsoleColor;
                Console.WriteLine("( " + numPassedTestCases.ToString() + " passed / " + numFailedTestCases.ToString() + " failed / " + (numPassedTestCases + numFailedTestCases).ToString() + " total)");

                Console.WriteLine("Failes testcases:");
                foreach (var failedTestcase in failedTestCaseNames) { 
                    Console.WriteLine("- " + failedTestcase);
                }
            }
            Console.WriteLine("Complete test suite duration: " + durationMs.ToString() + " ms");
        }

        public void TestCaseStart(string name) {
            string headlineStr = "Run " + name;
            markerLength = headlineStr.Length;
            Console.WriteLine(headlineStr);
            Console.WriteLine(new string('-', markerLength));
        }

        public void TestCaseEnd(string name, bool verdictPassed, long durationMs) {
            var previousConsoleColor = Console.ForegroundColor;
            // Passed steps leave the line open, so it is ended first; a testcase with no steps
            // still gets an empty line because the flag starts true.
            if (lastStepPassed) {
                Console.WriteLine();
            }
            if (verdictPassed) {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.Write("PASSED");
            } else {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.Write("FAILED");
            }
            Console.ForegroundColor = previousConsoleColor;
            Console.WriteLine(" : " + name + " finished (Duration " + durationMs.ToString() + " ms)");
            // The closing rule reuses markerLength so it matches the header width.
            Console.WriteLine(new string('-', markerLength));
        }

        public void TestStepFail(string message) {
            if (lastStepPassed) {
                Console.WriteLine();
            }
            Console.WriteLine("F: " + message);
            lastStepPassed = false;
        }

        public void TestStepSuccess() {
            // Writes no newline, so consecutive passes form one row of marks until a failure or
            // the testcase end.
            Console.Write('x');
            lastStepPassed = true;
        }

        private bool lastStepPassed = true;
        private int markerLength;
        private string testSuiteName;
    }
}
