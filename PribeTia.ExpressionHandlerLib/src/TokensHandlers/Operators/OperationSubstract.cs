/*
 * Binary subtraction with broadcasting: op1, popped first, is the right-hand operand, so results
 * are op2 - op1; a one-element operand applies to each element of the other, and unequal lengths
 * throw.
 */
using System;

namespace PribeTia.ExpressionHandlerLib.TokensHandlers.Operators
{
    class OperationSubstract : IOperation
    {
        void IOperation.Eval(OperationsStack os, PribeTia.ExpressionDataLib.OperationContext context)
        {
            var op1 = os.Pop();
            var op2 = os.Pop();

            double[] res;

            if (op2.Length == 1 && op1.Length == 1)
            {
                res = new double[1];
                res[0] = op2[0] - op1[0];
            }

            // Example: op2 = {10} and op1 = {1, 2} give {9, 8}.
            if (op2.Length == 1)
            {
                res = new double[op1.Length];
                for (int i = 0; i < op1.Length; i++)
                {
                    res[i] = op2[0] - op1[i];
                }
            }
            else if (op1.Length == 1)
            {
                res = new double[op2.Length];
                for (int i = 0; i < op2.Length; i++)
                {
                    res[i] = op2[i] - op1[0];
                }
            }
            else
            {
                if (op2.Length != op1.Length)
                    throw new Exception("Add various length of arrays");
                res = new double[op2.Length];

                for (int i = 0; i < op2.Length; i++)
                {
                    res[i] = op2[i] - op1[i];
                }
            }
            
            os.Push(res);
        }

        void IOperation.Validate(OperationValidationStack ovs)
        {
            OperationValidationOperand.TwoSideJoinOperatorRes(ovs);
        }
    }
}
