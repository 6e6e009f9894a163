/*
 * Empty base for token kind markers that a Token carries in TokenType.
 */
namespace GenericTokenizer
{
    public abstract class AbstractTokenType
    {
        protected AbstractTokenType() {}
    }
}
