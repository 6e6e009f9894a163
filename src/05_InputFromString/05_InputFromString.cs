using System;
using System.Text;
using GenericTokenizer;
using DefaultToken = GenericTokenizer.DefaultToken;

namespace _05_InputFromString {
    /// <summary>
    /// Use the "InputSource.CreateFromString()" to process input file as a string.
    /// 根据给定的字符串内容进行词法分析
    /// 
    /// 1) 上下文无关
    /// 2) 读完之后不做任何判断
    /// </summary>
    internal class Program {
        /// <summary>
        /// Enters into the demo program
        /// </summary>
        /// <param name="args"></param>
        private static void Main(string[] args) {
            #region 1.根据给定的字符串创建输入资源，初始化词法分析器
            // The second argument is passed as reportEndOfLine, as in the 03 sample, so each '\n'
            // is expected to come back as an EOL token.
            InputSource input = InputSource.CreateFromString("x = 1 +2;\n Here I am.\t    \n Final", true);
            Tokenizer_05 tokenizer = new Tokenizer_05(input);
            #endregion

            // 分析第一个词法
            Token token = tokenizer.ProcessToken();

            #region 3.反复分析词法元素，没遇到EOF，就一直分析
            // 只要不是EOF（特殊结尾符），就一直持续对输入资源进行词法分析。
            while (!(token is DefaultToken.TokenEOF)) {
                Print(token);
                token = tokenizer.ProcessToken();
            }
            #endregion
        }

        /// <summary>
        /// Output the giving token.
        /// </summary>
        /// <param name="currentToken"></param>
        private static void Print(Token currentToken) {
            Console.WriteLine("Token = " + currentToken.TokenStr + " ,Line = " +
                currentToken.LineNumber + " ,Pos = " + currentToken.LinePosition +
                " ,Type = " + currentToken.TokenType +
                " ,Value = " + currentToken.TokenValue);
        }
    }

    /// <summary>
    /// just focus on simple lexical structures, like 
    /// "=", "+", ";", ".", "identifier"
    /// 
    /// Processes Tokens from tokenSource files in the factory pattern.
    /// 处理输入资源（InputSource），在读完一个词后生成一个该词的Token对象，Token中存储了这个词的必要信息。
    /// </summary>
    internal class Tokenizer_05 : AbstractTokenizer {
        private Token currentToken;
        /// <summary>
        /// Initiates a new tokenizer.
        /// </summary>
        /// <param name="sourcefile">InputSource</param>
        public Tokenizer_05(InputSource sourcefile) : base(sourcefile) {
        }

        /// <summary>
        /// Gets the current token. 
        /// </summary>
        /// <returns>the current token.</returns>
        public override Token GetCurrentToken() {
            return currentToken;
        }

        /// <summary>
        /// All tokens are identified as TokenTypeXXX in here.
        /// </summary>
        /// <returns>the current token.</returns>
        public override Token ProcessToken() {
            // Only '\0', '\n' and the four operator characters have their own branches. Every
            // other character goes to the identifier token.
            SkipWhiteSpaces();
            Token ret;
            char currentChar = source.GetCurrentChar();
            source.PeekNextChar();

            // 词法解析过程中已经读完整个文本的末尾，那么未来的词法读取操作应该停止
            // 现在返回EOF类型的词法Token，用来告知外界停止词法读取操作。
            if (currentChar == '\0') {
                ret = new DefaultToken.TokenEOF(source, TokenTypes_05.EOF);
            } else if (currentChar == '\n') {
                ret = new DefaultToken.TokenEOL(source, TokenTypes_05.EOL);
            } else if (currentChar == '+') {
                // Operators are single characters, so "+2" yields a PLUS_OPERATOR token and then
                // an identifier "2".
                ret = new Token(source, TokenTypes_05.PLUS_OPERATOR, 1);
            } else if (currentChar == '=') {
                ret = new Token(source, TokenTypes_05.EQUAL_SIGN, 1);
            } else if (currentChar == ';') {
                ret = new Token(source, TokenTypes_05.SEMICOLON, 1);
            } else if (currentChar == '.') {
                ret = new Token(source, TokenTypes_05.DOT, 1);
            } else {
                // A character that is neither a letter nor a digit produces an empty identifier
                // and consumes nothing.
                ret = new TokenTypeIdentifier_05(source);
            }
            currentToken = ret;
            return ret;
        }
    }

    /// <summary>
    /// This kind of token identifies a run of letters and digits.
    /// </summary>
    internal class TokenTypeIdentifier_05 : Token {
        /// <summary>
        /// Initialize a new token TokenIdent form the input source
        /// </summary>
        /// <param name="source"></param>
        public TokenTypeIdentifier_05(InputSource source) :
            base(source) {
        }

        /// <summary>
        /// Digits count as identifier characters, so "1" in the sample input becomes an IDENTIFIER,
        /// not a number.
        /// </summary>
        protected override void extract() {
            StringBuilder TextValue = new StringBuilder();
            char currentChar = source.GetCurrentChar();
            while (Char.IsLetterOrDigit(currentChar) && currentChar != '\n' && currentChar != '\0') {
                TextValue.Append(source.ConsumeCurrentChar());
                currentChar = source.GetCurrentChar();
            }

            TokenStr = TextValue.ToString();
            TokenValue = TokenStr;
            TokenType = TokenTypes_05.IDENTIFIER;
        }
    }

    /// <summary>
    /// ETokenType包含整个程序中所有词法的类型。
    /// </summary>
    internal class TokenTypes_05 : AbstractTokenType {
        /// <summary>
        /// The constructor is private, so the static fields below are the only instances and can be
        /// compared by reference.
        /// </summary>
        public ETokenType Type { get; protected set; }

        /// <summary>
        /// ETokenType定义了词法元素有哪些
        /// TokenTypes类定义了对应的词法
        /// Tokenizer_05类是生成这些词法元素的工厂
        /// </summary>
        public enum ETokenType {
            //手动添加新的token在这里
            EOF, EOL, // special EOF and EOL Tokens
            PLUS_OPERATOR, // +
            EQUAL_SIGN,
            SEMICOLON,
            DOT,
            IDENTIFIER,
        }
        /// <summary>
        /// Initiates a new token type.
        /// </summary>
        /// <returns>The new TokenType.</returns>
        private TokenTypes_05(ETokenType type) { Type = type; }
        /// <summary>
        /// Gets the string representation of the token.
        /// </summary>
        /// <returns>The string representation of the token.</returns>
        public override string ToString() { return Type.ToString(); }

        // TokenTypes类里面的是实际使用到的，定义一个个的静态实例。
        public static readonly TokenTypes_05 EOF = new TokenTypes_05(ETokenType.EOF);
        public static readonly TokenTypes_05 EOL = new TokenTypes_05(ETokenType.EOL);
        public static readonly TokenTypes_05 PLUS_OPERATOR = new TokenTypes_05(ETokenType.PLUS_OPERATOR);
        public static readonly TokenTypes_05 EQUAL_SIGN = new TokenTypes_05(ETokenType.EQUAL_SIGN);
        public static readonly TokenTypes_05 SEMICOLON = new TokenTypes_05(ETokenType.SEMICOLON);
        public static readonly TokenTypes_05 DOT = new TokenTypes_05(ETokenType.DOT);
        public static readonly TokenTypes_05 IDENTIFIER = new TokenTypes_05(ETokenType.IDENTIFIER);
    }
}
