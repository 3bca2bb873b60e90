// Stands in for DevExpress.Data.Filtering.CriteriaOperator: an expression in bracketed-field syntax.
namespace DevExpress.Data.Filtering
{
    public partial class CriteriaOperator
    {
        private CriteriaOperator(string text) { Text = text; }
        public string Text { get; private set; }

        public static CriteriaOperator Parse(string text)
        {
            // Non-empty text is kept unparsed, so syntax errors surface only at evaluation, not
            // from Parse as in DevExpress.
            return string.IsNullOrEmpty(text) ? null : new CriteriaOperator(text);
        }

        public override string ToString() { return Text; }
    }
}
