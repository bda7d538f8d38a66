/*
 * Holds the asset, asset type and allocation code of the resources project. AssetAllocator gives a
 * person an asset by writing the person's ID as owner and the allocated sub-status into the
 * asset's record. AllocateNextAvailableToPerson first picks the lowest-ID unowned asset of a type
 * from tblDts and then calls AllocateToPerson. AssetType reads its allocation rule from a data
 * row, and Asset writes a password to the employee's row of tblUser in the users database.
 */
using System.Data;
using MqCenX20;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// An asset (a record of the resources project); the account an Active Directory action works on keeps its password in
    /// the employee's user record.
    /// </summary>
    public class Asset
    {
        /// <summary>
        /// Numbers written to Asset_Sub_Status; statusAllocated is the value AllocateToPerson sets.
        /// </summary>
        public enum StatusLifeCycle
        {
            statusAllocated = 2,
            ALM_Retired = 5
        }

        public enum ExpirySubStatus
        {
            Automate = 6
        }

        public const string FLD_ID = "nID";
        public const string TBL_DTS = "tblDts";

        private readonly VNDataStore _usersDB;
        /// <summary>
        /// nID of the tblUser row that SavePassword updates.
        /// </summary>
        private readonly int _employeeID;

        public Asset(VNDataStore usersDB, int employeeID)
        {
            _usersDB = usersDB;
            _employeeID = employeeID;
        }

        public string Password { get; set; }

        public void SavePassword()
        {
            // Password is written to whichever tblUser row has this nID; an ID with no row makes
            // the UPDATE change nothing, and no error is raised for it here.
            _usersDB.ExecuteNonQuery("UPDATE [tblUser] SET [tPassword]=" + VNString.SurroundSingleQuote(Password) + " WHERE [nID]=" + _employeeID);
        }

        public void ClearPassword()
        {
            // The property is emptied before saving, so the stored value and the object agree
            // afterwards.
            Password = "";
            SavePassword();
        }
    }

    /// <summary>
    /// An asset type (a record of the resources project) and how its requests are fulfilled.
    /// </summary>
    public class AssetType
    {
        public enum RequestAllocationRuleType
        {
            none = 0,
            allocate_or_create = 1,
            allocate_or_request = 2,
            create = 3
        }

        public const string FLD_ID = "nID";
        public const string FLD_ALLOCATION_RULE = "Allocation_Rule";

        public RequestAllocationRuleType RequestAllocationRule { get; private set; }

        public void Load(DataRow row)
        {
            // The stored number is cast straight to the enum; a number outside 0 to 3 is kept as
            // an unnamed value rather than rejected.
            RequestAllocationRule = (RequestAllocationRuleType)MqCenUtils.IfNullL(row[FLD_ALLOCATION_RULE]);
        }
    }

    /// <summary>
    /// Allocates assets to people: the person becomes the asset's owner and the asset is allocated.
    /// </summary>
    public class AssetAllocator
    {
        private const string FLD_OWNER = "nUserID";
        private const string FLD_ASSET_TYPE = "Asset_Type";

        public bool AllocateToPerson(int personID, int assetID, CMqProject assetsProject, IMqCenApp cenApp)
        {
            // Builds a "field=value;field=value" record, e.g. personID 12 gives
            // "nUserID=12;Asset_Sub_Status=2".
            string record = FLD_OWNER + "=" + personID + ";Asset_Sub_Status=" + (int)Asset.StatusLifeCycle.statusAllocated;
            bool urlDecode = false;
            // Update takes every argument by ref, hence the locals; its result is returned as is.
            return assetsProject.Record.Update(ref record, ref assetID, ref urlDecode);
        }

        public int AllocateNextAvailableToPerson(int personID, int assetTypeID, VNProject assetsProject, MqCensusSessionCore session, ref string errorMessage)
        {
            // MIN of nID picks the lowest-numbered asset of the type with no owner, e.g. unowned
            // assets 40 and 17 of type 3 give 17; the check below treats 0 as none found.
            int assetID = MqCenUtils.IfNullL(assetsProject.DataStore(VNDataStore.DataStoreType.vnPrimaryData).ExecuteScalar("SELECT MIN([" + Asset.FLD_ID + "]) FROM [" + Asset.TBL_DTS +
                "] WHERE [" + FLD_ASSET_TYPE + "]=" + assetTypeID + " AND [" + FLD_OWNER + "] IS NULL"));
            // errorMessage is set only on this path; a failed Update below also returns 0 but
            // leaves errorMessage unchanged.
            if (assetID == 0)
            {
                errorMessage = "No asset of type " + assetTypeID + " is available";
                return 0;
            }
            return AllocateToPerson(personID, assetID, assetsProject.MqProject, session.CenSessionApp) ? assetID : 0;
        }
    }

    public class VNResource
    {
        public enum Status
        {
            PROVISIONED = 1,
            TERMINATING = 2,
            TERMINATED = 3
        }
    }
}
