/*
 * Binary division with the same broadcasting as addition. The top of the stack is the divisor and
 * the array below it the dividend; a zero divisor gives 0 for that element instead of infinity or
 * NaN.
 */
using System;

namespace PribeTia.ExpressionHandlerLib.TokensHandlers.Operators
{
    class OperationDivide : IOperation
    {
        void IOperation.Eval(OperationsStack os, PribeTia.ExpressionDataLib.OperationContext context)
        {
            // op1, popped first, is the divisor: with postfix 6 2, op1 is {2} and op2 is {6},
            // giving 3.
            var op1 = os.Pop();
            var op2 = os.Pop();

            double[] res;
            if (op2.Length == 1 && op1.Length == 1)
            {
                res = new double[1];
                if (op1[0] != 0)
                {
                    res[0] = op2[0]/op1[0];
                }
                else
                {
                    res[0] = 0;
                }
            }

            if (op2.Length == 1)
            {
                res = new double[op1.Length];
                for (int i = 0; i < op1.Length; i++)
                {
                    // Zero is checked per element: {6} divided by {2, 0} gives {3, 0}.
                    if(op1[i] != 0)
                    {
                        res[i] = op2[0] / op1[i];
                    }
                    else
                    {
                        res[i] = 0;
                    }
                }
            }
            else if (op1.Length == 1)
            {
                res = new double[op2.Length];
                for (int i = 0; i < op2.Length; i++)
                {
                    if (op1[0] != 0)
                    {
                        res[i] = op2[i] / op1[0];
                    }
                    else
                    {
                        res[i] = 0;
                    }
                }
            }
            else
            {
                if (op2.Length != op1.Length)
                    throw new Exception("Add various length of arrays");
                res = new double[op2.Length];

                for (int i = 0; i < op2.Length; i++)
                {
                    if (op1[i] != 0)
                    {
                        res[i] = op2[i] / op1[i];
                    }
                    else
                    {
                        res[i] = 0;
                    }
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
