/*
 * Checks the formula engine against a small in-memory series collection. Each evaluation registers
 * a fresh collection with the shared series manager, compiles the formula and evaluates it over
 * units 1 to 4, then hands back the expression's error message with the value. Series A has field
 * v (the unit itself) and field w (ten times the unit); series B has field x, which is always 100.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PribeTia.ExpressionDataLib;
using PribeTia.ExpressionHandlerLib;
using Xunit;

namespace Tm.Tests
{
    public class ExpressionTests
    {
        private class Serie : IExpressionSerie
        {
            private readonly Dictionary<string, Func<int, double>> _fields;
            public Serie(Dictionary<string, Func<int, double>> fields) { _fields = fields; }
            public string[] GetFieldNames() { return _fields.Keys.ToArray(); }
            /// <summary>
            /// Each unit is mapped through the field's function; a field name missing from the
            /// dictionary throws from its indexer.
            /// </summary>
            public double[] GetCells(IEnumerable<int> units, string field) { return units.Select(_fields[field]).ToArray(); }
        }

        private class Series : IExpressionSeriesCollection
        {
            private readonly Dictionary<string, Serie> _series = new Dictionary<string, Serie>
            {
                { "A", new Serie(new Dictionary<string, Func<int, double>> { { "v", u => u }, { "w", u => 10 * u } }) },
                { "B", new Serie(new Dictionary<string, Func<int, double>> { { "x", u => 100 } }) }
            };
            public string[] GetSeriesNames() { return _series.Keys.ToArray(); }
            public IExpressionSerie GetSerieByName(string name)
            {
                if (!_series.ContainsKey(name)) throw new Exception("Serie '" + name + "' not found");
                return _series[name];
            }
        }

        private static double Eval(string formula, out string error)
        {
            SeriesManager.Instance.RegisterSeriesCollection(new Series());
            var expression = ExpressionExecutor.CompileExpression(formula, false);
            double value = expression.Eval(new OperationContext(new[] { 1, 2, 3, 4 }));
            error = expression.ErrorMessage;
            return value;
        }

        [Fact]
        public void FormulasOverSeriesAreEvaluatedPerUnitSetAndWrongOnesReportTheirError()
        {
            string error;
            Assert.Equal(7, Eval("1+2*3", out error));
            Assert.Equal(-2, Eval("( -2)", out error));
            // Over units 1 to 4, the sum of v is 10 and the count is 4, so 10/4 = 2.5; the max of
            // w is 40; and 10 + 4×100 gives 410 below.
            Assert.Equal(2.5, Eval("sum([A].[v])/count([A].[v])", out error));
            Assert.Equal(40, Eval("max([A].[w])", out error));
            Assert.Equal(410, Eval("sum([A].[v]) + sum([B].[x])", out error));
            // Only the message of the last evaluation before this line is checked here.
            Assert.Equal("", error);

            Eval("sum([A].[v]+[B].[x])", out error);
            Assert.Contains("Different series", error);
            Eval("1+", out error);
            Assert.EndsWith("Invalid '+' at the end", error);
        }
    }
}
