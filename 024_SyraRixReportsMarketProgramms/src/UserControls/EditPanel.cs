using System.Windows.Forms;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.MarketProgramms.UserControls
{
    /// <summary>
    /// The row of editors and buttons of a page; SetReadOnlyModeRecursively locks it as a whole when the
    /// user may not edit the page.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class EditPanel : FlowLayoutPanel, IControlReadOnly
    {
        public bool ReadOnly
        {
            get { return !Enabled; }
            set { Enabled = !value; }
        }
    }

    /// <summary> The editors of the common page, locked as EditPanel is </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class EditTable : TableLayoutPanel, IControlReadOnly
    {
        public bool ReadOnly
        {
            get { return !Enabled; }
            set { Enabled = !value; }
        }
    }
}
