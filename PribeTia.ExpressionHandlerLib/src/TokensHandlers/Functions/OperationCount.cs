/*
 * Count aggregation: pushes the number of values in the popped operand, e.g. 3 for a three-cell
 * column and 1 for a scalar; validation yields a scalar marker.
 */
namespace PribeTia.ExpressionHandlerLib.TokensHandlers.Functions
{
    class OperationCount : IOperation
    {
        void IOperation.Eval(OperationsStack os, PribeTia.ExpressionDataLib.OperationContext context)
        {
            var ops = os.Pop();

            double[] res = new double[]{ ops.Length };

            os.Push(res);
        }

        void IOperation.Validate(OperationValidationStack ovs)
        {
            ovs.Pop();
            ovs.Push(new OperationValidationOperand());
        }
    }
}
