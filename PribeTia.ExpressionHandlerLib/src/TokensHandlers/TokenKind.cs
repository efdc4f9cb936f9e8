/*
 * Lists the token categories; TokenOrders checks which of them may start an expression, follow one
 * another, or end it.
 */
using Midavik.Framework.LangTransRes;

namespace PribeTia.ExpressionHandlerLib.TokensHandlers
{
    public enum TokenKind
    {
        Uknown,
        WhiteSpace,
        OneSideRightJoinOperator,
        TwoSideJoinOperator,
        OpeningBracket,
        ClosingBracket,
        FunctionName,
        Number,
        GroupName,
		FieldName,
        GroupWithFieldName,
        FieldNameMerged,
    }
}
