namespace Ixvonex.Reports.SVReport
{
    /// <summary>
    /// The SV reports. A name used as a provider's ReportName must equal its typed data set's table name.
    /// </summary>
    public enum ReportType
    {
        ActiveOutletsTop10,
        CoverageAnalysis,
        CoverageAnalysisNew,
        FailedVisits,
        OutletBase,
        ProductsMotion,
        RoutesByOutlets,
        StockturnAnalysis,
        TurnoverByMoney,
        TurnoverByTare,
        VisitCommentsAnalysis,
        VisitsAnalysis,
        VisitsAnalysisNew
    }
}
