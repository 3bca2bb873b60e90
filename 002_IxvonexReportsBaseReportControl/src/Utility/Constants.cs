using System.Drawing;

namespace Ixvonex.Reports.BaseReportControl.Utility
{
    /// <summary>
    /// Drawing resources shared by the common controls; internal, so the reports' own Constants
    /// classes stay unambiguous beside this namespace.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Fill of cells that cannot be edited.
        /// </summary>
        public static readonly Brush BrushGray = new SolidBrush(Color.FromArgb(60, Color.Gray));
    }
}
