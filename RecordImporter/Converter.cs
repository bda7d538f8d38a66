using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using MqUtilsNET;

namespace RecordImporter
{
    /// <summary>
    /// The conversions of an external system's values to the fields of the Census project they are imported into.
    /// </summary>
    public interface IDataFieldConverter
    {
        /// <summary>
        /// The field that takes the external property, null when none does.
        /// </summary>
        string FieldName(string propertyName);

        /// <summary>
        /// Called only for non-null values, with a field name FieldName returned; the result
        /// becomes the attribute text.
        /// </summary>
        string Value(string fieldName, object value);
    }

    /// <summary>
    /// Writes external items as a Census import file: ADO persisted XML, one row an item, one attribute a field.
    /// </summary>
    public class Converter
    {
        /// <summary>
        /// The s, rs and z prefixes and these namespace URIs are the ones the ADO persisted-rowset
        /// format expects.
        /// </summary>
        private static readonly XNamespace s = "uuid:BDC6E3F0-6DA3-11d1-A2A3-00AA00C14882";
        private static readonly XNamespace rs = "urn:schemas-microsoft-com:rowset";
        private static readonly XNamespace z = "#RowsetSchema";

        private readonly IDataFieldConverter _fieldConverter;

        public Converter(IDataFieldConverter fieldConverter)
        {
            _fieldConverter = fieldConverter;
        }

        public void ConvertToVNXML<T>(string folder, string fileName, IList<T> items)
        {
            try
            {
                // Properties that FieldName maps to null are dropped from both the schema and the
                // rows.
                var fields = typeof(T).GetProperties().Select(p => new { Property = p, Name = _fieldConverter.FieldName(p.Name) }).Where(f => f.Name != null).ToList();
                // A null property value writes no attribute at all, not an empty one, so the row
                // leaves that field unset.
                XElement xml = new XElement("xml", new XAttribute(XNamespace.Xmlns + "s", s), new XAttribute(XNamespace.Xmlns + "rs", rs), new XAttribute(XNamespace.Xmlns + "z", z),
                    new XElement(s + "Schema", new XAttribute("id", "RowsetSchema"),
                        new XElement(s + "ElementType", new XAttribute("name", "row"), fields.Select(f => new XElement(s + "AttributeType", new XAttribute("name", f.Name))))),
                    new XElement(rs + "data", items.Select(item => new XElement(z + "row",
                        fields.Select(f => new { f.Name, Value = f.Property.GetValue(item) }).Where(v => v.Value != null).Select(v => new XAttribute(v.Name, _fieldConverter.Value(v.Name, v.Value)))))));
                // the import folders are named in the Windows form
                string path = Directory.CreateDirectory(folder.Replace('\\', Path.DirectorySeparatorChar)).FullName;
                // XElement.Save replaces any file of the same name in the folder.
                xml.Save(Path.Combine(path, fileName));
                MqEventLog.LogInformation("Converter.ConvertToVNXML, " + items.Count + " items written to " + Path.Combine(path, fileName));
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown wrapped, so the caller still sees them.
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
    }
}
