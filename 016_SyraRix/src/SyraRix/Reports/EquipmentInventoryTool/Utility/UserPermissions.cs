namespace SyraRix.Reports.EquipmentInventoryTool.Utility
{
    /// <summary>
    /// Rights of the current user in the inventory tool (R, RW, SA).
    /// </summary>
    public enum UserPermissions
    {
        Read,
        ReadWrite,
        SuperMan
    }
}
