using System;
using System.Collections.Generic;
using System.Data;
using SyraRix.Reports.AGNTProject.Models;

namespace SyraRix.Reports.AGNTProject.Utils
{
    /// <summary>
    /// Turns the edited rows of a settings table into the items the DataProvider saves. The table
    /// carries an isActive flag: a changed flag makes the item Activated or Deactivated, any other
    /// change Modified; added rows are New.
    /// </summary>
    public static class SettingsChanges
    {
        public static Dictionary<String, SimpleItemModel> Collect(DataTable table, string idColumn, string tagColumn, string tag2Column, string valueColumn)
        {
            var result = new Dictionary<String, SimpleItemModel>();
            int newIndex = 0;
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Added && row.RowState != DataRowState.Modified)
                    continue;

                var item = new SimpleItemModel
                {
                    Tag = row[tagColumn],
                    Tag2 = tag2Column == null ? null : row[tag2Column],
                    Value = row[valueColumn]
                };
                if (row.RowState == DataRowState.Added)
                {
                    item.State = ItemState.New;
                    result.Add("new" + newIndex++, item);
                    continue;
                }
                item.Id = Convert.ToInt64(row[idColumn]);
                bool wasActive = IsActive(row["isActive", DataRowVersion.Original]);
                bool isActive = IsActive(row["isActive"]);
                item.State = wasActive == isActive ? ItemState.Modified : (isActive ? ItemState.Activated : ItemState.Deactivated);
                result.Add(item.Id.ToString(), item);
            }
            return result;
        }

        static bool IsActive(object value)
        {
            return value != DBNull.Value && Convert.ToBoolean(value);
        }
    }
}
