/*
 * Lets callers write value.ToInt() and the like; each extension passes its argument straight to
 * the ConvertEx method of the same name and returns its result.
 */
using System.Data;
using System.Data.SqlTypes;

namespace Ixvonex.Reports.BaseReportControl.Utility
{
	/// <summary>
	/// The ConvertEx conversions as extension methods.
	/// </summary>
	public static class ConvertExtensions
	{
		public static int ToInt(this object value)
		{
			return ConvertEx.ToInt(value);
		}

		public static decimal ToDecimal(this object value)
		{
			return ConvertEx.ToDecimal(value);
		}

		public static string ToMonthName(this int month)
		{
			return ConvertEx.ToMonthName(month);
		}

		public static SqlXml ToSqlXmlAll(this DataTable source)
		{
			return ConvertEx.ToSqlXmlAll(source);
		}
	}
}
