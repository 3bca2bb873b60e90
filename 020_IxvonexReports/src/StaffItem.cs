namespace Ixvonex.Reports
{
    /// <summary>
    /// One node of the staff tree on a date (spDW_IPTR_TaskPerform_GET_Personal).
    /// </summary>
    public class StaffItem
    {
        public int ID { get; set; }

        public int? ParentID { get; set; }

        public string Name { get; set; }

        public int StaffLevel_ID { get; set; }
    }
}
