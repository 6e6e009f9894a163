namespace SunTestEnvLib {
    /// <summary>
    /// Handed to every test case. All calls are forwarded to the context set by SetTestEnvCtx,
    /// which must happen before any Assert or step call.
    /// </summary>
    public class TestCaseCtx {
        /// <summary>
        /// Adds a new test step with result "PASSED" to the current testcase
        /// </summary>
        public void AddTestStepPass() {
            _testEnvCtx.AddTestStepPass();
        }

        /// <summary>
        /// Adds a new test step with result "FAIL" to the current testcase
        /// </summary>
        public void AddTestStepFail(string failmsg) {
            _testEnvCtx.AddTestStepFail(failmsg);
        }

        /// <summary>
        /// Assert some result that shall be true. In case the expectation was not fulfilled,
        /// a new test step with the result "FAIL" is added to the current testcase, otherwise
        /// a test step with result "PASSED" is added
        /// </summary>
        /// <param name="result">The result of some evaluation that shall be true</param>
        /// <param name="stepName">Optionally a name might be provided that can be used in the log output</param>
        /// <returns>Same result as the input parameter</returns>
        public bool Assert(bool result, string stepName = "") {
            if (result) {
                _testEnvCtx.AddTestStepPass();
            } else {
                // Example: Assert(false, "x") logs "Assert x: failed". The default empty name
                // gives "Assert : failed".
                _testEnvCtx.AddTestStepFail("Assert " + stepName + ": " + "failed");
            }
            return result;
        }

        /// <summary>
        /// Assert some result that shall be true. In case the expectation was not fulfilled,
        /// a new test step with the result "FAIL" is added to the current testcase, otherwise
        /// a test step with result "PASSED" is added
        /// </summary>
        /// <typeparam name="T">Type of the actual and excpected value</typeparam>
        /// <param name="result">The result of some evaluation that shall be true</param>
        /// <param name="actual">The actual value that shall be logged in the failure case</param>
        /// <param name="expected">The expected value that shall be logged in the failure case</param>
        /// <param name="stepName">Optionally a name might be provided that can be used in the log output</param>
        /// <returns>Same result as the input parameter</returns>
        public bool Assert<T>(bool result, T actual, T expected, string stepName = "") {
            if (result) {
                _testEnvCtx.AddTestStepPass();
            } else {
                // A null value prints as empty quotes. Example: AssertEqual(3, 4, "x") logs
                // "Assert x: Actual value = '3', Expected value = '4'".
                _testEnvCtx.AddTestStepFail("Assert " + stepName + ": " + "Actual value = '" + actual?.ToString() + "', Expected value = '" + expected?.ToString() + "'");
            }
            return result;
        }

        /// <summary>
        /// Assert that the actual value is the same as the expected value
        /// </summary>
        /// <typeparam name="T">Type implementing the IEquatable interface</typeparam>
        /// <param name="actual">Actual value</param>
        /// <param name="expected">Expected value</param>
        /// <param name="stepName">Optionally a name might be provided that can be used in the log output</param>
        /// <returns>True in case the expectation is fulfilled, otherwise false is returned</returns>
        public bool AssertEqual<T>(T actual, T expected, string stepName = "") where T : System.IEquatable<T> {
            // Equals is called on actual, so a null actual throws. The running suite then records
            // that exception as a failed step.
            bool passed = actual.Equals(expected);
            // Only the side effect of adding a step is needed here; passed is the same value that
            // Assert returns.
            Assert(passed, actual, expected, stepName);
            return passed;
        }

        /// <summary>
        /// Assert that the actual value is NOT the same as the expected value
        /// </summary>
        /// <typeparam name="T">Type implementing the IEquatable interface</typeparam>
        /// <param name="actual">Actual value</param>
        /// <param name="expected">Expected value</param>
        /// <param name="stepName">Optionally a name might be provided that can be used in the log output</param>
        /// <returns>True in case the expectation is fulfilled, otherwise false is returned</returns>
        public bool AssertNotEqual<T>(T actual, T expected, string stepName = "") where T : System.IEquatable<T> {
            // On failure the message still labels the second value "Expected", although it is the
            // value actual must differ from.
            bool passed = !actual.Equals(expected);
            Assert(passed, actual, expected, stepName);
            return passed;
        }

        /// <summary>
        /// Assert that the actual value is greater than expected value
        /// </summary>
        /// <typeparam name="T">Type implementing the IComparable interface</typeparam>
        /// <param name="actual">Actual value</param>
        /// <param name="expected">Expected value</param>
        /// <param name="stepName">Optionally a name might be provided that can be used in the log output</param>
        /// <returns>True in case the expectation is fulfilled, otherwise false is returned</returns>
        public bool AssertGreater<T>(T actual, T expected, string stepName = "") where T : System.IComparable<T> {
            // Strictly greater: AssertGreater(2, 2) fails because CompareTo returns 0.
            bool passed = actual.CompareTo(expected) > 0;
            Assert(passed, actual, expected, stepName);
            return passed;
        }

        /// <summary>
        /// Assert that the actual value is greater or equal than expected value
        /// </summary>
        /// <typeparam name="T">Type implementing the IComparable interface</typeparam>
        /// <param name="actual">Actual value</param>
        /// <param name="expected">Expected value</param>
        /// <param name="stepName">Optionally a name might be provided that can be used in the log output</param>
        /// <returns>True in case the expectation is fulfilled, otherwise false is returned</returns>
        public bool AssertGreaterEqual<T>(T actual, T expected, string stepName = "") where T : System.IComparable<T> {
            // Equal values pass: AssertGreaterEqual(2, 2) holds, AssertGreaterEqual(1, 2) does
            // not.
            bool passed = actual.CompareTo(expected) >= 0;
            Assert(passed, actual, expected, stepName);
            return passed;
        }

        /// <summary>
        /// Assert that the actual value is less than expected value
        /// </summary>
        /// <typeparam name="T">Type implementing the IComparable interface</typeparam>
        /// <param name="actual">Actual value</param>
        /// <param name="expected">Expected value</param>
        /// <param name="stepName">Optionally a name might be provided that can be used in the log output</param>
        /// <returns>True in case the expectation is fulfilled, otherwise false is returned</returns>
        public bool AssertLess<T>(T actual, T expected, string stepName = "") where T : System.IComparable<T> {
            // Strictly less: AssertLess(2, 2) fails.
            bool passed = actual.CompareTo(expected) < 0;
            Assert(passed, actual, expected, stepName);
            return passed;
        }

        /// <summary>
        /// Assert that the actual value is less or equal than expected value
        /// </summary>
        /// <typeparam name="T">Type implementing the IComparable interface</typeparam>
        /// <param name="actual">Actual value</param>
        /// <param name="expected">Expected value</param>
        /// <param name="stepName">Optionally a name might be provided that can be used in the log output</param>
        /// <returns>True in case the expectation is fulfilled, otherwise false is returned</returns>
        public bool AssertLessEqual<T>(T actual, T expected, string stepName = "") where T : System.IComparable<T> {
            // Equal values pass: AssertLessEqual(2, 2) holds, AssertLessEqual(3, 2) does not.
            bool passed = actual.CompareTo(expected) <= 0;
            Assert(passed, actual, expected, stepName);
            return passed;
        }

        /// <summary>
        /// Internal, so only the library wires a context to its suite.
        /// </summary>
        internal void SetTestEnvCtx(ITestEnvCtx testEnvCtx) {
            _testEnvCtx = testEnvCtx;
        }

        private ITestEnvCtx _testEnvCtx;
    }
}
