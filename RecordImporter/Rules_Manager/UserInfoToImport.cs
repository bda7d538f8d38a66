using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using MqCenCore;
using MqUtilsNET;

namespace RecordImporter.Rules_Manager
{
    /// <summary>
    /// Represents the user to import
    /// </summary>
    internal class UserInfoToImport
    {
        #region Inner Object and Fields
        /// <summary>
        /// Constructor method
        /// </summary>
        public UserInfoToImport()
        { }
        #endregion

        #region Class Properties
        /// <summary>
        /// User Name
        /// </summary>
        public string UserName;
        /// <summary>
        /// User External ID
        /// </summary>
        public string ExternalID;
        /// <summary>
        /// Additional Data to Import
        /// </summary>
        public string AdditionalData;
        #endregion
        /// <summary>
        /// Constructor method with values
        /// </summary>
        public UserInfoToImport(DataRow row,string externalIDField, List<MappedField> mappedFields)
        {
            // Reads the column named by externalIDField; IfNull maps a null cell before encoding.
            this.ExternalID = VNString.PropStringEncode(MqUtilsNET.MqCenUtils.IfNull(row[externalIDField]));
            // Only the mapping with internal name tUserName supplies the user name; if none
            // exists, selectedExternalField is null and the next line throws.
            var selectedExternalField = mappedFields.Where(x => x.InternalFieldName == "tUserName").FirstOrDefault();
            this.UserName = MqUtilsNET.MqCenUtils.IfNull(row[selectedExternalField.ExternalFieldName]);
        }

       

       
    }
}
