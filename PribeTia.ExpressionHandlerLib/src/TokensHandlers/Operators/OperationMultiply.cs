/*
 * Binary multiplication with broadcasting: a one-element operand scales each element of the other,
 * equal-length arrays multiply element by element, and unequal lengths throw.
 */
using System;

namespace PribeTia.ExpressionHandlerLib.TokensHandlers.Operators
{
    class OperationMultiply : IOperation
    {
        void IOperation.Eval(OperationsStack os, PribeTia.ExpressionDataLib.OperationContext context)
        {
            var op1 = os.Pop();
            var op2 = os.Pop();

            double[] res;

            if (op1.Length == 1 && op2.Length == 1)
            {
                res = new double[1];
                res[0] = op1[0] * op2[0];
            }

            // Example: {2} with {1, 2, 3} gives {2, 4, 6}.
            if (op1.Length == 1)
            {
                res = new double[op2.Length];
                for (int i = 0; i < op2.Length; i++)
                {
                    res[i] = op1[0] * op2[i];
                }
            }
            else if (op2.Length == 1)
            {
                res = new double[op1.Length];
                for (int i = 0; i < op1.Length; i++)
                {
                    res[i] = op1[i] * op2[0];
                }
            }
            else
            {
                if (op1.Length != op2.Length)
                    throw new Exception("Add various length of arrays");
                res = new double[op1.Length];

                for (int i = 0; i < op1.Length; i++)
                {
                    res[i] = op1[i] * op2[i];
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
