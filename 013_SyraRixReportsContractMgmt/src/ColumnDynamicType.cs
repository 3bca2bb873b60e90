namespace SyraRix.Reports.ContractMgmt
{
    /// <summary>
    /// Defines the type of dynamical generated column
    /// </summary>
    public enum ColumnDynamicType
    {
        /// <summary>
        /// Defines a column with ReadOnly value
        /// </summary>
        ReadOnly,
        /// <summary>
        /// Defines a column with bool value
        /// </summary>
        Bit,
        /// <summary>
        /// Defines a column with int value
        /// </summary>
        Int,
        /// <summary>
        /// Defines a column with decimal value
        /// </summary>
        Decimal,
        /// <summary>
        /// Defines a column with string value
        /// </summary>
        String
    }
}
