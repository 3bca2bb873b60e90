// Stands in for DevExpress.XtraGrid.Views.Grid.GridView: its style format conditions, applied to the rows shown.
using System.Linq;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        private StyleFormatConditionCollection formatConditions;

        public StyleFormatConditionCollection FormatConditions
        {
            get
            {
                if (formatConditions == null)
                {
                    formatConditions = new StyleFormatConditionCollection();
                    GridControl?.ShowFormatConditions();
                }
                return formatConditions;
            }
        }

        /// <summary> The appearance of the last condition that the row fits, or null </summary>
        public AppearanceObject GetFormatConditionAppearance(int rowHandle)
        {
            if (formatConditions == null) return null;
            var row = GetDataRow(rowHandle);
            return formatConditions.LastOrDefault(c => c.Fits(row))?.Appearance;
        }
    }
}
