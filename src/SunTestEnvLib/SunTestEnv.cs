namespace SunTestEnvLib {
    public class SunTestEnv {
        /// <summary>
        /// Private, so instances only come from the static Create overloads, which hand out the
        /// context rather than this object.
        /// </summary>
        private SunTestEnv() { }

        /// <summary>
        /// Create a new SunTestEnv instance with a default console test env processor
        /// </summary>
        /// <returns>New SunTestEnv instance</returns>
        public static ITestEnvCtx CreateConsoleDefault() {
            // An empty name makes the console processor print its start headline without a suite
            // name.
            return CreateConsoleDefault("");
        }

        /// <summary>
        /// Create a new SunTestEnv instance with specified test suite name with a
        /// default console test env processor
        /// </summary>
        /// <param name="testSuiteName">The name of this test suite</param>
        /// <returns>New SunTestEnv instance</returns>
        public static ITestEnvCtx CreateConsoleDefault(string testSuiteName) {
            return Create(testSuiteName, new TestEnvProcessors.TestEnvProcessorConsoleDefault());
        }

        /// <summary>
        /// Create a new SunTestEnv instance with specified test suite name and
        /// test env processor
        /// </summary>
        /// <param name="testSuiteName">The name of the test suite</param>
        /// <param name="processor">The test env processor instance (test output log handler)</param>
        /// <returns>New SunTestEnv instance</returns>
        public static ITestEnvCtx Create(string testSuiteName, ITestEnvProcessor processor) {
            // Each call builds its own TestCaseCtx, so environments created this way share no
            // testcase context.
            return Create(testSuiteName, processor, new TestCaseCtx());
        }

        /// <summary>
        /// Create a new SunTestEnv instance with specified test suite name and
        /// test case context instance 
        /// </summary>
        /// <param name="testSuiteName">The name of the test suite</param>
        /// <param name="testCaseCtx">An instance of the test case context that shall be used in tests</param>
        /// <returns>New SunTestEnv instance</returns>
        public static ITestEnvCtx Create(string testSuiteName, TestCaseCtx testCaseCtx) {
            // A caller-supplied context is handed to SetTestEnvCtx of the new environment, so
            // sharing one instance between environments is not separated here.
            return Create(testSuiteName, new TestEnvProcessors.TestEnvProcessorConsoleDefault(), testCaseCtx);
        }

        /// <summary>
        /// Create a new SunTestEnv instance with specified test suite name,
        /// test env processor and test case context.
        /// </summary>
        /// <param name="testSuiteName">The name of the test suite</param>
        /// <param name="processor">The test env processor instance (test output log handler)</param>
        /// <param name="testCaseCtx">An instance of the test case context that shall be used in tests</param>
        /// <returns>New SunTestEnv instance</returns>
        public static ITestEnvCtx Create(string testSuiteName, ITestEnvProcessor processor, TestCaseCtx testCaseCtx) {
            // Order matters: TestEnvCtx needs the processor and testcase context when it is
            // constructed, and only afterwards can the testcase context receive its back
            // reference.
            SunTestEnv newEnv = new SunTestEnv();
            newEnv._testEnvProcessor = processor;
            newEnv._testCaseCtx = testCaseCtx;
            newEnv._testEnvCtx = new TestEnvCtx(testSuiteName, newEnv._testEnvProcessor, newEnv._testCaseCtx);

            // Back reference from the TestCaseCtx instance to the test env context
            newEnv._testCaseCtx.SetTestEnvCtx(newEnv._testEnvCtx);

            // Only the context is returned; this class never reads its fields after Create.
            return newEnv._testEnvCtx;
        }

        private ITestEnvProcessor _testEnvProcessor;
        private ITestEnvCtx _testEnvCtx;
        private TestCaseCtx _testCaseCtx;
    }
}
