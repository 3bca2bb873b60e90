/*
 * Represents one row of rate cells with its summary rule: it merges matching rows, reports edited
 * detail cells, and recalculates a summary cell from the detail cells that share its PlanOrFact.
 * UpdateSummaryItem relies on GetNodesByExample and GetSummaryItem to split those cells into the
 * detail cells and the one summary cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ixvonex.Reports.BaseReportControl.Utility;

namespace Ixvonex.Reports.BaseReportControl.CommonControls.TreeRates.DataStorage
{
    class RatesRow
    {
        public enum SummaryItemType
        {
            Sum = 0,
            YTD,
            Min,
            Max
        }

        public Int32 ID { get; set; }
        public List<RateCell> Cells { get; set; }
        public Int32 MaxLevelForSum { get; set; }
        public SummaryItemType SummaryType { get; set; }

        /// <summary>
        /// Lists the edited cells that are not summary cells, each tagged with this row's ID; each
        /// Value must convert to decimal.
        /// </summary>
        public List<ChangedCell> ChangedCells
        {
            get
            {
                return Cells
                    .Where(c => c.IsChanged && (!c.IsSummaryCell))
                    .Select(c => 
                    new ChangedCell
                    {
                        RowId = ID,
                        PeriodId = c.PeriodId,
                        PlanOrFact = c.PlanOrFact,
                        Value = Convert.ToDecimal(c.Value),
                    }).ToList();
            }
        }

        public RatesRow()
        {
            Cells = new List<RateCell>();
            // -1 means no level limit when containers are merged.
            MaxLevelForSum = -1;
            SummaryType = SummaryItemType.Sum;
        }


        /// <summary>
        /// Requires the same ID and cell count, then adds each source cell to the cell at the same
        /// index.
        /// </summary>
        public void Add(RatesRow source)
        {
            if ((source.ID != ID) ||
                (source.Cells.Count != Cells.Count))
            {
                throw new Exception("Can't add row with different ID or different count of cells");
            }
            for (Int32 i = 0; i < Cells.Count; i++)
            {
                Cells[i].Add(source.Cells[i]);
            }
        }

        /// <summary>
        /// Copies ID, MaxLevelForSum and a clone of each cell into a new row.
        /// </summary>
        public RatesRow Clone()
        {
            RatesRow result = new RatesRow
            {
                ID = this.ID,
                MaxLevelForSum = this.MaxLevelForSum,
            };
            Cells.ForEach(childCell => result.Cells.Add(childCell.Clone()));
            return result;
        }

        public List<RateCell> GetNodesByExample(RateCell cell)
        {
            return Cells.Where(c => c.PlanOrFact.Equals(cell.PlanOrFact) && 
                (!c.IsSummaryCell)).ToList();
        }


        /// <summary>
        /// First throws when no summary cell has the given PlanOrFact.
        /// </summary>
        public RateCell GetSummaryItem(RateCell cell)
        {
            return Cells.Where(c => c.PlanOrFact.Equals(cell.PlanOrFact)
                && c.IsSummaryCell).First();
        }

        /// <summary>
        /// Recomputes the summary cell for changedCell's PlanOrFact from the non-summary cells with
        /// the same PlanOrFact.
        /// </summary>
        public void UpdateSummaryItem(RateCell changedCell)
        {
            List<RateCell> cellsForChanging = GetNodesByExample(changedCell);
            RateCell summaryCell = GetSummaryItem(changedCell);
            IEnumerable<Decimal> cellsForChangingValues = cellsForChanging.Select(
                d => ConvertEx.ToDecimal(d.Value));
            switch (SummaryType)
            {
                case SummaryItemType.Sum:
                    summaryCell.Value = cellsForChangingValues.Sum();
                    break;
                case SummaryItemType.YTD:
                    // YTD makes the detail cells non-decreasing in place, raising each cell to the
                    // previous one, then takes the last positive value. For example, 5, 3, 8, 0
                    // becomes 5, 5, 8, 8 and the summary is 8, while all zeros give 0.
                    for (Int32 i = 1; i < cellsForChanging.Count; i++)
                    {
                        if (ConvertEx.ToDecimal(cellsForChanging[i - 1].Value) >
                            ConvertEx.ToDecimal(cellsForChanging[i].Value))
                        {
                            cellsForChanging[i].Value = cellsForChanging[i - 1].Value;
                        }
                    }
                    // Values are read again because the loop above may have changed the cells.
                    cellsForChangingValues = cellsForChanging.Select(
                        d => ConvertEx.ToDecimal(d.Value));
                    Decimal[] notZeroItems = cellsForChangingValues.Where(item => item > 0).ToArray();
                    summaryCell.Value = notZeroItems.Length > 0 ? notZeroItems.Last() : 0;
                    break;
                case SummaryItemType.Max:
                    summaryCell.Value = cellsForChangingValues.Max();
                    break;
                case SummaryItemType.Min:
                    summaryCell.Value = cellsForChangingValues.Min();
                    break;
                default:
                    break;
            }
        }

    }
}
