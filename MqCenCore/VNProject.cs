/*
 * Wraps an opened CMqProject together with its session. The project's ID and data stores come from
 * CMqProject, while MainDataTable and the field definitions are read from the shared core tables.
 * Only Fields is cached; DataStore, MainDataTable and Records are built again on each use.
 * VNProjectCollection opens projects by ID, by name or by template through the session
 * application's OpenProject, and VNRecords runs builder queries against the project's primary data
 * store.
 */
using System.Data;
using MqCenX20;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// A Census project opened in a session: its data stores, field definitions and records.
    /// </summary>
    public class VNProject
    {
        /// <summary>
        /// Several names share a value: ACTIONS, Actions and tmplStdAssignments are all 20, and
        /// Assets equals tmplStdResources (15).
        /// </summary>
        public enum ProjTemplate
        {
            tmplStdResources = 15,
            ACTIONS = 20,
            Actions = 20,
            tmplStdAssignments = 20,
            Assets = tmplStdResources,
            RecordsConfiguration = 40,
            templatePicklists = 41,
            GSuiteIndividuals = 42
        }

        /// <summary>
        /// Filled on the first read of Fields and never reset, so field definitions changed after
        /// that read are not seen through this object.
        /// </summary>
        private FieldCollection _fields;

        public VNProject(CMqProject mqProject, MqCensusSessionCore session)
        {
            MqProject = mqProject;
            Session = session;
        }

        public CMqProject MqProject { get; private set; }

        public MqCensusSessionCore Session { get; private set; }

        public int ID
        {
            get { return MqProject.ProjectID; }
        }

        public string MainDataTable
        {
            get
            {
                // Queried on every read, so each use costs a round trip to the core tables.
                return MqCenUtils.IfNull(Session.DataStore(VNDataStore.DataStoreType.Shared_CoreTables)
                    .ExecuteScalar("SELECT [tMainTable] FROM [tblProjects] WHERE [nID] = " + ID));
            }
        }

        public VNDataStore DataStore(VNDataStore.DataStoreType dataStoreType)
        {
            // A new collection is built from all of the project's data stores on each call, and
            // the enum's numeric value is the key.
            return new VNDataStoreCollection(MqProject.GetAllDataStores()).Get((int)dataStoreType);
        }

        public FieldCollection Fields
        {
            get
            {
                if (_fields == null)
                {
                    // The field definitions are the rows of the field table whose nProjectID is
                    // this project's ID, combined with all of the project's data stores.
                    _fields = new FieldCollection(new VNDataStoreCollection(MqProject.GetAllDataStores()),
                        DataStore(VNDataStore.DataStoreType.Shared_CoreTables).ExecuteQuery("SELECT * FROM [" + Field.TBL_DTS_FIELDS + "] WHERE [nProjectID] = " + ID).Tables[0]);
                }
                return _fields;
            }
        }

        public VNRecords Records
        {
            get { return new VNRecords(this); }
        }

        public void Open()
        {
            Session.OpenProject(MqProject.ProjectName);
        }

        public DataSet ExecuteQuery(string sql)
        {
            // Runs against the primary data store, not the core tables used by MainDataTable and
            // Fields.
            return DataStore(VNDataStore.DataStoreType.vnPrimaryData).ExecuteQuery(sql);
        }

        public void Close()
        {
            MqProject.CloseProject();
        }
    }

    public class VNRecords
    {
        private readonly VNProject _project;

        internal VNRecords(VNProject project)
        {
            _project = project;
        }

        public DataTable Get(SQLStatementBuilder sql)
        {
            return _project.DataStore(VNDataStore.DataStoreType.vnPrimaryData).ExecuteQuery(sql).Tables[0];
        }
    }

    public class VNProjectCollection
    {
        /// <summary>
        /// The fixed project ID that GetUsersProject opens.
        /// </summary>
        private const int USERS_PROJECT_ID = 8;

        private readonly MqCensusSessionCore _session;

        internal VNProjectCollection(MqCensusSessionCore session)
        {
            _session = session;
        }

        public bool Exists(int projectID)
        {
            return _session.CenSessionApp.Projects.Exists(ref projectID);
        }

        public VNProject Get(int projectID)
        {
            return Open(projectID);
        }

        public VNProject Get(string projectName)
        {
            return Open(projectName);
        }

        public VNProject Get(VNProject.ProjTemplate template)
        {
            // Finds the project row whose nTemplateID equals the template's numeric value, so
            // Actions gives 20, and opens the project with that ID.
            return Open(MqCenUtils.IfNullL(_session.DataStore(VNDataStore.DataStoreType.Shared_CoreTables)
                .ExecuteScalar("SELECT [nID] FROM [tblProjects] WHERE [nTemplateID] = " + (int)template)));
        }

        public VNProject GetUsersProject()
        {
            return Get(USERS_PROJECT_ID);
        }

        /// <summary>
        /// The object parameter lets one path open a project by int ID or by string name; both
        /// values are passed by reference, with serverFiles false, as OpenProject requires.
        /// </summary>
        private VNProject Open(object project)
        {
            bool serverFiles = false;
            return new VNProject(_session.CenSessionApp.OpenProject(ref project, ref serverFiles), _session);
        }
    }
}
