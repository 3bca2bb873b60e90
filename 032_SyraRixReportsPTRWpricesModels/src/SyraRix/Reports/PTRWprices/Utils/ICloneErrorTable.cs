using System.Data;

namespace SyraRix.Reports.PTRWprices.Utils
{
	/// <summary>
	/// An import table that can give an empty copy of its layout with an ErrorMessage column.
	/// </summary>
	interface ICloneErrorTable
	{
		DataTable CreaErrorableTable();
	}
}
