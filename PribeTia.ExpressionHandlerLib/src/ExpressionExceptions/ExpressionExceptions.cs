/*
 * Exceptions tied to one token of the parsed expression. Message combines the token's 0-based
 * position and a text into "Error at (n) : text", with n counted from 1.
 */
using System;
using System.Globalization;
using PribeTia.ExpressionHandlerLib.TokensHandlers;

namespace PribeTia.ExpressionHandlerLib.ExpressionExceptions
{
    public class ExpressionBaseException : Exception
    {
        private readonly TokenInfo errorToken;
        private readonly string    message;

        /// <summary>
        /// Also writes the message onto the token itself, so the failing token is marked in the
        /// token list callers read.
        /// </summary>
        public ExpressionBaseException(TokenInfo errorToken, string message)
        {
            this.errorToken = errorToken;
            errorToken.ErrorMessage = this.message = message;
        }

        /// <summary>
        /// Uses the token's own error text when it has one; otherwise the message falls back to the
        /// exception's type name.
        /// </summary>
        public ExpressionBaseException(TokenInfo errorToken)
        {
            this.errorToken = errorToken;
            if (errorToken.IsValid)
            {
                message = GetType().Name;
            }
            else
            {
                message = errorToken.ErrorMessage;
            }
        }

        public override string Message { get { return string.Format(CultureInfo.InvariantCulture, "Error at ({0}) : {1}", errorToken.Possition + 1, message); } }

        public int Position { get { return errorToken.Possition; } }
    }

    public class ExpressionUknownTokenTypeException : ExpressionBaseException
    {
        public ExpressionUknownTokenTypeException(TokenInfo errorToken) : base(errorToken) { }
    }
}
