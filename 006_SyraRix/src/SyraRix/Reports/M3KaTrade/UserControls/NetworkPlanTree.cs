/*
 * Binds PlanTreeBase to the per-network plan data: GetPlan loads the networks plan for a DSM and
 * date, and SaveRow writes one modified row back for that date.
 */
using System;
using System.Data;
using SyraRix.Reports.M3KaTrade.DataProvider;

namespace SyraRix.Reports.M3KaTrade.UserControls
{
    /// <summary>
    /// The staff's plan per network (key account).
    /// </summary>
    public class NetworkPlanTree : PlanTreeBase
    {
        protected override DataTable GetPlan(int dsmId, DateTime date)
        {
            return DataAccessProvider.GetNetworksPlan(dsmId, date);
        }

        protected override void SaveRow(DataRow row, DateTime date)
        {
            DataAccessProvider.SaveNetworkChangedRow(row, date);
        }
    }
}
