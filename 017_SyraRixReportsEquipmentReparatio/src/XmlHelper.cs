using System.Collections.Generic;
using System.Text;

namespace SyraRix.Reports.EquipmentReparation
{
    /// <summary>
    /// Passes a list of ids to a stored procedure as one xml parameter: &lt;ids&gt;&lt;id&gt;1&lt;/id&gt;...&lt;/ids&gt;.
    /// </summary>
    static class XmlHelper
    {
        public static string GetXmlDescription<T>(IEnumerable<T> ids)
        {
            var xml = new StringBuilder("<ids>");
            foreach (T id in ids)
            {
                xml.Append("<id>").Append(id).Append("</id>");
            }
            return xml.Append("</ids>").ToString();
        }
    }
}
