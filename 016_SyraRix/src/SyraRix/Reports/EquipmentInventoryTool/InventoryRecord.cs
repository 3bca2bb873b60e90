namespace SyraRix.Reports.EquipmentInventoryTool
{
    /// <summary>
    /// One edited inventory result: its new status, the serial number found and the comment.
    /// </summary>
    class InventoryRecord
    {
        public int Id { get; set; }
        public byte InventStatus { get; set; }
        public string CorrectSerialNumber { get; set; }
        public string Comment { get; set; }
    }
}
