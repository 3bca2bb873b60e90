/*
 * Keeps per-report settings as name/value child elements of one XML document. The document is
 * fetched once by a stored procedure when the class is first used, and another stored procedure
 * writes it back whole. Each report lives under the root in an element named Report_ plus its id,
 * so report 5 uses Report_5. SaveSettings updates or adds values and persists the document,
 * GetSettings reads the values, and DeleteReportsSettings removes a report only in memory and
 * returns the resulting XML. SQL and XML parse errors are shown in an error box instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml;
using System.IO;
using System.Data;

namespace Ixvonex.Reports.BaseReportControl.Utility
{
    public static class SettingsAccessor
	{
		/// <summary>
		/// Static initializers run in text order, so this database read must stay above xml_doc,
		/// which parses its result.
		/// </summary>
		static string sql_result = getData();

		static XmlDocument xml_doc = LoadXML();
		static StringWriter sw = new StringWriter();

		public static void SaveSettings(IDictionary<string,string> input_params,int reportID)
		{
			sw = new StringWriter();
			XmlElement reports_tag = xml_doc.DocumentElement;
			XmlElement current_ReportTagClick = null;
            
			// The report element must exist before Update_XML runs, because routine returns null
			// when no element matches.
			if (DoesntHaveReportProperties(reportID))
			{
				current_ReportTagClick = xml_doc.CreateElement("Report_" + reportID.ToString());
				reports_tag.AppendChild(current_ReportTagClick);
			}
            else
            {
                var reports_tags = xml_doc.GetElementsByTagName("Report_" + reportID.ToString());
                foreach (XmlNode report in reports_tags)
                {
                    if(String.Compare(report.Name, "Report_" + reportID.ToString(), false) == 0)
                    {
                        current_ReportTagClick = report as XmlElement;
                        break;
                    }
                }
            }

			foreach (KeyValuePair<string,string> item in input_params)
			{
				// An existing child with the same name is overwritten in place; an unknown name is
				// appended as a new element with the value as its text.
				if (!Update_XML(item.Key, item.Value, reportID))
				{
					XmlElement tag = xml_doc.CreateElement(item.Key);
					current_ReportTagClick.AppendChild(tag);
					XmlText text = xml_doc.CreateTextNode(item.Value);
					current_ReportTagClick.LastChild.AppendChild(text);
				}

			}

			xml_doc.Save(sw);

			SaveData(sw.ToString());
		}

		static bool Update_XML(string param_name, string param_value, int reportID)
		{
			bool return_val = false;

			// routine yields the child nodes of the last element named Report_ plus the id.
			foreach (XmlNode child in routine(xml_doc, reportID.ToString()))
			{
				if (String.Compare(child.Name, param_name, false) == 0)
				{
					child.InnerText = param_value;
					return_val = true;
					break;
				}
			}

			return return_val;
		}

		public static IDictionary<string,string> GetSettings(int reportID)
		{
			IDictionary<string, string> return_value = new Dictionary<string, string>();
			if (!DoesntHaveReportProperties(reportID))
			{
				foreach (XmlNode child in routine(xml_doc, reportID.ToString()))
				{
					// Element names become keys and their inner text becomes the values, so
					// <Period>Q1</Period> gives Period = Q1.
					return_value.Add(child.Name, child.InnerText);
				}
			}

			return return_value;
		}

		public static string DeleteReportsSettings(string report_ID) 
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter xw = new XmlTextWriter(sw);

			XmlNodeList reports_tags = xml_doc.GetElementsByTagName("Reports");
			foreach (XmlNode reports_tag in reports_tags)
			{
				XmlNodeList list = reports_tag.ChildNodes;

				foreach (XmlNode child in list)
				{
					if (String.Compare(child.Name, "Report_" + report_ID, false) == 0)
					{
						reports_tag.RemoveChild(child); 
					}
				}
			}

			// The returned XML is not sent to the database here; the removal only changes the
			// shared in-memory document.
			xml_doc.Save(sw);
			return sw.ToString();
		}

		static XmlNodeList routine(XmlDocument xml_doc,string report_ID)
		{
			XmlNodeList childs = null;
			XmlNodeList reports_Tags = xml_doc.GetElementsByTagName("Report_" + report_ID);

			foreach (XmlNode report_ID_tag in reports_Tags)
			{
				childs = report_ID_tag.ChildNodes;
			}

			return childs;
		}

		static XmlDocument LoadXML()
		{
			XmlDocument return_value = new XmlDocument();
			// An empty database result starts a fresh document with an empty Reports root.
			if (sql_result.Equals("") || sql_result == null)
			{
				return_value.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?><Reports></Reports>");
			}
			else
			{
				try
				{
					return_value.LoadXml(sql_result);
				}
				catch (XmlException ex)
				{
					Common.ErrorManager.ShowErrorBox(ex.Message);
				}
			}

			return return_value;
		}

		static string getData()
		{
			string res = "";
			DataTable data_result = new DataTable();
			try
			{
				DataAccess.DataAccessLayer.OpenConnection();

				data_result = DataAccess.DataAccessLayer.ExecuteStoredProcedure("spDW_UserProfileget").Tables[0];
			}
			catch (SqlException ex) 
			{
				Common.ErrorManager.ShowErrorBox(ex.Message);
			}
			finally
			{
				DataAccess.DataAccessLayer.CloseConnection();
			}

			// Only the XML column of the first row is used. With no rows, or after a caught
			// SqlException, the result stays empty.
			foreach (DataRow item in data_result.Rows)
			{
				res = item["XML"].ToString();
				break;
			}

			return res;
		}

		static void SaveData(string input_XML)
		{
			try
			{
				DataAccess.DataAccessLayer.OpenConnection();

				SqlParameter param = new SqlParameter("@XML", input_XML);
				DataAccess.DataAccessLayer.ExecuteStoredProcedure("spDW_UserProfilePut", param);

			}
			catch (SqlException ex)
			{
				Common.ErrorManager.ShowErrorBox(ex.Message);
			}
			finally
			{
				DataAccess.DataAccessLayer.CloseConnection();
			}
		}

        private static bool DoesntHaveReportProperties(int reportID)
        {
            return xml_doc.GetElementsByTagName("Report_" + reportID.ToString()).Count == 0;
        }
	}
}
