/*
 * Tests of the tokenizer library: each public method builds tokens or a StringDelimiter on a
 * string or a test file, then checks token values, where the input is left, and the exceptions
 * thrown. AssertValue and AssertInvalid are shared checks; AssertInvalid expects a
 * TokenizerException whose InvalidTokenStr is the whole input and whose token is not Valid.
 * SymbolsAndEvents reads a delimiter to its end and puts the line events and the symbols into one
 * string, in the order the caller sees them, so one comparison checks both order and content. Test
 * files are found relative to the current directory.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GenericTokenizer;
using GenericTokenizer.DefaultToken;
using GenericTokenizer.Util;

using SunTestEnvLib;

namespace LibraryTest
{
    static class GenericTokenizerTests
    {
        private static bool AssertValue(TestCaseCtx ctx, Token token, object expected, string stepName)
        {
            // expected arrives boxed, so Equals also compares the type: 31 passes only if
            // TokenValue holds an int, and -3.5 only if it holds a double.
            return ctx.Assert(expected.Equals(token.TokenValue), token.TokenValue, expected, stepName);
        }

        private static void AssertInvalid(TestCaseCtx ctx, Func<InputSource, Token> createToken, string input)
        {
            try
            {
                // Only a TokenizerException is caught; any other exception leaves this method and
                // reaches the test case.
                createToken(InputSource.CreateFromString(input));
                // Reached when the constructor returns normally, so accepting the input is itself
                // a failed step.
                ctx.AddTestStepFail(input + ": no TokenizerException");
            }
            catch (TokenizerException ex)
            {
                ctx.AssertEqual(ex.InvalidTokenStr, input, "InvalidTokenStr");
                ctx.Assert(!ex.Token.Valid, input + ": token is not Valid");
            }
        }

        public static void NumberToken(TestCaseCtx ctx)
        {
            AssertValue(ctx, new DefaultTokenNumber(InputSource.CreateFromString("-3.5")), -3.5, "decimal");
            AssertValue(ctx, new DefaultTokenNumber(InputSource.CreateFromString("0x1F")), 31, "hex with 0x");
            // Without a prefix, "1F" must still be read as hex and give 31.
            AssertValue(ctx, new DefaultTokenNumber(InputSource.CreateFromString("1F")), 31, "hex without 0x");
            AssertInvalid(ctx, source => new DefaultTokenNumber(source), "1.2.3");
        }

        public static void NumberAndSymbolLeaveLineEnd(TestCaseCtx ctx)
        {
            InputSource source = InputSource.CreateFromString("42\nx\n");
            // The number token has to stop before the line end without consuming it, so the
            // current char is still EOL.
            new DefaultTokenNumber(source);
            ctx.AssertEqual(source.GetCurrentChar(), InputSource.EOL, "after a number");
            source.ConsumeCurrentChar();
            new DefaultTokenSymbol(source);
            ctx.AssertEqual(source.GetCurrentChar(), InputSource.EOL, "after a symbol");
        }

        public static void QuotedStringTokens(TestCaseCtx ctx)
        {
            AssertValue(ctx, new DefaultTokenSingleQuotedString(InputSource.CreateFromString("'abc'")), "abc", "single quoted");
            AssertValue(ctx, new DefaultTokenDoubleQuotedString(InputSource.CreateFromString("\"a b\"")), "a b", "double quoted with a space");
            AssertValue(ctx, new DefaultTokenDoubleQuotedString(InputSource.CreateFromString("\"\"")), "", "empty double quoted");
            AssertInvalid(ctx, source => new DefaultTokenDoubleQuotedString(source), "\"abc");
        }

        public static void CommentTokens(TestCaseCtx ctx)
        {
            AssertValue(ctx, new DefaultTokenCommentC(InputSource.CreateFromString("/* a */")), " a ", "C comment");
            AssertValue(ctx, new DefaultTokenCommentC(InputSource.CreateFromString("/**/")), "", "empty C comment");
            AssertInvalid(ctx, source => new DefaultTokenCommentC(source), "/* a");
            AssertValue(ctx, new DefaultTokenCommentCpp(InputSource.CreateFromString("// x")), " x", "C++ comment");
        }

        public static void InputSourcePeekAndReset(TestCaseCtx ctx)
        {
            InputSource withoutEol = InputSource.CreateFromString("ab", false);
            // With the second argument false, PeekNextChar is expected to throw
            // InvalidOperationException.
            ctx.Assert(Program.Throws<InvalidOperationException>(() => withoutEol.PeekNextChar()), "PeekNextChar without EOL reporting");

            InputSource source = InputSource.CreateFromString("ab\ncd");
            // Four consumes take a, b, the line end and c, so Reset has to undo a change of line
            // as well as the position.
            for (int i = 0; i < 4; i++)
            {
                source.ConsumeCurrentChar();
            }
            source.Reset();
            ctx.AssertEqual(source.GetCurrentChar(), 'a', "first char after Reset");
            ctx.AssertEqual(source.CurrentLineNum, 1, "line after Reset");
        }

        private static string TestFile(string name = "StringDelimiterTest2.txt")
        {
            // Path is relative to Environment.CurrentDirectory, so the tests find the files only
            // when run from the folder that holds TestFiles.
            return Path.Combine(Environment.CurrentDirectory, "TestFiles", "02_StringDelimiterTest", name);
        }

        public static void DelimiterListMatchesEndOfLine(TestCaseCtx ctx)
        {
            // The list has to contain '\n' exactly when EOL is not reported; both mismatches must
            // throw ArgumentException.
            ctx.Assert(Program.Throws<ArgumentException>(() => new StringDelimiter(TestFile(), true).SetDelimiterByList(new List<char> { ' ', '\n' })),
                       "list with \\n when EOL is reported");
            ctx.Assert(Program.Throws<ArgumentException>(() => new StringDelimiter(TestFile(), false).SetDelimiterByList(new List<char> { ' ' })),
                       "list without \\n when EOL is not reported");
        }

        /// <summary>
        /// The symbols of the test file, with &lt;N&gt; where the event of line N reaches the caller
        /// </summary>
        private static string SymbolsAndEvents(bool reportEol)
        {
            var strDelimiter = new StringDelimiter(TestFile(), reportEol);
            var seen = new List<string>();
            // Each event adds its marker when it fires, so its place in the list shows which
            // symbols came before it.
            strDelimiter.NextLineProcessingStart += (sender, e) => seen.Add("<" + e.LineNumber + ">");
            do
            {
                string symbol = strDelimiter.GetNextSymbol();
                // The loop runs at least once, and the EOF symbol itself is left out of the list.
                if (!strDelimiter.IsSymbolEOF(symbol))
                {
                    seen.Add(symbol == "\n" ? "EOL" : symbol);
                }
            }
            while (!strDelimiter.IsFinished());
            return string.Join(" ", seen);
        }

        public static void NewLineEventsInOrder(TestCaseCtx ctx)
        {
            ctx.AssertEqual(SymbolsAndEvents(true), "<1> EOL <2> EOL <3> 3.14,sun EOL <4> EOL <5> 1,23 456789 EOL <6> EOL", "EOL reported");
            // Without EOL reporting, no EOL symbols appear and empty lines show only their event.
            ctx.AssertEqual(SymbolsAndEvents(false), "<1> <2> <3> 3.14,sun <4> <5> 1,23 456789", "EOL not reported");
        }

        public static void CloseReleasesFile(TestCaseCtx ctx)
        {
            var strDelimiter = new StringDelimiter(TestFile("StringDelimiterTest3.txt"), false);
            while (!strDelimiter.IsFinished())
            {
                // Every symbol is read first, so Close is tested after the whole file has been
                // read.
                strDelimiter.GetNextSymbol();
            }
            strDelimiter.Close();
            // FileShare.None makes the open fail with IOException while any other handle to the
            // file is still open.
            ctx.Assert(!Program.Throws<IOException>(() => new FileStream(TestFile("StringDelimiterTest3.txt"), FileMode.Open, FileAccess.Read, FileShare.None).Close()),
                       "file opened unshared after Close");
        }
    }
}
