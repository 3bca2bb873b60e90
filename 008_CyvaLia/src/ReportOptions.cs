/*
 * Saves and restores the pivot grid layout as XML next to the executable. Both methods do nothing
 * until reportControl is set, and both report failures in a message box instead of throwing.
 */
using System;
using DevExpress.XtraPivotGrid;
using System.Windows.Forms;
using System.IO;

namespace CyvaLia
{
    /// <summary>
    /// Shared static state for one report session: AllerelUI fills it when the campaign is chosen and
    /// the layout is saved through it on close.
    /// </summary>
    static class ReportOptions
    {
        public static string ReportTitle;
        public static int ActionId;
        public static string ActionName;

        public static bool IsCheckCompliance = false;
        /// <summary>
        /// Must be assigned by whatever code builds the pivot grid; while it is null, SaveOptions
        /// and LoadOptions are no-ops.
        /// </summary>
        public static PivotGridControl reportControl;

        public static void SaveOptions()
        {
            try 
            {
                if (reportControl != null)
                    reportControl.SaveLayoutToXml(ALLERELConst.root+ALLERELConst.frptoptReport);
            }
            catch (Exception ex)
            {
                // The shown text is the constant message, a newline, then the exception message in
                // parentheses.
                MessageBox.Show(ALLERELConst.msgErrorSaveLayoutReport + '\n' + '(' + ex.Message + ')', "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void LoadOptions()
        {
            try 
            {
                // When no layout file exists yet, for example on first run, restoring is skipped
                // and the grid keeps its default layout.
                if (reportControl != null && File.Exists(ALLERELConst.root+ALLERELConst.frptoptReport))
                    reportControl.RestoreLayoutFromXml(ALLERELConst.root + ALLERELConst.frptoptReport);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ALLERELConst.msgErrorLoadLayoutReport + '\n' + '(' + ex.Message + ')', "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
