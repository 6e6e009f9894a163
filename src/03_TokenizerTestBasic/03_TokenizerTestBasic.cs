/*
 * Runs a character-driven tokenizer over two test files and prints every token it returns until it
 * reaches end of input. BasicTokenizer looks at the current and next character of a shared
 * InputSource and picks a token class, which then reads its own characters from that same source.
 * HexNumberToken and SpecialKeyToken add custom extraction on top of the library's default tokens.
 * TokenTypeTestBasic provides the fixed set of type objects the tokens are tagged with. The second
 * file is read in a loop that catches TokenizerException, reports it and goes on with the next
 * token.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Collections.Generic;

using GenericTokenizer;
using GenericTokenizer.DefaultToken;

namespace _03_TokenizerTestBasic
{
	class Program
	{
		static void Main(string[] args)
		{
			BasicTokenizer tokenizer = new BasicTokenizer(InputSource.CreateFromFile(Path.Combine(Environment.CurrentDirectory, "TestFiles", "03_TokenizerTestBasic", "TokenizerBasic_Test1.txt"), reportEndOfLine: true));

			Token currentToken = tokenizer.ProcessToken();
			// `is` binds tighter than `==`, so this reads (currentToken is TokenEOF) == false; the
			// loop stops on the EOF token, which is never printed.
			while (currentToken is TokenEOF == false)
			{
				Print(currentToken);
				currentToken = tokenizer.ProcessToken();
			}

			tokenizer = new BasicTokenizer(InputSource.CreateFromFile(Path.Combine(Environment.CurrentDirectory, "TestFiles", "03_TokenizerTestBasic", "TokenizerBasic_Test2.txt"), reportEndOfLine: true));

			// Starting from null makes the first pass fetch a token without printing; since null
			// is not TokenEOF, the loop still runs.
			currentToken = null;
			while (currentToken is TokenEOF == false)
			{
				try
				{
					if (currentToken != null) Print(currentToken);
					currentToken = tokenizer.ProcessToken();
				}
				catch (TokenizerException ex)
				{
					PrintException(ex);
					currentToken = null;    // start again at next token
				}
			}
		}

		private static void Print(Token currentToken)
		{
			Console.WriteLine("Token = " + currentToken.TokenStr + " ,Line = " + currentToken.LineNumber + " ,Pos = " + currentToken.LinePosition + " ,Type = " + currentToken.TokenType + " ,Value = " + currentToken.TokenValue);
		}

		private static void PrintException(TokenizerException ex)
		{
			Console.WriteLine("-> EXCEPION @ line " + ex.CurrentLineNum + " pos " + ex.CurrentLinePos + ", line content:");
			Console.WriteLine("-> " + ex.CurrentLineStr);
			Console.WriteLine("-> Token: " + ex.InvalidTokenStr + ", Type " + ex.Token.TokenType);
		}
	}

	class HexNumberToken : Token
	{
		public HexNumberToken(InputSource source) : base(source)
		{
		}

		public HexNumberToken(InputSource source, AbstractTokenType type) : base(source, type, 1)
		{
		}

		/// <summary>
		/// Reads a "0x" prefix and then every character up to whitespace, newline or '\0', and
		/// parses the part after the prefix as a hex int. For example, "0x1F" gives TokenValue 31,
		/// and "0xFFFFFFFF" gives -1. If parsing fails, the characters stay consumed but TokenStr
		/// and TokenValue are not set here. That happens for "0x" alone (empty digits),
		/// "0x1FFFFFFFF" (too large for int) or "0x1F}" (the brace is read as well).
		/// </summary>
		protected override void extract()
		{
			StringBuilder sb = new StringBuilder();

			if (source.GetCurrentChar() == '0' && source.PeekNextChar() == 'x')
			{
				// its a hex number
				sb.Append(source.ConsumeCurrentChar());
				sb.Append(source.ConsumeCurrentChar());

				char currentChar = source.GetCurrentChar();
				// '\0' is what ProcessToken treats as end of input, so reading stops there too.
				while (!Char.IsWhiteSpace(currentChar) && currentChar != '\n' && currentChar !='\0')
				{
					sb.Append(source.ConsumeCurrentChar());
					currentChar = source.GetCurrentChar();
				}

				int num;
				if (int.TryParse(sb.ToString().Substring(2), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out num))
				{
					base.TokenStr = sb.ToString();
					base.TokenValue = num;
				}
			}
		}
	}

	class BasicTokenizer : AbstractTokenizer
	{
		private Token currentToken;

		public BasicTokenizer(InputSource sourcefile) : base(sourcefile)
		{
		}

		public override Token GetCurrentToken()
		{
			return currentToken;
		}


		/*******************************************************************
		* ProcessToken
		*******************************************************************/
		public override Token ProcessToken()
		{
			// Whitespace is skipped first so that current is the first character of the next
			// token.
			SkipWhiteSpaces();

			Token token;
			char current = source.GetCurrentChar();
			char peek = source.PeekNextChar();
			
			if (current == '\0')
			{
				// EOF
				token = new TokenEOF(source, TokenTypeTestBasic.EOF);
			}
			else if (current == '\n')
			{
				// EOL
				token = new TokenEOL(source, TokenTypeTestBasic.EOL);
			}
			else if (current == '/' && peek == '*')
			{
				// Multi-Line C-Style comment
				token = new DefaultTokenCommentC(source, TokenTypeTestBasic.COMMENT_C_MULTILINE);
			}
			else if (current == '/' && peek == '/')
			{
				// C++ style Single line comment
				token = new DefaultTokenCommentCpp(source, TokenTypeTestBasic.COMMENT_CPP_SINGLELINE);
			}
			else if (current == '0' && peek == 'x')
			{
				// Hex
				token = new HexNumberToken(source, TokenTypeTestBasic.HEX_NUMBER);
			}
			else if (char.IsDigit(current) || current == '-' || current == '+')
			{
				// Number
				token = new DefaultTokenNumber(source, TokenTypeTestBasic.NUMBER);
			}
			else if (SpecialKeyToken.isKeyToken(current))
			{
				// Special key token
				token = new SpecialKeyToken(source);
			}
			else if (current == '\'')
			{
				// Single quoted string
				token = new DefaultTokenSingleQuotedString(source, TokenTypeTestBasic.SINGLE_QUOTED_STRING);
			}
			else if (current == '"')
			{
				// Double quoted string
				token = new DefaultTokenDoubleQuotedString(source, TokenTypeTestBasic.DOUBLE_QUOTED_STRING);
			}
			else
			{
				// Everything else
				token = new DefaultTokenSymbol(source, TokenTypeTestBasic.SYMBOL);
			}
			// Kept so that GetCurrentToken returns the last token produced.
			currentToken = token;
			return token;
		}
	}


	//-------------------------------------------------------------------
	// SpecialKeyToken
	//-------------------------------------------------------------------
	class SpecialKeyToken : Token
	{
		/// <summary>
		/// Any character added here also needs a case in extract, otherwise it is consumed but no
		/// type or string is set.
		/// </summary>
		private static HashSet<char> keySymbols = new HashSet<char> { '{', '}' };

		/// <summary>
		/// ProcessToken uses this constructor without a type; extract assigns the type from the
		/// brace it reads.
		/// </summary>
		public SpecialKeyToken(InputSource source) : base(source)
		{
		}

		public SpecialKeyToken(InputSource source, AbstractTokenType type) : base(source, type, 1)
		{
		}
		


		public static bool isKeyToken(char c)
		{
			return keySymbols.Contains(c);
		}


		protected override void extract()
		{
			// Guard so that nothing is consumed when the current character is not one of the key
			// symbols.
			if (isKeyToken(source.GetCurrentChar()))
			{
				char c = source.ConsumeCurrentChar();
				switch (c)
				{
					case '{':
						// concrete curly opening brace { 
						base.TokenType = TokenTypeTestBasic.KEY_TOKEN_OPENING_CURLY_BRACKET;
						base.TokenStr = c.ToString();
						base.TokenValue = base.TokenStr;
						break;

					case '}':
						// concrete curly closing brace }
						base.TokenType = TokenTypeTestBasic.KEY_TOKEN_CLOSING_CURLY_BRACKET;
						base.TokenStr = c.ToString();
						base.TokenValue = base.TokenStr;
						break;

				}
			}
		}
	}

	/// <summary>
	/// Type-safe enumeration with a private constructor, so only this class creates instances and
	/// each token type is one shared object.
	/// </summary>
	class TokenTypeTestBasic : AbstractTokenType
	{
		public enum ETokenType
		{
			EOF,        // 0
			EOL,        // 1
			SYMBOL,     // 2
			NUMBER,     // 3
			SINGLE_QUOTED_STRING, // 4
			DOUBLE_QUOTED_STRING, // 5
			COMMENT_C_MULTILINE, // 6
			COMMENT_CPP_SINGLELINE, // 7
			HEX_NUMBER, // 8
			KEY_TOKEN_OPENING_CURLY_BRACKET, // 9
			KEY_TOKEN_CLOSING_CURLY_BRACKET // 10
		};

		public static readonly TokenTypeTestBasic EOF = new TokenTypeTestBasic(ETokenType.EOF);
		public static readonly TokenTypeTestBasic EOL = new TokenTypeTestBasic(ETokenType.EOL);
		public static readonly TokenTypeTestBasic SYMBOL = new TokenTypeTestBasic(ETokenType.SYMBOL);
		public static readonly TokenTypeTestBasic NUMBER = new TokenTypeTestBasic(ETokenType.NUMBER);

		public static readonly TokenTypeTestBasic SINGLE_QUOTED_STRING = new TokenTypeTestBasic(ETokenType.SINGLE_QUOTED_STRING);
		public static readonly TokenTypeTestBasic DOUBLE_QUOTED_STRING = new TokenTypeTestBasic(ETokenType.DOUBLE_QUOTED_STRING);

		public static readonly TokenTypeTestBasic COMMENT_C_MULTILINE = new TokenTypeTestBasic(ETokenType.COMMENT_C_MULTILINE);
		public static readonly TokenTypeTestBasic COMMENT_CPP_SINGLELINE = new TokenTypeTestBasic(ETokenType.COMMENT_CPP_SINGLELINE);

		public static readonly TokenTypeTestBasic HEX_NUMBER = new TokenTypeTestBasic(ETokenType.HEX_NUMBER);

		public static readonly TokenTypeTestBasic KEY_TOKEN_OPENING_CURLY_BRACKET = new TokenTypeTestBasic(ETokenType.KEY_TOKEN_OPENING_CURLY_BRACKET);
		public static readonly TokenTypeTestBasic KEY_TOKEN_CLOSING_CURLY_BRACKET = new TokenTypeTestBasic(ETokenType.KEY_TOKEN_CLOSING_CURLY_BRACKET);
		
		public ETokenType Type
		{
			get; protected set;
		}

		private TokenTypeTestBasic(ETokenType type)
		{
			this.Type = type;
		}

		/// <summary>
		/// Returns the enum name, such as "HEX_NUMBER", which is what Print shows as Type.
		/// </summary>
		public override string ToString()
		{
			return this.Type.ToString();
		}
	}
}
