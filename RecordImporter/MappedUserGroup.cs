/*
 * Pairs an external group name with an internal group ID and fills in the internal group's tName
 * by querying tblGroup in the users project passed to the constructor.
 */
using System;
using System.Linq;
using System.Text;
using MqCenCore;
using MqUtilsNET;
namespace RecordImporter
{
    public partial class MappedUserGroup 
    {
                         
        public MappedUserGroup(VNProject projectUsers)
        {
            _projectUsers = projectUsers;
        }

        public int InternalID { get; set; }
       
        public string ExternalName { get; set; }
        public string InternalName { get; set; }

        

        /// <summary>
        /// InternalID must be set first, because the query filters on it. When the project is null,
        /// InternalName is left unchanged, and errors are only logged.
        /// </summary>
        public void GetInternalName()
        {
            try
            {
                if (this._projectUsers != null) //Proyecto usuarios de vellera
                {
                    
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" SELECT [tName] FROM [tblGroup] ");
                    sb.Append(" WHERE nID = " + this.InternalID);
                    InternalName = _projectUsers.DataStore(VNDBUtils.VNDataStore.DataStoreType.ProjectCollection).ExecuteScalar(sb.ToString()).IfNull();
                }


            }
            catch (Exception exc)
            {
                MqEventLog.LogError("GetInternalName:" + exc);
            }
        }


    }
}
