/*
 * Serie-field operand: splits a merged "[serie].[field]" value and looks the serie up once, in the
 * constructor. Eval pushes that field's cells for the context's GeoUnitSet as one array.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using PribeTia.ExpressionDataLib;

namespace PribeTia.ExpressionHandlerLib.TokensHandlers.Datasets
{
    class OperationGetSerie : IOperation
    {
        private static readonly Regex serieFieldRegex = new Regex(@"\[(?<SERIE>[^\]]*)\]\.\[(?<FIELD>[^\]]*)\]", RegexOptions.None);
        private readonly TokenInfo parentToken;
        private readonly string fieldName;
        private readonly IExpressionSerie serie;
        private readonly string serieName;

        /// <summary>
        /// For "[a].[b]" the named groups give serie "a" and field "b".
        /// </summary>
        public OperationGetSerie(TokenInfo parentToken, string serieField)
        {
            var match = serieFieldRegex.Match(serieField);
            serieName = match.Result("${SERIE}");
            fieldName = match.Result("${FIELD}");
            serie = SeriesManager.Instance.CurrentSeriesCollection.GetSerieByName(serieName);
            this.parentToken = parentToken;
        }

        void IOperation.Eval(OperationsStack os, PribeTia.ExpressionDataLib.OperationContext context)
        {
            List<double> res = new List<double>();
            res.AddRange(serie.GetCells(context.GeoUnitSet, fieldName));
            os.Push(res.ToArray());
        }

        /// <summary>
        /// Probes the field with an empty unit set; any exception is written on the token and
        /// rethrown, otherwise a vector marker tagged with the serie name is pushed.
        /// </summary>
        void IOperation.Validate(OperationValidationStack ovs)
        {
            try
            {
                serie.GetCells(new int[0], fieldName);
            }
            catch (Exception ex)
            {
                this.parentToken.ErrorMessage = ex.Message;
                throw;
            }
            
            ovs.Push(new OperationValidationOperand(parentToken, serieName));
        }
    }
}
