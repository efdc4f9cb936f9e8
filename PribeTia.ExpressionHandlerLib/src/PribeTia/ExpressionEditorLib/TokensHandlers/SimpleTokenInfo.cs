/*
 * Declares a four-member token type enumeration for numbers, operators and left and right
 * brackets.
 */
namespace PribeTia.ExpressionEditorLib.TokensHandlers
{
    class SimpleTokenInfo
    {
        #region Public classes

        public enum TokenTypeEnum
        {
            Number,
            Operator,
            BracketLeft,
            BracketRight
        };

        #endregion
    }
}
