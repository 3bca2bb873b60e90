/*
 * Binds PlanTreeBase to the KPI plan data: GetPlan loads the indicators plan of a DSM's staff for
 * a date, and SaveRow writes one modified row back for that date.
 */
using System;
using System.Data;
using SyraRix.Reports.M3KaTrade.DataProvider;

namespace SyraRix.Reports.M3KaTrade.UserControls
{
    /// <summary>
    /// The staff's plan of the monthly KPIs.
    /// </summary>
    public class IndicatorsPlanTree : PlanTreeBase
    {
        protected override DataTable GetPlan(int dsmId, DateTime date)
        {
            return DataAccessProvider.GetIndicatorsPlan(dsmId, date);
        }

        protected override void SaveRow(DataRow row, DateTime date)
        {
            DataAccessProvider.SaveIndicatorChangedRow(row, date);
        }
    }
}
