/*
 * Constant operand: parsed once at construction, pushed as a one-element array by Eval, and as a
 * scalar marker by Validate.
 */
using System.Globalization;

namespace PribeTia.ExpressionHandlerLib.TokensHandlers.Datasets
{
    class OperationConst : IOperation
    {
        private readonly double constValue;

        /// <summary>
        /// Invariant culture, so "2.5" parses with a dot on any locale.
        /// </summary>
        public OperationConst(string tokenValue)
        {
            constValue = double.Parse(tokenValue, CultureInfo.InvariantCulture);
        }

        void IOperation.Eval(OperationsStack os, PribeTia.ExpressionDataLib.OperationContext context)
        {
            var res = new double[]{constValue};
            os.Push(res);
        }

        void IOperation.Validate(OperationValidationStack ovs)
        {
            ovs.Push(new OperationValidationOperand());
        }
    }
}
