namespace SunTestEnvLib {
    /// <summary>
    /// Signature for testcase members
    /// </summary>
    public delegate void SunTestCaseAction(TestCaseCtx ctx);
}
