/*
 * Defines the fixed set of INI token kinds as shared instances, each one wrapping an ETokenType
 * value. The constructor is private, so the static fields are the only instances there are. Tokens
 * and tests compare these instances directly with ==. ToString returns the enum name, so failure
 * messages show names such as EQUAL_SIGN.
 */
using System;
using GenericTokenizer;

namespace _04_IniFileTokenizer
{
    class IniFileTokenType : AbstractTokenType
    {
        public enum ETokenType
        {
            EOF,
            EOL,
            COMMENT_LINE,
            COMMENT_INVALID,
            SQUARE_BRACKET_LEFT,
            SQUARE_BRACKET_RIGHT,
            EQUAL_SIGN,
            STRING
        }

        public ETokenType Type { get; protected set; }

        /// <summary>
        /// Being private, this constructor lets no code outside the class create further instances,
        /// so each kind has exactly one object.
        /// </summary>
        private IniFileTokenType(ETokenType type)
        {
            Type = type;
        }

        public override string ToString()
        {
            return Type.ToString();
        }
        /// <summary>
        /// Each field pairs with the enum member of the same name. Adding a kind needs both a new
        /// enum member and a new field here.
        /// </summary>
        public static readonly IniFileTokenType EOF = new IniFileTokenType(ETokenType.EOF);
        public static readonly IniFileTokenType EOL = new IniFileTokenType(ETokenType.EOL);
        public static readonly IniFileTokenType COMMENT_LINE = 
            new IniFileTokenType(ETokenType.COMMENT_LINE);
        public static readonly IniFileTokenType COMMENT_INVALID = 
            new IniFileTokenType(ETokenType.COMMENT_INVALID);
        public static readonly IniFileTokenType SQUARE_BRACKET_LEFT = 
            new IniFileTokenType(ETokenType.SQUARE_BRACKET_LEFT);
        public static readonly IniFileTokenType SQUARE_BRACKET_RIGHT = 
            new IniFileTokenType(ETokenType.SQUARE_BRACKET_RIGHT);
        public static readonly IniFileTokenType EQUAL_SIGN = 
            new IniFileTokenType(ETokenType.EQUAL_SIGN);
        public static readonly IniFileTokenType STRING = 
            new IniFileTokenType(ETokenType.STRING);
    }
}
