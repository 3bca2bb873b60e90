using System.ComponentModel;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.ConfigXmlParser.Model;
using SyraRix.Reports.ContractMgmt;

namespace CyvaLia
{
    /// <summary>
    /// Main control of the project: the report's tab control, with the contract list as its first
    /// page; the tabs reach it through Bruc.
    /// </summary>
    [ToolboxItem(false)]
    public class AllerelUIControl : BaseReportUserControl
    {
        public static AllerelUIControl Bruc { get; private set; }

        public AllerelUIControl(int reportId)
            : base(reportId)
        {
            Bruc = this;
            var list = new ContractListTab();
            list.UpdateSheet(new SheetParamCollection { TabId = list.TabId, TableDataType = TableType.StoredProcedure });
        }
    }
}
