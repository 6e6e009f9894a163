namespace SunTestEnvLib {
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Runs its test cases one after another, in the order they were added, and reports each step
    /// and verdict to the processor.
    /// </summary>
    internal class TestEnvCtx : ITestEnvCtx {
        internal TestEnvCtx(string testSuiteName, ITestEnvProcessor testEnvProcessor, TestCaseCtx testCaseCtx) {
            _testSuiteName = testSuiteName;
            _testcases = new List<SunTestCase>();
            _testEnvProcessor = testEnvProcessor;
            _testCaseCtx = testCaseCtx;
            _isTestRunning = false;
        }

        /// <summary>
        /// Adds a new testcase to the test suite
        /// </summary>
        /// <param name="testcase">The testcase delegate that shall be added</param>
        public void AddTestCase(SunTestCaseAction testcase) {
            if (testcase == null) {
                throw new System.ArgumentNullException("Testcase delegate is invalid");
            }
            // The name comes from the delegate's method. Names need not be unique; two cases may
            // share one.
            _testcases.Add(new SunTestCase(testcase, testcase.Method.Name));
        }

        /// <summary>
        /// Adds a new testcase to the test suite
        /// </summary>
        /// <param name="testcase">The testcase delegate that shall be added</param>
        /// <param name="testcaseName">A user defined name for this testcase</param>
        public void AddTestCase(SunTestCaseAction testcase, string testcaseName) {
            if (testcase == null) {
                throw new System.ArgumentNullException("Testcase delegate is invalid");
            }
            _testcases.Add(new SunTestCase(testcase, testcaseName));
        }

        /// <summary>
        /// Run all added test cases of this test suite
        /// </summary>
        /// <returns>Number of failed testcases</returns>
        public int RunAllTestCases() {
            // Rebuilt on each run, so the counts and failed names cover only this run.
            _resultTestCases = new List<KeyValuePair<string, bool>>();
            var testRunStopwatch = System.Diagnostics.Stopwatch.StartNew();

            // Steps are recorded only while this flag is true. Steps added outside a run are
            // dropped.
            _isTestRunning = true;
            
            _testEnvProcessor.TestSuiteStart(_testSuiteName);
            foreach (var testcase in _testcases) {
                // Each case starts as passed. Only a failed step turns it false, so a case with no
                // steps passes.
                _currentTestCaseVerdict = true;
                var testCaseStopwatch = System.Diagnostics.Stopwatch.StartNew();
                var testCaseName = testcase.Name;
                _testEnvProcessor.TestCaseStart(testCaseName);
                try {
                    // An exception ends only this case. It counts as a failed step with its
                    // message, and the run goes on with the next case.
                    testcase.Method.Invoke(_testCaseCtx);
                } catch (System.Exception e) {
                    AddTestStepFail("Exception: " + e.Message);
                }
                var durationMs = testCaseStopwatch.ElapsedMilliseconds;
                _resultTestCases.Add(new KeyValuePair<string, bool>(testCaseName, _currentTestCaseVerdict));
                _testEnvProcessor.TestCaseEnd(testCaseName, _currentTestCaseVerdict, durationMs);
            }

            // Pass and fail counts always add up to the number of cases run.
            int numPassedTestCases = _resultTestCases.Count(x => x.Value == true);
            int numFailedTestCases = _resultTestCases.Count(x => x.Value == false);
            var failedTestCaseNames = _resultTestCases.Where(x => x.Value == false).Select(x => x.Key).ToList().AsReadOnly();

            var durationTestRunMs = testRunStopwatch.ElapsedMilliseconds;
            
            _testEnvProcessor.TestSuiteFinalize(numPassedTestCases, numFailedTestCases, failedTestCaseNames, durationTestRunMs);

            _isTestRunning = false;

            // This is the number of failed cases, so 0 means every case passed.
            return numFailedTestCases;
        }

        /// <summary>
        /// Adds a new test step with result "FAIL" to the current testcase
        /// </summary>
        public void AddTestStepFail(string failmsg) {
            // Outside a run the message is neither counted nor passed to the processor.
            if (_isTestRunning) {
                _currentTestCaseVerdict = false;
                _testEnvProcessor.TestStepFail(failmsg);
            }
        }

        /// <summary>
        /// Adds a new test step with result "PASSED" to the current testcase
        /// </summary>
        public void AddTestStepPass() {
            if (_isTestRunning) {
                _testEnvProcessor.TestStepSuccess();
            }
        }

        public string GetTestSuiteName() {
            return _testSuiteName;
        }
        
        private string _testSuiteName;
        private ITestEnvProcessor _testEnvProcessor;
        private TestCaseCtx _testCaseCtx;
        private List<SunTestCase> _testcases;
        private List<KeyValuePair<string, bool>> _resultTestCases;

        private bool _currentTestCaseVerdict;
        private bool _isTestRunning;
    }
}
