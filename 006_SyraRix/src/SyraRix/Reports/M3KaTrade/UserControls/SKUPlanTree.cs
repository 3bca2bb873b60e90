using System;
using System.Data;
using SyraRix.Reports.M3KaTrade.DataProvider;

namespace SyraRix.Reports.M3KaTrade.UserControls
{
    /// <summary>
    /// The staff's plan of sales and outlets (ATT) per SKU group.
    /// </summary>
    public class SKUPlanTree : PlanTreeBase
    {
        protected override DataTable GetPlan(int dsmId, DateTime date)
        {
            return DataAccessProvider.GetSKUPlan(dsmId, date);
        }

        protected override void SaveRow(DataRow row, DateTime date)
        {
            DataAccessProvider.SaveSKUPlanChangedRow(row, date);
        }
    }
}
