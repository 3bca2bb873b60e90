// Stands in for DevExpress.Data.DataControllerBase: builds expression evaluators for a view.
using System;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.Data
{
    public partial class DataControllerBase
    {
        /// <summary>
        /// throwOnError is ignored: the error is always returned through the out argument, whereas
        /// DevExpress throws when it is true.
        /// </summary>
        public ExpressionEvaluator CreateExpressionEvaluator(CriteriaOperator criteria, bool throwOnError, out Exception error)
        {
            error = null;
            try
            {
                var evaluator = new ExpressionEvaluator(criteria);
                evaluator.Check();
                return evaluator;
            }
            catch (Exception ex)
            {
                error = ex;
                return null;
            }
        }
    }
}
