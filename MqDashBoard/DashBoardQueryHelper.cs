/*
 * Turns the first table of a query DataSet into a <Data> element of <Item> children. A row with
 * two columns and a non-blank first column becomes an Item whose Value is the second column and
 * whose Field is the first. For example, ("North", 42) becomes Value 42 and Field North. A
 * one-column row gives an Item with only a Value. Any other row is skipped.
 */
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace MqDashBoard
{
	public static class DashBoardQueryHelper
	{
		public static XElement GetXMLFromDataSet(DataSet dataSet)
		{
			XElement xmlData = new XElement("Data");

            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                // A null first column converts to an empty string, so its group is dropped.
                if (dr.ItemArray.Count() == 2 && !string.IsNullOrWhiteSpace(dr[0].ToString()))
                {
                    var xmlItemElement = new XElement("Item",
                                            new XElement("Value", dr[1]),
                                            new XElement("Field", dr[0]));
                    xmlData.Add(xmlItemElement);
                }
                if (dr.ItemArray.Count() == 1)
                {
                    var xmlItemElement = new XElement("Item",
                                            new XElement("Value", dr[0]));
                    xmlData.Add(xmlItemElement);
                }
            }
			return xmlData;
		}
	}
}
