using System;

namespace SyraRix.Reports.PTRWprices.Models
{
	/// <summary>
	/// A price or discount row whose edits are tracked against the values it was loaded with.
	/// </summary>
	interface ISourceModel
	{
		bool IsStatusModified { get; }
		bool HasValuesChanged { get; }
		void EnablePropetyNotify(bool enable);
		decimal GetValue();
		Int32 GetStatus();
	}
}
