/*
 * Turns a classified token into its IOperation by switching on the TokenType string, then on the
 * token's value or operand count. "n" tokens become constants, and "os" tokens become unary sign
 * or binary arithmetic operations. "gname" tokens become a series lookup, and "func" tokens become
 * aggregate functions. Any failure, including an unmatched type or value, is rethrown as an
 * ExpressionBaseException that carries the token and the inner message.
 */
using System;
using PribeTia.ExpressionHandlerLib.ExpressionExceptions;
using PribeTia.ExpressionHandlerLib.TokensHandlers.Datasets;
using PribeTia.ExpressionHandlerLib.TokensHandlers.Functions;
using PribeTia.ExpressionHandlerLib.TokensHandlers.Operators;
using System.Globalization;

namespace PribeTia.ExpressionHandlerLib.TokensHandlers
{
    internal class TokensFactory
    {
        public IOperation Get(TokenInfo token)
        {
            try
            {
                switch (token.TokenType)
                {
                    case "n":
                        return new OperationConst(token.TokenValue);
                    case "os":
                        // An operand count of 1 marks a leading sign, so "-" in "-3" becomes
                        // OperationMinus; any other count falls through to the binary operators.
                        if (token.Operands == 1)
                        {
                            switch (token.TokenValue)
                            {
                                case "+":
                                    return new OperationPlus();
                                case "-":
                                    return new OperationMinus();
                                default:
                                    throw new ExecutionEngineException("sign '+' or '-' expected");
                            }
                        }
                        switch (token.TokenValue)
                        {
                            case "+":
                                return new OperationAdd();
                            case "-":
                                return new OperationSubstract();
                            case "*":
                                return new OperationMultiply();
                            case "/":
                                return new OperationDivide();
                            default:
                                throw new ExecutionEngineException("Operator '+','-','*','/' expected");
                        }
                    case "gname":
                        return new OperationGetSerie(token, token.TokenValue);

                    case "func":
                        switch (token.TokenValue)
                        {
                            case "sum": return new OperationSum();
                            case "count": return new OperationCount();
                            case "avg": return new OperationAvg();
                            case "max": return new OperationMax();
                            case "min": return new OperationMin();
                            default:
                                throw new ExecutionEngineException(string.Format(CultureInfo.InvariantCulture, "Undeined function [{0}].\r\n" +
                                "Use 'sum','count','avg','max','min'", token.TokenValue));
                        }
                }
                // Reached when TokenType matches no case above, such as a bracket token; the catch
                // below then attaches the token.
                throw new ExecutionEngineException();
            }
            catch (Exception e)
            {
                // Also wraps exceptions from the operation constructors, so failures from this
                // method reach callers tied to the failing token.
                throw new ExpressionBaseException(token, e.Message);
            }
        }
    }
}
