/*
 * Unary plus: Eval and Validate leave their stacks untouched, so the operand stands for the
 * result.
 */
namespace PribeTia.ExpressionHandlerLib.TokensHandlers.Operators
{
    class OperationPlus : IOperation
    {
        void IOperation.Eval(OperationsStack os, PribeTia.ExpressionDataLib.OperationContext context)
        {
        }

        void IOperation.Validate(OperationValidationStack ovs)
        {
        }
    }
}
