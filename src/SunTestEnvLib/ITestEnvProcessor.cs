namespace SunTestEnvLib {
    using System.Collections.Generic;

    /// <summary>
    /// Receives the run's output events. The console implementation keeps state between calls, so
    /// it relies on this order: TestSuiteStart, then for each testcase TestCaseStart, its steps and
    /// TestCaseEnd, and finally TestSuiteFinalize.
    /// </summary>
    public interface ITestEnvProcessor {
        /// <summary>
        /// Starts the test suite ctx
        /// </summary>
        /// <param name="testSuiteName">A user specified test suite name</param>
        void TestSuiteStart(string testSuiteName);

        /// <summary>
        /// Finalize the test suite
        /// </summary>
        /// <param name="numPassedTestCases">Number of passed testcases</param>
        /// <param name="numFailedTestCases">Number of failed testcases</param>
        /// <param name="failedTestCaseNames">Read-only collection with user-specified names of the failed testcases</param>
        /// <param name="durationMs">Duration of the complete test suite run (in ms)</param>
        void TestSuiteFinalize(int numPassedTestCases, int numFailedTestCases, IReadOnlyCollection<string> failedTestCaseNames, long durationMs);

        /// <summary>
        /// Start of a testcase
        /// </summary>
        /// <param name="name">Name (maybe user-specified) the testcase</param>
        void TestCaseStart(string name);

        /// <summary>
        /// End of a testcase
        /// </summary>
        /// <param name="name">Name (maybe user-specified) the testcase</param>
        /// <param name="verdictPassed">True in case the testcase was OK, false otherwise</param>
        /// <param name="durationMs">Length of the testcase run</param>
        void TestCaseEnd(string name, bool verdictPassed, long durationMs);

        /// <summary>
        /// Indicate a new test step that was OK
        /// </summary>
        void TestStepSuccess();

        /// <summary>
        /// Indicate a failed test step
        /// </summary>
        /// <param name="message">A failure message</param>
        void TestStepFail(string message);
    }
}
