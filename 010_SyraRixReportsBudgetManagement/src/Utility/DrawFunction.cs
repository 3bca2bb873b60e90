/*
 * Signature for painters that draw one tree-list cell value into given bounds.
 */
using System.Drawing;
using DevExpress.XtraTreeList;

namespace SyraRix.Reports.BudgetManagement.Utility
{
    public delegate bool DrawFunction(TreeList sender, CustomDrawNodeCellEventArgs e, object cellValue, Rectangle bounds);
}
