/*
 * Average aggregation: pops one operand and pushes its mean as a one-element array, or 0 for an
 * empty one; Validate turns any marker into a scalar.
 */
namespace PribeTia.ExpressionHandlerLib.TokensHandlers.Functions
{
    class OperationAvg : IOperation
    {
        void IOperation.Eval(OperationsStack os, PribeTia.ExpressionDataLib.OperationContext context)
        {
            var ops = os.Pop();

            double[] res = new double[1] { 0 };
            if (ops.Length > 0)
            {
                for (int i = 0; i < ops.Length; i++)
                {
                    res[0] += ops[i];
                }
                // Example: {2, 4, 9} sums to 15, and 15 / 3 gives 5.
                res[0] /= ops.Length;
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
