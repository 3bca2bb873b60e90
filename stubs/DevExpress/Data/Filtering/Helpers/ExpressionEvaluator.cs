// Stands in for DevExpress.Data.Filtering.Helpers.ExpressionEvaluator: evaluates an expression through System.Data expressions.
using System.Data;

namespace DevExpress.Data.Filtering.Helpers
{
    public partial class ExpressionEvaluator
    {
        private readonly string expression;

        public ExpressionEvaluator(CriteriaOperator criteria) { expression = criteria == null ? null : criteria.Text; }

        internal void Check()
        {
            new DataColumn("c", typeof(object), expression);
        }

        public object Evaluate(object row)
        {
            var table = new DataTable();
            if (row is DataRowView view)
            {
                foreach (DataColumn c in view.Row.Table.Columns) table.Columns.Add(c.ColumnName, c.DataType);
                table.Rows.Add(view.Row.ItemArray);
            }
            else table.Rows.Add(table.NewRow());
            // Results are typed double here, whereas DevExpress returns the expression's own type.
            table.Columns.Add("__result", typeof(double), expression);
            return table.Rows[0]["__result"];
        }
    }
}
