namespace Ixvonex.Reports.Common.Constants
{
    /// <summary>
    /// Names shared by the report grids.
    /// </summary>
    internal static class GridConstants
    {
        /// <summary>Column of a grid's data table that carries the handle of the group row a row belongs to.</summary>
        internal const string GroupRowHandleColumn = "GroupRowHandle";
    }
}
