namespace SunTestEnvLib {
    /// <summary>
    /// Handle returned by the SunTestEnv.Create overloads. Testcases are registered here, then run
    /// with RunAllTestCases, and test steps are reported through it while a testcase runs.
    /// </summary>
    public interface ITestEnvCtx {
        /// <summary>
        /// Returns the test suite name of this test environment
        /// </summary>
        string GetTestSuiteName();

        /// <summary>
        /// Adds a new testcase to the test suite
        /// </summary>
        /// <param name="testcase">The testcase delegate that shall be added</param>
        void AddTestCase(SunTestCaseAction testcase);

        /// <summary>
        /// Adds a new testcase to the test suite
        /// </summary>
        /// <param name="testcase">The testcase delegate that shall be added</param>
        /// <param name="testcaseName">A user defined name for this testcase</param>
        void AddTestCase(SunTestCaseAction testcase, string testcaseName);

        /// <summary>
        /// Run all added test cases of this test suite
        /// </summary>
        /// <returns>Number of failed testcases</returns>
        int RunAllTestCases();

        /// <summary>
        /// Adds a new test step with result "PASSED" to the current testcase
        /// </summary>
        void AddTestStepPass();

        /// <summary>
        /// Adds a new test step with result "FAIL" to the current testcase
        /// </summary>
        void AddTestStepFail(string failmsg);
    }
}
