/*
 * One lexical token: its start offset, text and pattern tag, plus the kind, priority and operand
 * count derived from them when it is built. The constructor classifies the token by the previous
 * significant token passed by reference and then updates that reference, so tokens must be built
 * in text order. Later stages write error text onto the token, ConvertToOnp overwrites Priority
 * and Operands, and MergeGroupWithField folds a following field token into a group token.
 */
using System.Globalization;
using PribeTia.ExpressionHandlerLib.TokensHandlers;

namespace PribeTia.ExpressionHandlerLib.TokensHandlers
{
    public class TokenInfo
    {
        /// <summary>
        /// 0-based character offset into the expression; exception messages show it plus one.
        /// </summary>
        private readonly int    pos;
        private string          tokenValue;
        /// <summary>
        /// Pattern tag such as "n" or "gname", or empty for unmatched text; readonly, so a merged
        /// group-field token keeps "gname".
        /// </summary>
        private readonly string type;
        private TokenKind       tokenKind;
        private string errorMessage;

        private int operands;
        private int priority;

        /// <summary>
        /// lastToken is the previous token that was neither whitespace nor unmatched text, or null
        /// at the start.
        /// </summary>
        public TokenInfo(int pos, string tokenValue, string type, ref TokenInfo lastToken)
        {
            this.pos        = pos;
            this.tokenValue = tokenValue;
            this.type = type;
            lastToken = AssignTokenKind(lastToken);
        }

        /// <summary>
        /// A token stays valid until some step writes a non-empty error message on it.
        /// </summary>
        public bool IsValid { get { return string.IsNullOrEmpty(errorMessage); } }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public TokenKind TokenKind
        {
            get { return tokenKind; }
            set { tokenKind = value; }
        }

        /// <summary>
        /// Returns the token the next one should treat as its predecessor: the old lastToken for
        /// unmatched text and whitespace, so both are skipped over, and this token otherwise.
        /// </summary>
        public TokenInfo AssignTokenKind(TokenInfo lastToken)
        {
            if (string.IsNullOrEmpty(type))
            {
                tokenKind = TokenKind.Uknown;
                errorMessage = "Unexpected text";
                return lastToken;
            }

            if (type == "ws")
            {
                tokenKind = TokenKind.WhiteSpace;
                errorMessage = string.Empty;
                return lastToken;
            }

            switch (TokenValue)
            {
                case "+":
                case "-":
                    // Whitespace is skipped, so the sign in " -1" and "(-1)" gets priority 2 and
                    // one operand, while in "3 -1" it gets priority 1 and two.
                    if (lastToken == null ||
                               lastToken.TokenKind == TokenKind.OpeningBracket)
                    {
                        priority  = 2;
                        operands  = 1;
                        tokenKind = TokenKind.OneSideRightJoinOperator;
                    }
                    else
                    {
                        priority  = 1;
                        operands  = 2;
                        tokenKind = TokenKind.TwoSideJoinOperator;
                    }
                    break;
                case "*":
                case "/":
                    priority  = 3;
                    operands  = 2;
                    tokenKind = TokenKind.TwoSideJoinOperator;
                    break;
                case "(":
                    tokenKind = TokenKind.OpeningBracket;
                    break;
                case ")":
                    tokenKind = TokenKind.ClosingBracket;
                    break;
                default:
                    switch (type)
                    {
                        case "func":
                            tokenKind = TokenKind.FunctionName;
                            break;
                        case "n":
                            tokenKind = TokenKind.Number;
                            break;
                        case "gname":
                            tokenKind = TokenKind.GroupName;
                            break;
                        case "fname":
                            tokenKind = TokenKind.FieldName;
                            break;
                    }
                    break;
            }
            return this;
        }

        public int Possition
        {
            get { return pos; }
        }

        public override string ToString()
        {
            // Comma-separated dump of position, kind, value, priority, operands and error text.
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5}", pos, tokenKind, tokenValue, priority, operands, errorMessage);
        }

        public string TokenValue { get { return tokenValue; } set { tokenValue = value; } }

        public string TokenType { get { return type; } }

        public int Operands { get { return operands; } set { operands = value; } }

        public int Priority { get { return priority; } set { priority = value; } }

        /// <summary>
        /// Appends the field's text and error text to this group token, so "[a]" and ".[b]" give
        /// "[a].[b]", and marks the field token as merged; position and TokenType stay those of the
        /// group.
        /// </summary>
        internal void MergeGroupWithField(TokenInfo token)
        {
            this.tokenValue += token.tokenValue;
            this.tokenKind = TokenKind.GroupWithFieldName;
            this.ErrorMessage += token.ErrorMessage;
            token.tokenKind = TokenKind.FieldNameMerged;
        }
    }
}
