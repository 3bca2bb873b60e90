/*
 * Names the SV report stored procedures and their shared SQL parameter names as string constants.
 */
namespace SyraRix.Reports.SVReport
{
    public class SqlConstants
    {
        public const string MotionOfProducts = "spDW_SV_MotionOfProducts";
        public const string VisitsAnalysis = "spDW_SV_VisitsAnalysis";
        public const string VisitsAnalysisNew = "spDW_SV_VisitsAnalysisNew";
        public const string CoverageAnalysis = "spDW_SV_CoverageAnalysis";
        public const string CoverageAnalysisNew = "spDW_SV_CoverageAnalysisNew";
        public const string TurnoverByMoney = "spDW_SV_TurnoverByMoney";
        /// <summary>
        /// Unlike the other procedure names, this one is schema-qualified and bracketed, and it is
        /// sent to SQL Server exactly as written.
        /// </summary>
        public const string TurnStock = "[Debt].[sp_turnover]";
        public const string OutletBase = "spDW_SV_OutletBase";
        public const string RoutesByOutlets = "spDW_SV_RoutesByOutlets";
        public const string FailedVisits = "spDW_SV_FailedVisits";
        public const string ActiveOutletsTOP10 = "spDW_SV_ActiveOutletsTOP10";
        public const string VisitCommentsAnalysisNew = "spDW_SV_VisitCommentsAnalysis";
        /// <summary>
        /// This one is a field name, not a procedure or parameter name.
        /// </summary>
        public const string LevelFieldName = "Level";

        /// <summary>
        /// Parameter names carry the @ prefix that SqlParameter names use. The providers write the
        /// same literals, so a change here must be repeated there.
        /// </summary>
        public const string StartDate = "@lowerDate";
        public const string EndDate = "@upperDate";
        public const string SV_ID = "@supervisorId";
        public const string Merch_ID = "@merchandisersIDs";
        public const string Merch_Count = "@merchandisersCnt";
    }
}
