/*
 * Tests of SunTestEnvLib itself: most build an inner environment with a RecordingProcessor, run
 * it, and compare both the failed count returned by RunAllTestCases and the recorder's log, joined
 * with "; ", to an expected string. The recorder logs only failed steps, case ends with their
 * verdict and the suite summary, so the log shows each step failure just before the end of its
 * case. The private cases pass, fail or throw, and serve as the inner suites.
 * ConsoleReportOfFailure uses the default console processor instead and captures Console.Out to
 * check its report text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SunTestEnvLib;

namespace LibraryTest
{
    /// <summary>
    /// Records what a test suite hands on to its processor
    /// </summary>
    class RecordingProcessor : ITestEnvProcessor
    {
        /// <summary>
        /// Comparisons also appends to this list directly from inside its case, so the log mixes
        /// processor calls with test results.
        /// </summary>
        public List<string> Calls { get; } = new List<string>();

        public void TestSuiteStart(string testSuiteName)
        {
        }

        public void TestSuiteFinalize(int numPassedTestCases, int numFailedTestCases, IReadOnlyCollection<string> failedTestCaseNames, long durationMs)
        {
            // An empty list of names leaves nothing after the colon, as in "1 passed, 0 failed: ".
            Calls.Add(numPassedTestCases + " passed, " + numFailedTestCases + " failed: " + string.Join(", ", failedTestCaseNames));
        }

        public void TestCaseStart(string name)
        {
        }

        public void TestCaseEnd(string name, bool verdictPassed, long durationMs)
        {
            Calls.Add(name + (verdictPassed ? " PASSED" : " FAILED"));
        }

        public void TestStepSuccess()
        {
        }

        public void TestStepFail(string message)
        {
            Calls.Add("step failed");
        }
    }

    static class SunTestEnvLibTests
    {
        private static void PassingCase(TestCaseCtx ctx)
        {
            ctx.Assert(true);
        }

        private static void FailingCase(TestCaseCtx ctx)
        {
            ctx.Assert(false);
        }

        private static void ThrowingCase(TestCaseCtx ctx)
        {
            throw new InvalidOperationException("thrown by the case");
        }

        public static void ThrowingCaseAndSameName(TestCaseCtx ctx)
        {
            var recorder = new RecordingProcessor();
            ITestEnvCtx env = SunTestEnv.Create("inner", recorder);
            // With no name given, a case is named after its method, so this one is logged as
            // ThrowingCase.
            env.AddTestCase(ThrowingCase);
            env.AddTestCase(PassingCase);
            // FailingCase is registered under the name PassingCase, so two cases share one name;
            // both still run and are reported separately.
            env.AddTestCase(FailingCase, "PassingCase");

            // The exception thrown by ThrowingCase is logged as a failed step and fails that case;
            // it does not stop the run.
            ctx.AssertEqual(env.RunAllTestCases(), 2, "failed test cases");
            ctx.AssertEqual(string.Join("; ", recorder.Calls),
                            "step failed; ThrowingCase FAILED; PassingCase PASSED; step failed; PassingCase FAILED; 1 passed, 2 failed: ThrowingCase, PassingCase",
                            "processor calls");
        }

        public static void RunReportsVerdicts(TestCaseCtx ctx)
        {
            var recorder = new RecordingProcessor();
            ITestEnvCtx env = SunTestEnv.Create("inner", recorder);
            env.AddTestCase(PassingCase);
            // The given name replaces the method name in every later call, including the list of
            // failed names.
            env.AddTestCase(FailingCase, "failing case");

            ctx.AssertEqual(env.RunAllTestCases(), 1, "failed test cases");
            ctx.AssertEqual(string.Join("; ", recorder.Calls),
                            "PassingCase PASSED; step failed; failing case FAILED; 1 passed, 1 failed: failing case", "processor calls");
        }

        public static void NullTestCaseAndStepOutsideRun(TestCaseCtx ctx)
        {
            var recorder = new RecordingProcessor();
            ITestEnvCtx env = SunTestEnv.Create("inner", recorder);
            // A null case is rejected with ArgumentNullException.
            ctx.Assert(Program.Throws<ArgumentNullException>(() => env.AddTestCase(null)), "AddTestCase(null)");

            // A failed step outside a run is neither logged nor counted, as the expected log
            // without "step failed" and the result 0 show.
            env.AddTestStepFail("outside a run");
            env.AddTestCase(PassingCase);
            ctx.AssertEqual(env.RunAllTestCases(), 0, "failed test cases");
            ctx.AssertEqual(string.Join("; ", recorder.Calls), "PassingCase PASSED; 1 passed, 0 failed: ", "processor calls");
        }

        public static void Comparisons(TestCaseCtx ctx)
        {
            var recorder = new RecordingProcessor();
            ITestEnvCtx env = SunTestEnv.Create("inner", recorder);
            env.AddTestCase(c =>
            {
                // The array is filled before the loop, so all ten comparisons run, and log their
                // failed steps, before any result is added.
                foreach (bool result in new[] {
                    c.AssertNotEqual(1, 2), c.AssertNotEqual(2, 2),
                    c.AssertGreater(2, 1), c.AssertGreater(2, 2),
                    c.AssertGreaterEqual(2, 2), c.AssertGreaterEqual(1, 2),
                    c.AssertLess(1, 2), c.AssertLess(2, 2),
                    c.AssertLessEqual(2, 2), c.AssertLessEqual(3, 2) })
                {
                    // Each pair gives one comparison that holds and one that does not, hence True
                    // then False five times.
                    recorder.Calls.Add(result.ToString());
                }
            }, "comparisons");

            // A single failed step makes the whole case fail, so one case of ten comparisons
            // counts as one failure.
            ctx.AssertEqual(env.RunAllTestCases(), 1, "failed test cases");
            // each comparison that does not hold adds a failed step, then returns false
            string steps = string.Join("; ", Enumerable.Repeat("step failed", 5));
            string results = string.Join("; ", Enumerable.Repeat("True; False", 5));
            ctx.AssertEqual(string.Join("; ", recorder.Calls),
                            steps + "; " + results + "; comparisons FAILED; 0 passed, 1 failed: comparisons", "processor calls");
        }

        public static void ConsoleReportOfFailure(TestCaseCtx ctx)
        {
            ITestEnvCtx env = SunTestEnv.CreateConsoleDefault("inner");
            env.AddTestCase(PassingCase);
            env.AddTestCase(FailingCase, "failing case");

            // The console processor writes through Console.Out, so swapping in a StringWriter
            // captures its report; the old writer is put back so the outer suite prints to the
            // console again.
            TextWriter console = Console.Out;
            var captured = new StringWriter();
            Console.SetOut(captured);
            env.RunAllTestCases();
            Console.SetOut(console);

            string output = captured.ToString();
            string nl = Environment.NewLine;
            // Wrapping the text in Environment.NewLine checks that it stands on a line of its own.
            ctx.Assert(output.Contains(nl + "OVERALL RESULT: FAILED" + nl), "OVERALL RESULT: FAILED");
            // The text must match the processor's output character for character.
            ctx.Assert(output.Contains("Failes testcases:" + nl + "- failing case" + nl), "failed case listed");
        }
    }
}
