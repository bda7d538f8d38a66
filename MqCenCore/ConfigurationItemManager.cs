/*
 * Reads server settings through the COM census session and project properties through a SQL query
 * on the project's shared core tables. GetSettingValue needs the constructor that takes a session.
 * GetPropertyValue uses only the project it is given.
 */
using MqCenX20;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// Configuration items: settings of the server and properties of a project (rows of the system database).
    /// </summary>
    public class ConfigurationItemManager
    {
        /// <summary>
        /// Casting a Setting to cenSetting keeps its number, so these values must equal the IDs the
        /// server uses for the same settings.
        /// </summary>
        public enum Setting
        {
            UserFieldsToCompare = 420,
            AUTO_LOGON_5_2_ENABLE = 421
        }

        /// <summary>
        /// GetPropertyValue inserts the member's name as text, so renaming a member changes the
        /// tName it looks up.
        /// </summary>
        public enum Property
        {
            ProjectShouldRunEmailIntegrityFunction,
            ProjectMailIntegrityIntegrationBundleSizeLocalOverride,
            eChilkatConnectTimeout,
            eChilkatReadTimeout,
            ePopBundleSize
        }

        private readonly MqCensusSessionCore _session;

        /// <summary>
        /// This constructor leaves _session null. Only GetPropertyValue works on such an instance,
        /// and GetSettingValue throws a NullReferenceException.
        /// </summary>
        public ConfigurationItemManager()
        {
        }

        public ConfigurationItemManager(MqCensusSessionCore session)
        {
            _session = session;
        }

        public string GetSettingValue(Setting setting)
        {
            // A local copy is needed because the COM method takes the ID by reference. The
            // caller's argument can't be changed this way.
            cenSetting settingID = (cenSetting)setting;
            return ((CMqCensusSession)_session.CenSessionApp).GetSettingValue(ref settingID);
        }

        public string GetPropertyValue(Property property, VNProject project)
        {
            // For ePopBundleSize, the query looks for tName 'ePopBundleSize' in the rows of this
            // project's ID.
            return MqCenUtils.IfNull(project.DataStore(VNDataStore.DataStoreType.Shared_CoreTables).ExecuteScalar(
                "SELECT [tValue] FROM [tblProjectProperties] WHERE [nProjectID] = " + project.ID + " AND [tName] = '" + property + "'"));
        }
    }
}
