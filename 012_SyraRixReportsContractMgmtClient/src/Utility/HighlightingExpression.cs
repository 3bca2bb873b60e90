using System.Globalization;

namespace SyraRix.Reports.ContractMgmtClients.Utility
{
	public static class HighlightingExpression
	{
		/// <summary>
		/// Builds an expression requiring the field to be non-null and within from..to inclusive,
		/// each extra condition joined with And.
		/// </summary>
		public static string BuildDateRangeHighlightExpression(System.DateTime from, System.DateTime to, string conditionField, params string[] additionalConditions)
		{
			string highlightExpression = string.Empty;
			highlightExpression = string.Format("[{0}] != ?", conditionField);
			// Dates are written in the invariant culture, so the text does not depend on the user's locale
			// settings.
			highlightExpression += string.Format(" And [{0}] >= #{1}#", conditionField, from.ToString(CultureInfo.InvariantCulture));
			highlightExpression += string.Format(" And [{0}] <= #{1}#", conditionField, to.ToString(CultureInfo.InvariantCulture));

			// A null or empty condition list leaves only the date checks.
			if (additionalConditions != null)
			{
				foreach (string item in additionalConditions)
				{
					highlightExpression += string.Format(" And {0}", item);
				}
			}
			return highlightExpression;
		}
	}
}
