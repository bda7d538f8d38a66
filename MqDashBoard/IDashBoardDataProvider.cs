/*
 * Declares the data sources a dashboard can draw on and the query contract each must meet, where
 * every call answers with an XElement built from a project name and query ID.
 */
using System;
using System.Xml.Linq;
using MqCenCore;

namespace MqDashBoard
{
    /// <summary>
    /// The values are pinned to 0, 1 and 2, so a stored or passed integer maps to the same
    /// provider.
    /// </summary>
    public enum DashBoardProvider { Census = 0, XML = 1, SQL = 2 }

    public interface IDashBoardDataProvider
    {
        XElement GetPercentage(String TotalProjectName, int TotalQueryID, String SubsetProjectName, int SubsetQueryID);
        XElement GetCountGroupBy(String ProjectName, int QueryID, int GroupByFieldID);
        XElement GetCountGroupByTop(String ProjectName, int QueryID, int GroupByFieldID, int TopRecordsLimit, bool ShowOtherColumn);
        XElement GetCount(String ProjectName, int QueryID);
        XElement GetData(String ProjectName, int QueryID);
    }
}
