namespace SyraRix.Reports.AGNTProject.Models
{
    /// <summary>
    /// State of an edited settings item: it decides which save procedure runs for it.
    /// </summary>
    public enum ItemState
    {
        Unchanged,
        New,
        Modified,
        Deactivated,
        Activated
    }

    /// <summary>
    /// One edited settings value (limit, bonus, amortization rate, country setting, payment type).
    /// Id is the row's key; Tag and Tag2 carry its code (value code, user level, user type, type name).
    /// </summary>
    public class SimpleItemModel
    {
        public long Id { get; set; }

        public object Tag { get; set; }

        public object Tag2 { get; set; }

        public object Value { get; set; }

        public ItemState State { get; set; }
    }
}
