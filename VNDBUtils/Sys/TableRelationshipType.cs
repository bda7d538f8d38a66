/*
 * Declares the relationship kinds, with Direct as the only one. It also adds DataRow extensions
 * that hand the row and column name on to VNDataRow's Get, GetL and GetD.
 */
using System;
using System.Data;

namespace VNDBUtils
{
    public enum TableRelationshipType
    {
        Direct = 0
    }
}

namespace VNDBUtils.Sys
{
    public static class DataRowExtensions
    {
        public static string Get(this DataRow row, string columnName)
        {
            return VNDataRow.Get(row, columnName);
        }

        public static int GetL(this DataRow row, string columnName)
        {
            return VNDataRow.GetL(row, columnName);
        }

        public static DateTime GetD(this DataRow row, string columnName)
        {
            return VNDataRow.GetD(row, columnName);
        }
    }
}
