/*
 * Carries the report filter chosen by the user. Validate turns missing or inconsistent choices
 * into one newline-separated message and returns an empty string when every check passes.
 */
using System;
using System.Collections.Generic;
using SyraRix.Reports.PTRWprices.Utils;


namespace SyraRix.Reports.PTRWprices.Models
{
	public class Settings
	{
		public AccessLevel UserLevel { get; set; }
		public DateTime DateFrom { get; set; }
		public DateTime DateTo { get; set; }
		public List<String> DistributorsId { get; set; }
		public List<String> CustomersId { get; set; }
		public List<String> NetworksId { get; set; }
		public List<String> ProductsId { get; set; }
		public List<PtRwTypes> PriceTypes { get; set; }
		public int PriceStatus { get; set; }
		public string CountryId { get; set; }

		public string Validate()
		{
			string res = string.Empty;

			// Both date checks can fire together. When DateTo is unset and DateFrom is set, the
			// end becomes DateTime.MinValue and also fails the order check, so two messages are
			// added.
			if (DateFrom == DateTime.MinValue || DateTo == DateTime.MinValue )
			{
				res += "\nДата не может быть пустой!";
			}
			// Only the date parts are compared, so a start later in the day than an end on the
			// same day still passes.
			if (DateFrom.Date > DateTo.Date)
			{
				res += "\nДата начала периода просмотра не может быть больше даты окончания!";
			}
			if (CountryId == string.Empty)
			{
				res += "\nНе выбрано ни одного региона!";
			}
			// Count is read directly, so DistributorsId, CustomersId, NetworksId and PriceTypes
			// must be assigned before Validate is called.
			if (DistributorsId.Count == 0)
			{
				res += "\nНе выбрано ни одного дистрибутора!";
			}
			if (CustomersId.Count == 0)
			{
				res += "\nНе выбрано ни одной ТС!";
			}
			if (NetworksId.Count == 0)
			{
				res += "\nНе выбрано ни одной сети!";
			}
			
			if (PriceTypes.Count == 0)
			{
				res += "\nНе выбрано ни одного отчета!";
			}
            
			// Each message begins with a newline, so dropping the first character removes the
			// leading blank line. One failure yields a single bare line; two failures yield two
			// lines.
			if (!String.IsNullOrEmpty(res))
			{
				res = res.Remove(0, 1);
			}

			return res;
		}
	}
}
