// Stands in for DevExpress.XtraGrid.StyleFormatConditionCollection: the format conditions of a grid view.
using System.Collections.ObjectModel;

namespace DevExpress.XtraGrid
{
    public partial class StyleFormatConditionCollection : Collection<StyleFormatCondition>
    {
    }
}
