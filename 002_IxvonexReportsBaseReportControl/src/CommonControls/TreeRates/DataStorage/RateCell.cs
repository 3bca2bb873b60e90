using System;

namespace Ixvonex.Reports.BaseReportControl.CommonControls.TreeRates.DataStorage
{
    /// <summary>
    /// One cell of a rates row: its value, the period and plan/fact marker it belongs to, and
    /// whether it has been edited since it was read.
    /// </summary>
    class RateCell
    {
        private Object _value;

        public RateCell(Object value)
        {
            _value = value;
        }

        public Object Value
        {
            get { return _value; }
            set
            {
                if (!Equals(_value, value))
                {
                    IsChanged = true;
                }
                _value = value;
            }
        }

        public String PeriodId { get; set; }
        public String PlanOrFact { get; set; }
        public Boolean IsSummaryCell { get; set; }
        public String Drawer { get; set; }
        public Boolean IsChanged { get; private set; }

        /// <summary>
        /// Numeric cells of a period that are not summaries can be edited.
        /// </summary>
        public Boolean Editable
        {
            get { return !IsSummaryCell && !String.IsNullOrEmpty(PeriodId) && _value is Decimal; }
        }

        /// <summary>
        /// Adds the other cell's number into this one; text cells keep their own value.
        /// </summary>
        public void Add(RateCell source)
        {
            if (_value is Decimal && source.Value is Decimal)
            {
                _value = (Decimal)_value + (Decimal)source.Value;
            }
        }

        public RateCell Clone()
        {
            return new RateCell(_value)
            {
                PeriodId = PeriodId,
                PlanOrFact = PlanOrFact,
                IsSummaryCell = IsSummaryCell,
                Drawer = Drawer,
                IsChanged = IsChanged,
            };
        }
    }
}
