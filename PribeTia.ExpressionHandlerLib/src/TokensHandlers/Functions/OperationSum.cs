/*
 * Sum aggregation: pushes the total of the popped operand as a one-element array, 0 when it is
 * empty; Validate makes the result a scalar marker.
 */
namespace PribeTia.ExpressionHandlerLib.TokensHandlers.Functions
{
    class OperationSum : IOperation
    {
        void IOperation.Eval(OperationsStack os, PribeTia.ExpressionDataLib.OperationContext context)
        {
            var ops = os.Pop();

            double[] res = new double[1] { 0 };
            for (int i = 0; i < ops.Length; i++)
            {
                res[0] += ops[i];
            }
            
            os.Push(res);
        }

        void IOperation.Validate(OperationValidationStack ovs)
        {
            ovs.Pop();
            ovs.Push(new OperationValidationOperand());
        }
    }
}
