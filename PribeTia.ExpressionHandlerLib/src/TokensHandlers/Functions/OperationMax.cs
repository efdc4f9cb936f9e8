/*
 * Maximum aggregation: pops one operand and pushes its largest value, or 0 when it is empty;
 * Validate replaces the marker with a scalar one.
 */
using System;

namespace PribeTia.ExpressionHandlerLib.TokensHandlers.Functions
{
    class OperationMax : IOperation
    {
        void IOperation.Eval(OperationsStack os, PribeTia.ExpressionDataLib.OperationContext context)
        {
            var ops = os.Pop();

            double[] res = new double[1] { 0 };
            if (ops.Length > 0)
            {
                // Seeded with the first value rather than 0, so all-negative input works: {-5, -2}
                // gives -2.
                res[0] = ops[0];
                for (int i = 1; i < ops.Length; i++)
                {
                    res[0] = Math.Max(res[0], ops[i]);
                }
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
