/*
 * Steps through the projects flagged for SLAs or mail integration one at a time. It remembers the
 * last project ID returned, so each call opens the next flagged project with a higher ID. Both
 * flags share that one position, and null marks the end.
 */
using System.Data;
using System.Linq;
using MqCenX20;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// Walks the projects of a session that have SLAs or a mail integration.
    /// </summary>
    public class ProjectEnumerator
    {
        private readonly IMqCenApp _cenApp;
        private int _lastProjectID;

        public ProjectEnumerator(IMqCenApp cenApp)
        {
            _cenApp = cenApp;
        }

        public CMqProject GetNextSLAProject()
        {
            return GetNext("fSLA");
        }

        public CMqProject GetNextEMailIntegrationProject()
        {
            return GetNext("fMailIntegration");
        }

        private CMqProject GetNext(string flagField)
        {
            VNDataStore system = new VNDataStoreCollection(_cenApp.DataStores).Get((int)VNDataStore.DataStoreType.Shared_CoreTables);
            DataRow next = system.ExecuteQuery("SELECT [nID] FROM [tblProjects] WHERE [" + flagField + "] = 1 AND [nID] > " + _lastProjectID + " ORDER BY [nID]")
                .Tables[0].Rows.Cast<DataRow>().FirstOrDefault();
            if (next == null)
            {
                return null;
            }
            // The position moves before the project is opened, so a project that fails to open is
            // skipped on the next call.
            _lastProjectID = System.Convert.ToInt32(next[0]);
            object project = _lastProjectID;
            bool serverFiles = false;
            return _cenApp.OpenProject(ref project, ref serverFiles);
        }
    }
}
