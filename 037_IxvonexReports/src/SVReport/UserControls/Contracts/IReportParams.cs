using System;
using System.Collections.Generic;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.ModelDataProvider.Entities;

namespace Ixvonex.Reports.SVReport.UserControls.Contracts
{
    /// <summary>
    /// The settings a report sheet is built from (period, staff) and its population.
    /// </summary>
    public interface IReportParams
    {
        DateTime ReportStartDate { get; set; }

        DateTime ReportEndDate { get; set; }

        List<Merchandiser> MerchandiserCollection { get; set; }

        List<Supervisor> SupervisorCollection { get; set; }

        void PopulateReport();

        SheetParamCollection SheetParamCollection { get; }

        bool ExportHeaderGrid { get; }
    }
}
