/*
 * Evaluation stack of operands; scalars are one-element arrays.
 */
using System.Collections.Generic;

namespace PribeTia.ExpressionHandlerLib
{
    public class OperationsStack : Stack<double[]>
    {
        public OperationsStack(): base() { }
    }
}
