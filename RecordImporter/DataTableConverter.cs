/*
 * Turns each object into a JObject, then adds a column for every property name seen in any item,
 * in first-seen order, skipping names that start with "@". Each row takes the item's non-null
 * values as text. Any failure is wrapped, passed to MqEventLog.LogError and thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Microsoft.Graph;
using MqUtilsNET;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RecordImporter
{
    /// <summary>
    /// Converts a page of Microsoft Graph directory objects to a DataTable: one row an object, one text column each
    /// property the page answered (the $select-ed external field names).
    /// </summary>
    public class DataTableConverter
    {
        public DataTable Convert(IGroupMembersCollectionWithReferencesPage page)
        {
            try
            {
                List<JObject> items = page.Select(JObject.FromObject).ToList();
                DataTable table = new DataTable();
                // A name that only some items have still gets a column, and the other items leave
                // it DBNull.
                foreach (string name in items.SelectMany(i => i.Properties()).Select(p => p.Name).Where(n => !n.StartsWith("@")).Distinct())
                {
                    table.Columns.Add(name, typeof(string));
                }
                foreach (JObject item in items)
                {
                    DataRow row = table.NewRow();
                    foreach (JProperty property in item.Properties().Where(p => table.Columns.Contains(p.Name) && p.Value.Type != JTokenType.Null))
                    {
                        // Scalars use the invariant culture, so 1.5 gives "1.5". Arrays and
                        // objects become compact JSON, e.g. ["a","b"].
                        row[property.Name] = property.Value is JValue value ? System.Convert.ToString(value.Value, CultureInfo.InvariantCulture) : property.Value.ToString(Formatting.None);
                    }
                    table.Rows.Add(row);
                }
                return table;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
    }
}
