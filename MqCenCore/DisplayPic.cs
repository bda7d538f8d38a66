using System;
using System.IO;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// The icon of a project record (its field Icon): a picture stored in the record (base64), cached as a file in the
    /// project's data files folder, or the address of a picture elsewhere.
    /// </summary>
    public class DisplayPic
    {
        public enum PathType
        {
            PhysicalOrCached,
            URL
        }

        private const string FLD_ICON = "Icon";
        private const string ICONS_FOLDER = "Icons";

        private readonly VNProject _project;
        private readonly int _id;

        public DisplayPic(VNProject project, int id)
        {
            _project = project;
            _id = id;
        }

        /// <summary>
        /// The icon's file, or its address when the record names one; pathType tells which.
        /// </summary>
        public string Path(ref PathType pathType)
        {
            try
            {
                SQLStatementBuilder sql = new SQLStatementBuilder();
                sql.Select(FLD_ICON, _project.MainDataTable);
                sql.AddEqualCondition("nID", _id);
                string icon = MqCenUtils.IfNull(_project.DataStore(VNDataStore.DataStoreType.vnPrimaryData).ExecuteScalar(sql));
                if (icon == "")
                {
                    throw new FileNotFoundException("Record " + _id + " of " + _project.MqProject.ProjectName + " has no icon");
                }
                if (Uri.IsWellFormedUriString(icon, UriKind.Absolute))
                {
                    pathType = PathType.URL;
                    return icon;
                }
                string folder = Directory.CreateDirectory(System.IO.Path.Combine(_project.MqProject.DataFilesLocation, ICONS_FOLDER)).FullName;
                string file = System.IO.Path.Combine(folder, _id + "-" + icon.GetHashCode().ToString("X8"));
                if (!File.Exists(file))
                {
                    File.WriteAllBytes(file, Convert.FromBase64String(icon));
                }
                pathType = PathType.PhysicalOrCached;
                return file;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
    }
}
