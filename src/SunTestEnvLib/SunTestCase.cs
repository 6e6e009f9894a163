/*
 * Holds a testcase delegate and the name it is reported under; both stay fixed after construction.
 */
namespace SunTestEnvLib {
    internal class SunTestCase {
        public SunTestCaseAction Method { get; private set; }
        public string Name { get; private set; }

        internal SunTestCase(SunTestCaseAction method, string name) {
            this.Method = method;
            this.Name = name;
        }
    }
}
