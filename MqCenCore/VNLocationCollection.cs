using System.Data;
using System.Linq;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// The locations of the server (tblLocation of the system database): found by either of their keys (name, code).
    /// </summary>
    public class VNLocationCollection
    {
        private readonly VNProject _project;

        public VNLocationCollection(MqCensusSessionCore session, VNProject project)
        {
            _project = project;
        }

        public VNLocation FirstWithAnyKey(string key)
        {
            string value = VNString.SurroundSingleQuote(key);
            DataRow row = _project.DataStore(VNDataStore.DataStoreType.Shared_CoreTables).ExecuteQuery(
                "SELECT [nID] FROM [tblLocation] WHERE [tName] = " + value + " OR [tCode] = " + value + " ORDER BY [nID]")
                .Tables[0].Rows.Cast<DataRow>().FirstOrDefault();
            return row == null ? null : new VNLocation { ID = MqCenUtils.IfNullL(row["nID"]) };
        }
    }

    public class VNLocation
    {
        public int ID { get; set; }
    }
}
