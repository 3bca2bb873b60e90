using System.Drawing;

namespace SyraRix.Reports.BudgetManagement.Utility
{
    /// <summary>
    /// Drawing resources of the report drawers.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Pen of the cell borders and dividers.
        /// </summary>
        public static readonly Pen CellBorder = new Pen(Color.Gray);
    }
}
