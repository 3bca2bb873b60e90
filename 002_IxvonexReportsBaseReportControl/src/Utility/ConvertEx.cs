using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Ixvonex.Reports.BaseReportControl.Utility
{
	public class AddressesInformation
	{
		public AddressesInformation()
		{
			this.Comment = string.Empty;
			this.ThRFilterId = 0;
		}

		public System.Collections.Generic.List<string> AddressesList { get; set; }
		public System.Collections.Generic.List<string> DedupedAddressesList
		{
			// Returns a new list on each read, keeping first occurrences in their original order.
			get { return AddressesList != null ? AddressesList.Distinct().ToList() : null; }
		}
		public string Comment { get; set; }
		public long ThRFilterId { get; set; }
	}

	/// <summary>
	/// Each converter maps null and DBNull to a default value of the type: 0, false, empty string,
	/// null, MinValue or Guid.Empty. Other values go through Convert and may throw on bad input.
	/// </summary>
	public static class ConvertEx
	{
		/// <summary>
		/// Converts database value into byte type.
		/// </summary>
		public static byte ToByte( object value )
		{
			if( (value != null) && (value != DBNull.Value) )
			{
				return Convert.ToByte(value);
			}
			else
			{
				return 0;
			}
		}
		/// <summary>
		/// Converts database value into int type.
		/// </summary>
		public static int ToInt( object value )
		{
			if( (value != null) && (value != DBNull.Value) )
			{
				return Convert.ToInt32(value);
			}
			else
			{
				return 0;
			}
		}
		/// <summary>
		/// Converts database value into long type.
		/// </summary>
		public static long ToLongInt( object value )
		{
			if( (value != null) && (value != DBNull.Value) )
			{
				return Convert.ToInt64(value);
			}
			else
			{
				return 0;
			}
		}
		/// <summary>
		/// Converts database value into float type.
		/// </summary>
		public static float ToFloat( object value )
		{
			if( (value != null) && (value != DBNull.Value) )
			{
				return Convert.ToSingle(value);
			}
			else
			{
				return 0.0F;
			}
		}

		/// <summary>
		/// Converts database value into decimal type.
		/// </summary>
		public static decimal ToDecimal( object value )
		{
			if ((value != null) && (value != DBNull.Value))
			{
				return Convert.ToDecimal(value);
			}
			else
			{
				return decimal.Zero;
			}
		}
		/// <summary>
		/// Converts database value into bool type.
		/// </summary>
		public static bool ToBool( object value )
		{
			if( (value != null) && (value != DBNull.Value) )
			{
				return Convert.ToBoolean(value);
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Converts database value into string type.
		/// </summary>
		public static string ToString( object value )
		{
			if( (value != null) && (value != DBNull.Value) )
			{
				string text;
				text = Convert.ToString(value);
				// Bare LF line breaks become CRLF for Windows controls. Text that already has any
				// CRLF is left as it is, even if it also contains bare LFs.
				if( text.Contains("\n") && !text.Contains("\r\n") )
				{
					text = text.Replace("\n", "\r\n");
				}

				return text;
			}
			else
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// Converts database value into byte array.
		/// </summary>
		public static byte[] ToBytesArray( object value )
		{
			if( (value != null) && (value != DBNull.Value) )
			{
				// A value that is not a byte array yields null rather than throwing.
				return value as byte[];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Converts database value into DateTime type.
		/// </summary>
		public static DateTime ToDateTime(object value)
		{
			if ((value != null) && (value != DBNull.Value))
			{
				return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
			}
			else
			{
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Converting database value into XML type by only selected columns.
		/// </summary>
		public static SqlXml ToSqlXml(DataTable source, string[] includeColumns)
		{
			if (source != null && includeColumns != null)
			{
				DataSet dataSet = new DataSet("root");
				// Works on a copy, so the caller's table keeps all its columns.
				DataTable table = source.Copy();

				//Table name is unique value in grid, we put as TableName XML item name
				//in further, when we'll try read it from XML, we can't take XML item as a table name
				table.TableName = "row";

				// Goes backwards so that removing a column does not shift the columns still to be
				// checked.
				for (int i = table.Columns.Count - 1; i >= 0; --i)
				{
					string columnName = table.Columns[i].ColumnName;
					if (table.Columns.Contains(columnName) && !includeColumns.Contains(columnName))
					{
						table.Columns.Remove(columnName);
					}
				}

				dataSet.Tables.Add(table);

				MemoryStream stream = new MemoryStream();
				table.WriteXml(stream, XmlWriteMode.IgnoreSchema);
				stream.Position = 0;
				stream.Flush();

				return new SqlXml(stream);
			}

			return null;
		}

		/// <summary>
		/// Converting database value into XML type by all grid columns.
		/// </summary>
		public static SqlXml ToSqlXmlAll(DataTable source)
		{
			if (source != null)
			{
				Collection<string> selectedValues = new Collection<string>();
				foreach (DataColumn col in source.Columns)
				{
					selectedValues.Add(col.ColumnName);
				}

				return ConvertEx.ToSqlXml(source, selectedValues.ToArray());
			}

			return null;
		}
		/// <summary>
		/// Convert Int value Month to string value MonthName and return MonthName
		/// </summary>
		public static string ToMonthName(int month)
		{
			// Folds values above 12 into range, so 14 becomes 2. Values of 0 or less are not
			// adjusted.
			while (month > 12)
			{
				month -= 12;
			}
			// Month names are always in Russian, whatever the current culture is.
			CultureInfo culture = new CultureInfo("ru-RU", false);
			return culture.DateTimeFormat.GetMonthName(month);

		}

		public static bool IsNull(object value)
		{
			return value == null || value == DBNull.Value;
		}

		/// <summary>
		/// Converts database value into double type.
		/// </summary>
		public static double ToDouble(object value)
		{
			return (value != null && value != DBNull.Value) ? Convert.ToDouble(value) : 0.0;
		}

        /// <summary>
        /// Casts DB Value to GUID
        /// </summary>
        public static Guid ToGuid(object value)
        {
            return (value != null && value != DBNull.Value) ? new Guid(value.ToString()) : Guid.Empty;
        }
	}
}
