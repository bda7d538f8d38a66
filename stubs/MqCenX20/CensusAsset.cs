// Stand-in for the Census web asset library (MqCensusWeb65.CMqAsset): prepares a new asset record of an asset type in the
// project of the standard resources template, the project that holds the assets and their types.
using System;
using System.Data;

namespace MqCenX20
{
    public class CensusAsset : MqCensusWeb65.CMqAsset
    {
        private const int TEMPLATE_STD_RESOURCES = 15;

        private CensusServer _server;

        public bool Initialize(_IMqCenApp objCenApp)
        {
            _server = ((CensusSession)objCenApp).Server;
            return _server != null;
        }

        public int Prepare(int lngBaseAssetType, int lngAssetIDToUse = 0, int lngEventualAssignType = 0)
        {
            CensusProject assets = new CensusProject(_server, _server.Query(_server.SystemDB, "SELECT * FROM tblProjects WHERE nTemplateID = @p0", TEMPLATE_STD_RESOURCES).Rows[0]);
            DataTable type = _server.Query(assets.Database, "SELECT tName FROM [" + assets.MainTable + "] WHERE nID = @p0", lngBaseAssetType);
            if (type.Rows.Count == 0)
            {
                return 0;
            }
            string record = "Asset_Type=" + lngBaseAssetType + ";nUsageType=1;tName=" + Uri.EscapeDataString(Convert.ToString(type.Rows[0][0]));
            bool urlDecode = true;
            return assets.Record.Add(ref record, ref urlDecode);
        }
    }
}
