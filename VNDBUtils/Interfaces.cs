/*
 * Data-access contracts and enums: one row-loading interface, three empty interfaces and two enums
 * for field data types and sort direction.
 */
using System.Data;

namespace VNDBUtils
{
    public interface IDAC<T>
    {
    }

    public interface IChoiceValue
    {
    }

    public interface IAliasTable
    {
    }

    public interface IDataLoadable
    {
        /// <summary>
        /// Implementers fill themselves from one DataRow.
        /// </summary>
        void Load(DataRow row);
    }

    /// <summary>
    /// The codes run from 1 to 13 with no zero member, so default(DataType) names no member.
    /// </summary>
    public enum DataType
    {
        Text = 1,
        Number = 2,
        Decimal = 3,
        Currency = 4,
        Date = 5,
        Time = 6,
        DateTime = 7,
        Boolean = 8,
        SingleChoice = 9,
        MultiChoice = 10,
        Memo = 11,
        HTML = 12,
        Password = 13
    }

    public enum OrderDirection
    {
        /// <summary>
        /// Ascending has value 0, so it is the default.
        /// </summary>
        Ascending,
        Descending
    }
}
