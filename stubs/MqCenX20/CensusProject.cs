// Stand-in for the Census project coclass (CMqProject): a row of the projects table and its data stores.
using System;
using System.Data;
using System.IO;
using MqDBTools404;

namespace MqCenX20
{
    public class CensusProject : CMqProject
    {
        internal readonly CensusServer Server;
        internal readonly string MainTable;

        internal CensusProject(CensusServer server, DataRow row)
        {
            Server = server;
            ProjectID = Convert.ToInt32(row["nID"]);
            ProjectName = (string)row["tName"];
            MainTable = (string)row["tMainTable"];
        }

        public int ProjectID { get; private set; }

        public string ProjectName { get; private set; }

        public string ProjectFolder
        {
            get { return Directory.CreateDirectory(Path.Combine(Server.Folder, "Projects", ProjectName)).FullName; }
        }

        public string DataFilesLocation
        {
            get { return Directory.CreateDirectory(Path.Combine(Server.Folder, "Data", ProjectName)).FullName; }
        }

        internal string Database
        {
            get { return Server.Database(CensusServer.DS_PRIMARY_DATA, ProjectID); }
        }

        public CMqRecordsMgr Record
        {
            get { return new CensusRecordsMgr(this); }
        }

        public CMqDataStoreCollection GetAllDataStores()
        {
            return Server.DataStores(ProjectID);
        }

        public bool CloseProject()
        {
            return true;
        }
    }
}
