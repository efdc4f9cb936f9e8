/*
 * Compiles an infix expression into a list of IOperation objects and evaluates them with a stack
 * of double arrays. The private constructor, reached through CompileExpression, runs the steps in
 * order: Tokenize splits the text with the regex table, ValidateTokensOrders rejects badly ordered
 * or unknown tokens, ConvertToOnp reorders tokens into postfix form, CompileOnp maps each token to
 * an operation, and Validate dry-runs them on a stack of scalar or vector markers. Any exception
 * stops the chain, and only its message is kept in ErrorMessage. The token list is shared with
 * callers through GetTokens and keeps error text and merged values written by the later steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PribeTia.ExpressionDataLib;
using PribeTia.ExpressionHandlerLib.ExpressionExceptions;
using PribeTia.ExpressionHandlerLib.TokensHandlers;

namespace PribeTia.ExpressionHandlerLib
{
    public class ExpressionExecutor
    {
        #region Private

        #region Static

        /// <summary>
        /// Pattern and type-tag pairs; Tokenize tries them in list order and takes the first one
        /// that matches exactly at the current position, and the tag becomes TokenInfo.TokenType.
        /// </summary>
        private static readonly List<KeyValuePair<Regex, string>> patterrns2types;

        static ExpressionExecutor()
        {
            const string patternWhiteSpaces            = @"\s+";
            // Matches "12", ".5", "3.25", "1e5" or "2.5E-3" but never a leading sign, which is an
            // operator token; in "12." only "12" matches and the dot is left as unmatched text.
            const string patternNumbers                = @"((\d*(\.\d+))|(\d+))([eE][\+\-]?((\d*(\.\d+)?)|(\d+)))?";
            const string patternLatchSerieFunctionName = @"([A-Za-z]+)";
            const string patternOperators              = @"([\+\-\*\/])";
            const string patternBrackets               = @"([\(\)])";
            // A group is any text in square brackets up to the first ']', and a field is the same
            // preceded by a dot, so "[a].[b]" splits into "[a]" and ".[b]".
            const string patternGroupName              = @"(\[[^\]]*\])";
            const string patternFieldName              = @"(\.\[[^\]]*\])";
            patterrns2types = new List<KeyValuePair<Regex, string>>(new[]
                                                                    {
                                                                        new KeyValuePair<Regex, string>(new Regex(patternWhiteSpaces),            "ws"),
                                                                        new KeyValuePair<Regex, string>(new Regex(patternOperators),              "os"),
                                                                        new KeyValuePair<Regex, string>(new Regex(patternBrackets),               "os2"),
                                                                        new KeyValuePair<Regex, string>(new Regex(patternLatchSerieFunctionName), "func"),
                                                                        new KeyValuePair<Regex, string>(new Regex(patternNumbers),                "n"),
                                                                        new KeyValuePair<Regex, string>(new Regex(patternGroupName),              "gname"),
                                                                        new KeyValuePair<Regex, string>(new Regex(patternFieldName),              "fname")
                                                                    });
        }
        #endregion

        private readonly List<TokenInfo> tokens;
        private string errorMessage;

        /// <summary>
        /// Stays null when only tokenizing or when a step before CompileOnp throws; a Validate
        /// failure leaves it set, so ErrorMessage, not this field, tells whether compilation
        /// succeeded.
        /// </summary>
        private List<IOperation> compiledOperations;

        /// <summary>
        /// Every exception is caught here and reduced to its message, so building never throws for
        /// bad text; a null expression fails inside Tokenize and is caught the same way.
        /// </summary>
        private ExpressionExecutor(string expression, bool tokenizeOnly)
        {
            compiledOperations = null;
            errorMessage = string.Empty;
            tokens = new List<TokenInfo>();
            try
            {
                Tokenize(tokens, expression);

                // With tokenizeOnly the tokens already have kinds and error text from TokenInfo,
                // but no ordering checks, merging or operations are done.
                if (tokenizeOnly)
                    return;

                ValidateTokensOrders(tokens);

                var onpTokenList = ConvertToOnp(tokens);
                compiledOperations = CompileOnp(onpTokenList);
                Validate();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
        }

        #endregion
        /// <summary>
        /// Returns the live list, not a copy, so callers see error messages and the merged
        /// group-field values written during compilation.
        /// </summary>
        public IEnumerable<TokenInfo> GetTokens()
        {
            return tokens;
        }

        /// <summary>
        /// Empty after a successful compile; otherwise the first exception's message, for example
        /// "Error at (3) : Unexpected text".
        /// </summary>
        public string ErrorMessage { get { return errorMessage; } }

        private List<IOperation> CompileOnp(List<TokenInfo> onpTokens)
        {
            var tokensFactory = new TokensFactory();
            var result = new List<IOperation>();
            foreach (var iToken in onpTokens)
            {
                result.Add(tokensFactory.Get(iToken));
            }
            return result;
        }

        /// <summary>
        /// Three passes: fold each field token into its group, fix priority and operand count of
        /// every sign, then a shunting-yard pass in which numbers and groups go straight to output
        /// while operators, functions and brackets wait on a stack. Whitespace never reaches the
        /// output. Example: "8-2-1" becomes 8 2 - 1 -, and "sum([a].[b])*2" becomes [a].[b] sum 2
        /// *.
        /// </summary>
        private List<TokenInfo> ConvertToOnp(List<TokenInfo> input)
        {
            bool expectNumber = true;
            var stack = new Stack<TokenInfo>();
            var onp = new List<TokenInfo>();
            
            List<TokenInfo> mergedInput = new List<TokenInfo>();
            // Only input[i - 1] is checked, so whitespace between group and field, as in "[a]
            // .[b]", throws "Expected serie before field name"; the field token itself is left out
            // of mergedInput.
            for (int i = 0; i < input.Count; i++)
            {
                var token = input[i];
                if (token.TokenType == "fname")
                {
                    if (i == 0)
                        throw new ExpressionBaseException(token, "Unexpected token of type field");

                    if (input[i - 1].TokenType != "gname")
                        throw new ExpressionBaseException(token, "Expected serie before field name");

                    // Last() is that group token, since group tokens are always added; it is
                    // edited in place, so the merge also shows in the list returned by GetTokens.
                    mergedInput.Last().MergeGroupWithField(token);
                }
                else
                {
                    mergedInput.Add(token);
                }
            }
            input = mergedInput;

            // A sign is unary when an operand is expected: at the start, after an operator or
            // after "(". For "-2*3", the "-" gets priority 2 and one operand. Whitespace changes
            // nothing, so " -2" and "( -2)" keep the sign unary.
            foreach (var token in input)
            {
                if (token.TokenType == "ws")
                    continue;
                switch (token.TokenValue)
                {
                    case "+":
                    case "-":
                        // expectNumber becomes true only at the start and after "(", and every
                        // operator, ")" and operand clear it, so in "2*-3" the "-" gets priority 1
                        // and two operands, matching what TokenInfo already assigned.
                        if (expectNumber)
                        {
                            //jednoargumentowy
                            token.Priority = 2;
                            token.Operands = 1;
                            expectNumber = false;
                            continue;
                        }
                        else
                        {
                            token.Priority = 1;
                            token.Operands = 2;
                            expectNumber = false;
                        }
                        continue;
                    // Priority 3 puts "*" and "/" above binary signs (1) and unary signs (2).
                    case "*":
                    case "/":
                        token.Priority = 3;
                        token.Operands = 2;
                        expectNumber = false;
                        continue;
                    case "(":
                        expectNumber = true;
                        continue;
                    case ")":
                        expectNumber = false;
                        continue;
                }
                //jezeli nie byl zaden z powyzszych to argument jest albo liczbą
                // albo funkcją funkcja wymaga argumentu prawostronnego
                expectNumber = false;
            }

            //dokladamy wszystko na wyjscie z ONP
            foreach (var token in input)
            {
                switch (token.TokenType)
                {

                    // Merged group-field tokens keep the type "gname", so they are output here as
                    // single operands.
                    case "n": //liczba na wyjcie
                    case "gname": //liczba na wyjcie
                        onp.Add(token);
                        continue;

                    // A function waits on the stack until the ")" closing its argument is handled,
                    // or until the final drain if none follows.
                    case "func":
                        //funkcje zawsze na stos
                        stack.Push(token);
                        continue;

                    case "os2":
                        // nawias otwarty na stos
                        if (token.TokenValue == "(")
                        {
                            stack.Push(token);
                            continue;
                        }
                        // nawias zamknięty - ściągamy ze stosu aż do otwartego
                        break;

                    case "os":
                        // Pops while the top is an operator that is unary or whose priority is not
                        // lower than the new one, so equal priorities group left to right: in
                        // "8-2-1" the first "-" is emitted before the second is pushed. A unary
                        // sign on top is always emitted, so "-2*3" gives 2 - 3 *; a function or
                        // "(" on top stops the loop.
                        while (stack.Count > 0)
                        {
                            var top = stack.Peek();
                            // jeżeli na stosie leży operator
                            // to trzeba wywalić go na wyjście
                            if (top.TokenType != "os" || (top.Operands != 1 && top.Priority < token.Priority))
                                break;
                            onp.Add(stack.Pop());
                        }
                        stack.Push(token);
                        break;
                    // Whitespace and any other untyped tokens are dropped here.
                    default:
                        continue;
                }
                // Only ")" passes this test: it pops operators to output until the matching "(",
                // discards that bracket, and throws when the stack runs out first.
                if (token.TokenValue == ")")
                {
                    if (stack.Count > 0)
                    {
                        var top = stack.Pop();
                        while (top.TokenValue != "(")
                        {
                            onp.Add(top);
                            if (stack.Count == 0)
                            {
                                throw new ExpressionBaseException(token, "No corresponding '(' found.");
                            }
                            top = stack.Pop();
                        }
                        // jeżeli trafilismy na funkcję to wywalamy ją na wyjście
                        if (stack.Count > 0)
                        {
                            // The function whose argument list just closed is emitted right after
                            // it, as in [a].[b] sum.
                            TokenInfo temp = stack.Peek();
                            if (temp.TokenType == "func")
                            {
                                temp = stack.Pop();
                                onp.Add(temp);
                            }
                        }
                    }
                    else
                    {
                        throw new ExpressionBaseException(token, "No corresponding '(' found.");
                    }
                }
            }
            

            //ściągamy ze stosu wszystko co zostało
            while (stack.Count > 0)
            {
                // Leftovers are emitted top first, including any "(" that was never closed.
                onp.Add(stack.Pop());
            }
            return onp;
        }

        /// <summary>
        /// Dry-runs the postfix list, with each operation popping and pushing markers the way Eval
        /// pops and pushes arrays; a marker records only scalar or vector and which serie. A serie
        /// column that reaches the end without an aggregation leaves a vector marker and fails.
        /// </summary>
        public void Validate()
        {
            if (compiledOperations == null)
                throw new Exception("Compilation error");

            OperationValidationStack ovs = new OperationValidationStack();

            foreach (var iOperation in compiledOperations)
            {
                iOperation.Validate(ovs);
            }

            // Zero markers fail here too, with the same message.
            if(ovs.Count != 1)
                throw new Exception("Expression returns multiple results");

            var opRes = ovs.Pop();
            // Only vector markers carry a token, so ParentToken is non-null here; the text is
            // stored on it first so the one-argument exception constructor picks it up.
            if (opRes.IsVector)
            {
                opRes.ParentToken.ErrorMessage = "Expression returns vector results. Use aggregation.";
                throw new ExpressionBaseException(opRes.ParentToken);
            }
        }

        /// <summary>
        /// Runs the operations on a fresh stack, with scalars as one-element arrays. Returns 0 when
        /// nothing is compiled, when not exactly one array remains, or when that array is not one
        /// element long. Exceptions thrown by operations are not caught here.
        /// </summary>
        public double Eval(OperationContext operationContext)
        {
            OperationsStack os = new OperationsStack();

            if (compiledOperations != null)
            {
                foreach (var iOperation in compiledOperations)
                {
                    iOperation.Eval(os, operationContext);
                }
                
                if(os.Count != 1)
                    return 0;
                var res = os.Pop();
                if(res.Length != 1)
                    return 0;

                return res[0];
            }

            return 0;
        }

        #region Static

        /// <summary>
        /// Check ErrorMessage on the result; with tokenizeOnly set, no operations are built and
        /// Eval returns 0.
        /// </summary>
        public static ExpressionExecutor CompileExpression(string expression, bool tokenizeOnly)
        {
            return new ExpressionExecutor(expression, tokenizeOnly);
        }

        #endregion

        #region Private

        /// <summary>
        /// i is the scan position and j the start of text no pattern has claimed yet; on a match at
        /// i, the pending j..i text is added first as an untyped token, then the match. Example: "1
        /// @# 2" gives "1", " ", "@#" with empty type at position 2, " ", "2".
        /// </summary>
        private void Tokenize(List<TokenInfo> tokens, string expression)
        {
            TokenInfo lastToken = null;
            
            int i = 0;
            int j = 0;
            while (i < expression.Length)
            {
                bool matched = false;
                foreach (var patternRegexp in patterrns2types)
                {
                    // Match(expression, i) searches forward from i, so the Index check turns away
                    // a match found later in the text.
                    Match match = patternRegexp.Key.Match(expression, i);
                    if (match.Success &&
                        match.Length > 0 &&
                        match.Index == i)
                    {
                        matched = true;

                        if (j < i)
                        {
                            // Each token updates lastToken through ref, which TokenInfo reads to
                            // tell unary from binary signs.
                            tokens.Add(new TokenInfo(j, expression.Substring(j, i - j), string.Empty, ref lastToken));
                        }
                        tokens.Add(new TokenInfo(i, match.Value, patternRegexp.Value, ref lastToken));

                        i += match.Length;
                        j = i;
                        break;
                    }
                }
                if(!matched)
                    i++;
            }

            // Flushes unmatched text at the end, such as "#" in "2+#".
            if (j < i)
            {
                tokens.Add(new TokenInfo(j, expression.Substring(j, i - j), string.Empty, ref lastToken));
            }
        }

        /// <summary>
        /// Any token with an empty type is text no pattern matched; its exception takes the
        /// "Unexpected text" set by TokenInfo, so such a token at position 2 is reported as "Error
        /// at (3) : Unexpected text".
        /// </summary>
        private void ValidateTokensOrders(List<TokenInfo> tokens)
        {
            TokenOrders.ValidateTokenOrders(tokens, true);
            foreach (var token in tokens)
            {
                if (string.IsNullOrEmpty(token.TokenType))
                {
                    throw new ExpressionUknownTokenTypeException(token);
                }
            }
        }

        #endregion
    }
}
