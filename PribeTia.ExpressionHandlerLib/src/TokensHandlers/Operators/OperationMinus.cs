/*
 * Unary negation: pushes a new array with every sign flipped, {2, -3} becoming {-2, 3}; Validate
 * leaves the operand's marker in place.
 */
namespace PribeTia.ExpressionHandlerLib.TokensHandlers.Operators
{
    class OperationMinus : IOperation
    {
        void IOperation.Eval(OperationsStack os, PribeTia.ExpressionDataLib.OperationContext context)
        {
            var op = os.Pop();
            var res = new double[op.Length];

            for (int i = 0; i < op.Length; i++)
            {
                res[i] = -op[i];
            }
            os.Push(res);
        }

        void IOperation.Validate(OperationValidationStack ovs)
        {
        }
    }
}
