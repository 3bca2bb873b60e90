using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SyraRix.Reports.MorningMeeting.Model;

namespace SyraRix.Reports.MorningMeeting.Utils
{
	/// <summary>
	/// Reads a plan file saved from Excel as text: a header line, then
	/// "StaffID;StaffName;KPI;Date;Plan" per line. Each row is keyed by its line number.
	/// </summary>
	public static class PlanFileReader
	{
		public static Dictionary<int, ImportedPlanModel> Read(string fileName)
		{
			var plans = new Dictionary<int, ImportedPlanModel>();
			var lines = File.ReadAllLines(fileName);
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Trim().Length == 0)
				{
					continue;
				}
				var cells = lines[i].Split(';');
				if (cells.Length < 5)
				{
					throw new FormatException(string.Format("Строка {0}: ожидается 5 полей через ';'", i + 1));
				}
				plans.Add(i + 1, new ImportedPlanModel
				{
					EmployeeId = int.Parse(cells[0].Trim()),
					EmployeeName = cells[1].Trim(),
					KpiName = cells[2],
					Date = DateTime.Parse(cells[3].Trim(), CultureInfo.GetCultureInfo("ru-RU")),
					Plan = decimal.Parse(cells[4].Trim().Replace(',', '.'), CultureInfo.InvariantCulture)
				});
			}
			return plans;
		}
	}
}
