/*
 * Runs a single test that tokenizes a sample INI file and compares the resulting token sequence,
 * item by item, against a hard-coded expected list. RunTestSuite registers the test with the test
 * environment, using the custom context class. The context class adds a token comparison to the
 * base context, and the test reaches it by casting the context it is given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GenericTokenizer;
using SunTestEnvLib;

namespace _04_IniFileTokenizer
{


    class Program
    {
        /// <summary>
        /// Holds one expected token: its type, plus the value the token should carry.
        /// </summary>
        public class TestTokenInfo
        {
            public AbstractTokenType TokenType { get; private set; }
            public string TokenValue { get; private set; }

            public TestTokenInfo(AbstractTokenType tokenType, string tokenValue)
            {
                TokenType = tokenType;
                TokenValue = tokenValue;
            }
        }


        public class TestTokenTestCaseCtx : TestCaseCtx
        {
            /// <summary>
            /// Records a pass or a fail step for a single token and returns whether the pair
            /// matched.
            /// </summary>
            public bool AssertTokenEqual(Token tok, TestTokenInfo testTok)
            {
                bool success;
                // For EOF or EOL, on either side, only the types are compared, so the expected
                // empty value given for EOF is never checked.
                if (tok.TokenType == IniFileTokenType.EOF || tok.TokenType == IniFileTokenType.EOL ||
                    testTok.TokenType == IniFileTokenType.EOF || testTok.TokenType == IniFileTokenType.EOL)
                {
                    success = tok.TokenType == testTok.TokenType;
                }
                else
                {
                    // ToString is called on the actual value before comparing, and the comparison
                    // is exact and case-sensitive.
                    success = tok.TokenType == testTok.TokenType && tok.TokenValue.ToString().Equals(testTok.TokenValue);
                }

                if (success)
                {
                    AddTestStepPass();
                }
                else
                {
                    AddTestStepFail("Token invalid - Actual: Type = " + tok.TokenType + " Value = " + tok.TokenValue +
                                    "\n, Expected: Type = " + testTok.TokenType + " Value = " + testTok.TokenValue);
                }

                return success;
            }

        }

        /// <summary>
        /// Tokenizes TestFiles/04_IniFileTokenizer/Test1.ini, found under the current directory,
        /// and checks every token against testToks.
        /// </summary>
        public static void RunTestCase01(TestCaseCtx ctx)
        {
            List<Token> toks = new List<Token>();

            // The expected list holds no EOL tokens. It ends with EOF and includes a trailing
            // comment expected as COMMENT_INVALID.
            TestTokenInfo[] testToks =
            {
                new TestTokenInfo(IniFileTokenType.COMMENT_LINE, " Header comment"),
                new TestTokenInfo(IniFileTokenType.COMMENT_LINE, " another header"),
                new TestTokenInfo(IniFileTokenType.SQUARE_BRACKET_LEFT, "["),
                new TestTokenInfo(IniFileTokenType.STRING, "Section_1"),
                new TestTokenInfo(IniFileTokenType.SQUARE_BRACKET_RIGHT, "]"),
                new TestTokenInfo(IniFileTokenType.STRING, "Key1"),
                new TestTokenInfo(IniFileTokenType.EQUAL_SIGN, "="),
                new TestTokenInfo(IniFileTokenType.STRING, "false"),
                new TestTokenInfo(IniFileTokenType.STRING, "Key2"),
                new TestTokenInfo(IniFileTokenType.EQUAL_SIGN, "="),
                new TestTokenInfo(IniFileTokenType.STRING, "0"),
                new TestTokenInfo(IniFileTokenType.STRING, "Key3"),
                new TestTokenInfo(IniFileTokenType.EQUAL_SIGN, "="),
                new TestTokenInfo(IniFileTokenType.STRING, "awesome"),

                new TestTokenInfo(IniFileTokenType.COMMENT_LINE, " Section 2 comment"),
                new TestTokenInfo(IniFileTokenType.SQUARE_BRACKET_LEFT, "["),
                new TestTokenInfo(IniFileTokenType.STRING, "Section2"),
                new TestTokenInfo(IniFileTokenType.SQUARE_BRACKET_RIGHT, "]"),
                new TestTokenInfo(IniFileTokenType.STRING, "AnotherImportantKey"),
                new TestTokenInfo(IniFileTokenType.EQUAL_SIGN, "="),
                new TestTokenInfo(IniFileTokenType.STRING, "42"),
                new TestTokenInfo(IniFileTokenType.STRING, "Key1"),
                new TestTokenInfo(IniFileTokenType.EQUAL_SIGN, "="),
                new TestTokenInfo(IniFileTokenType.STRING, "true"),

                new TestTokenInfo(IniFileTokenType.SQUARE_BRACKET_LEFT, "["),
                new TestTokenInfo(IniFileTokenType.STRING, "Sec3"),
                new TestTokenInfo(IniFileTokenType.SQUARE_BRACKET_RIGHT, "]"),
                new TestTokenInfo(IniFileTokenType.COMMENT_LINE, " next key is even more imporant"),
                new TestTokenInfo(IniFileTokenType.STRING, "Key2"),
                new TestTokenInfo(IniFileTokenType.EQUAL_SIGN, "="),
                new TestTokenInfo(IniFileTokenType.STRING, "1"),
                new TestTokenInfo(IniFileTokenType.COMMENT_INVALID, " invalid comment"),
                new TestTokenInfo(IniFileTokenType.STRING, "Key3"),
                new TestTokenInfo(IniFileTokenType.EQUAL_SIGN, "="),
                new TestTokenInfo(IniFileTokenType.STRING, "_MyValue"),
                new TestTokenInfo(IniFileTokenType.EOF, ""),
            };


            IniFileTokenizer tokenizer =
                new IniFileTokenizer(
                    InputSource.CreateFromFile(Path.Combine(Environment.CurrentDirectory, "TestFiles", "04_IniFileTokenizer", "Test1.ini"), true));

            Token tok;
            // The do-while adds the EOF token to the list before stopping, which is why the
            // expected list ends with EOF. The loop ends only when EOF comes back.
            do
            {
                tok = tokenizer.ProcessToken();
                toks.Add(tok);
            } while (tok.TokenType != IniFileTokenType.EOF);


            // A count mismatch is recorded, but the comparison loop still runs over the expected
            // length, indexing the actual list at the same positions.
            ctx.AssertEqual(toks.Count, testToks.Length);
            // The 'as' cast depends on the context being the TestTokenTestCaseCtx passed in
            // RunTestSuite; any other context type gives null here.
            TestTokenTestCaseCtx testTokenCtx = ctx as TestTokenTestCaseCtx;
            for (int i = 0; i < testToks.Length; i++)
            {
                testTokenCtx.AssertTokenEqual(toks[i], testToks[i]);
            }
        }


        public static void RunTestSuite()
        {
            // The context instance given here is the one the test case receives, which makes the
            // cast in RunTestCase01 succeed.
            ITestEnvCtx testEnv = SunTestEnv.Create("04_IniFileTokenizer", new TestTokenTestCaseCtx());

            testEnv.AddTestCase(RunTestCase01, "Tokenite Test1.ini");

            testEnv.RunAllTestCases();
        }

        static void Main(string[] args)
        {
            RunTestSuite();
        }
    }
}
