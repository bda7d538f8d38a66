/*
 * Loads one Field per row of the definitions table, in row order, each given the data stores.
 * Fields can then be found by name, caption, ID, or name together with relationship type, and each
 * lookup returns the first match or null.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace VNDBUtils
{
    public class FieldCollection : List<Field>
    {
        public FieldCollection(VNDataStoreCollection dataStores, DataTable definitions)
        {
            foreach (DataRow row in definitions.Rows)
            {
                var field = new Field(dataStores);
                field.LoadFromDatarow(row);
                Add(field);
            }
        }

        public Field GetField(string name)
        {
            // A name match anywhere wins over a caption match, and both ignore case, so a field
            // named "X" beats an earlier field captioned "X".
            return this.FirstOrDefault(f => string.Equals(f.Name, name, System.StringComparison.OrdinalIgnoreCase))
                ?? this.FirstOrDefault(f => string.Equals(f.Caption, name, System.StringComparison.OrdinalIgnoreCase));
        }

        public Field GetField(int id)
        {
            return this.FirstOrDefault(f => f.ID == id);
        }

        public Field GetField(DeclaredDtsField field)
        {
            return GetField(field.ID);
        }

        /// <summary>
        /// Unlike the single-name lookup, this one never falls back to captions.
        /// </summary>
        public Field GetField(string name, TableRelationshipType relationshipType)
        {
            return this.FirstOrDefault(f => string.Equals(f.Name, name, System.StringComparison.OrdinalIgnoreCase) && f.RelationshipType == relationshipType);
        }
    }
}
