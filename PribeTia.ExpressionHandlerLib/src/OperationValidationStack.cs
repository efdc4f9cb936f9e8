/*
 * Markers for the validation dry run: each stands for one operand and records only whether it is a
 * serie column (a vector), which serie, and the token to blame. Binary operators combine two
 * markers through TwoSideJoinOperatorRes.
 */
using System.Collections.Generic;
using PribeTia.ExpressionHandlerLib.ExpressionExceptions;
using PribeTia.ExpressionHandlerLib.TokensHandlers;

namespace PribeTia.ExpressionHandlerLib
{
    public class OperationValidationOperand
    {
        private readonly bool              isVector;
        private readonly TokenInfo         parentToken;
        private readonly string            vectorType;

        public OperationValidationOperand()
        {
            isVector   = false;
            vectorType = string.Empty;
            parentToken = null;
        }

        /// <summary>
        /// A non-empty vectorType makes the marker a vector; OperationGetSerie passes the serie
        /// name.
        /// </summary>
        public OperationValidationOperand(TokenInfo parentToken, string vectorType)
        {
            this.vectorType = vectorType;
            isVector = !string.IsNullOrEmpty(vectorType);
            this.parentToken = parentToken;
        }

        public TokenInfo ParentToken
        {
            get { return parentToken; }
        }

        public bool IsVector
        {
            get { return isVector; }
        }

        public string VectorType
        {
            get { return vectorType; }
        }

        /// <summary>
        /// Pops the right-hand marker, then the left. Two vectors must share a serie name: [a].[x]
        /// with [a].[y] passes, but [a].[x] with [b].[x] marks both tokens and throws. Otherwise
        /// the vector side is kept, and two scalars give a scalar.
        /// </summary>
        public static void TwoSideJoinOperatorRes(OperationValidationStack ovs)
        {
            var vop = ovs.Pop();
            var vod = ovs.Pop();
            if (vop.IsVector && vod.IsVector)
            {
                if(vop.VectorType != vod.VectorType)
                {
                    vop.parentToken.ErrorMessage = "Conflict with serie " + vod.parentToken.TokenValue;
                    vod.parentToken.ErrorMessage = "Conflict with serie " + vop.parentToken.TokenValue;
                    throw new ExpressionBaseException(vop.parentToken, "Different series columns cannot be merged");
                }
                else
                    ovs.Push(vop);
            }
            else
            {
                if (vop.IsVector)
                {
                    ovs.Push(vop);
                }
                else
                {
                    ovs.Push(vod);
                }
            }
        }
    }

    public class OperationValidationStack : Stack<OperationValidationOperand>
    {
    }
}
