/*
 * Defines an operation that can be evaluated against an operations stack and context, and
 * validated separately on a validation stack.
 */
using PribeTia.ExpressionDataLib;

namespace PribeTia.ExpressionHandlerLib
{
	public interface IOperation
	{
		void Eval(OperationsStack os, OperationContext context);
		void Validate(OperationValidationStack ovs);
	}
}
