namespace SyraRix.Reports.ContractMgmtClients
{
	/// <summary>
	/// Defines operation row availability constants
	/// </summary>
	public enum AccessLevelType
	{
		/// <summary>
		/// Value corresponds to NotSet state of controls
		/// </summary>
		Unknown = -1,

		ReadOnly = 0,

		/// <summary>
		/// ReadWrite is 2, so the value 1 is not named.
		/// </summary>
		ReadWrite = AccessLevelType.ReadOnly + 1 + 1,
	}

	/// <summary>
	/// Defines address row states
	/// </summary>
	public enum AddressRowStatus
	{
		/// <summary>
		/// Default status for addresses
		/// </summary>
		Common = 2,

		/// <summary>
		/// Corresponds for new addresses
		/// </summary>
		New = AddressRowStatus.Common - 1,

		/// <summary>
		/// Corresponds for addresses which must be deleted
		/// </summary>
		Removed = AddressRowStatus.Common + 1 + 1 + 1 + 1 + 1 + 1 + 1,
	}

	/// <summary>
	/// Defines user level type IDs
	/// </summary>
	public enum UserLevelType
	{
		Unknown = 0,

		/// <summary>
		/// M2 is 2 and M3 to M5 follow as 3, 4 and 5; 1 is not named.
		/// </summary>
		M2 = UserLevelType.Unknown + 1 + 1,

		M3 = UserLevelType.M2 + 1,

		M4 = UserLevelType.M2 + 1 + 1,

		M5 = UserLevelType.M2 + 1 + 1 + 1,
	}

	/// <summary>
	/// Defines details tab types
	/// </summary>
	public enum ClientDetailsTabType
	{
		Common,

		Addresses,

		Contracts,

		History,
	}
}
