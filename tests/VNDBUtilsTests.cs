/*
 * Checks the database helpers against a fresh server that TestServer builds for each test. It
 * covers the scripter that creates databases from census/, VNDataStore queries, the SQL that
 * SQLStatementBuilder writes, table and field checks through DBTable, choice tables with their
 * alias table, the reader that sets a record field, and the view manager. The tests open stores on
 * CenSystem through System, and writes are checked by querying the database again rather than by
 * return values alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MqDBTools404;
using VNDBUtils;
using Xunit;

namespace Census.Tests
{
    public class VNDBUtilsTests
    {
        /// <summary>
        /// A field initializer, and xUnit creates a new instance for each test, so every test gets
        /// a server of its own.
        /// </summary>
        private readonly string _server = TestServer.Create();

        /// <summary>
        /// Opens a new store on each call, and tests call it again after a write instead of keeping
        /// one.
        /// </summary>
        private VNDataStore System()
        {
            return TestServer.DataStore(_server, "CenSystem", VNDataStore.DataStoreType.Shared_CoreTables);
        }

        [Fact]
        public void CreateDBsFromFolderCreatesEachDatabaseOnceAndVNDataStoreQueriesIt()
        {
            // Each database is stored as a .sqlite file named after it in the server folder.
            Assert.True(File.Exists(Path.Combine(_server, "CenSystem.sqlite")));
            // A second run into the same server returns false.
            Assert.False(new VNDBScripter().CreateDBsFromFolder(TestServer.CensusFolder(), _server));

            VNDataStore ds = System();
            // The store accepts SQL Server forms such as the [dbo]. prefix here and sys.databases
            // below.
            Assert.Equal(3, ds.ExecuteScalar("SELECT COUNT(*) FROM [dbo].[tblStatus]"));
            Assert.Equal("In Progress", ds.ExecuteQuery("SELECT * FROM [tblStatus] WHERE [nID] = 2").Tables[0].Rows[0]["tName"]);
            // The list helper puts the separator after every value, including the last one.
            Assert.Equal("1,2,3,", ds.ExecuteScalarList("SELECT [nID] FROM [tblStatus] ORDER BY [nID]", ",", ""));
            Assert.Equal(0, ds.ExecuteScalar("SELECT COUNT(*) FROM sys.databases WHERE Name = 'Other'"));

            // A scripts folder for one extra database, whose data script inserts into a table the
            // schema never creates.
            string scripts = Path.Combine(Path.GetTempPath(), "census-" + Guid.NewGuid().ToString("N"), "CenOther");
            Directory.CreateDirectory(Path.Combine(scripts, "Schema"));
            Directory.CreateDirectory(Path.Combine(scripts, "Data"));
            File.WriteAllText(Path.Combine(scripts, "DBInfo.ini"), "[DBInfo]\nName=CenOther\n");
            File.WriteAllText(Path.Combine(scripts, "Schema", "01_Tables.sql"), "CREATE TABLE [dbo].[tblA] ([nID] INT NOT NULL)");
            File.WriteAllText(Path.Combine(scripts, "Data", "01_Tables.sql"), "INSERT [dbo].[tblB] ([nID]) VALUES (1)\nINSERT [dbo].[tblA] ([nID]) VALUES (2)\n");
            // With that failing insert, the scripter returns false for this folder.
            Assert.False(new VNDBScripter().CreateDBsFromFolder(Path.GetDirectoryName(scripts), _server));
        }

        [Fact]
        public void SQLStatementBuilderConditionsSelectTheMatchingRows()
        {
            VNDataStore ds = System();
            var sql = new SQLStatementBuilder();
            // A column list with a TOP count of 1, to which the IN, LIKE and sort clauses below
            // are added.
            sql.Select(new[] { "nID", "tName" }, "tblStatus", 1);
            sql.AddINCondition("nID", new List<string> { "1", "2" });
            // The true flag wraps the value in % on both sides, as the asserted '%o%' shows.
            sql.AddLikeCondition("tName", "o", true);
            sql.Sort("nID", OrderDirection.Descending);
            // Only the start of the text is compared, so the ORDER BY text after it is not fixed.
            Assert.StartsWith("SELECT  TOP 1 [nID], [tName] FROM [tblStatus]\nWHERE [nID] IN ( 1,2) AND [tName] Like '%o%'", sql.ToString());
            // With descending order and TOP 1, the scalar is the highest matching ID, 2.
            Assert.Equal(2, ds.ExecuteScalar(sql));

            var notClosed = new SQLStatementBuilder();
            notClosed.SelectAll("tblStatus");
            // Excluding ID 3 and rows whose Short_Name is null leaves IDs 1 and 2.
            notClosed.AddNotEqualCondition("nID", 3);
            notClosed.AddCondition_IsNotNull("Short_Name");
            Assert.Equal(new[] { 1, 2 }, ds.Execute_GetIDs(notClosed));
        }

        [Fact]
        public void DBTableAddsFieldsAndFindsRecordsByDateAndName()
        {
            VNDataStore ds = System();
            DBTable table = ds.GetTable("tblStatus");
            Assert.True(table.Exists());
            Assert.False(ds.GetTable("tblMissing").Exists());
            Assert.False(table.FieldExists("dChanged"));
            // The column does not exist yet, so an update that names it must fail.
            Assert.ThrowsAny<Exception>(() => ds.ExecuteNonQuery("UPDATE [tblStatus] SET [dChanged] = NULL"));
            Assert.True(table.AddField("dChanged", DataType.DateTime, 0));
            Assert.True(table.FieldExists("dChanged"));

            var update = new SQLStatementBuilder();
            update.Start_Update("tblStatus");
            update.AddUpdateSet("dChanged", new DateTime(2026, 3, 1, 10, 30, 0));
            update.AddEqualCondition("nID", 2);
            Assert.Equal(1, ds.ExecuteNonQuery(update));

            var changed = new SQLStatementBuilder();
            // A builder that holds only a condition serves as the filter for RecordExists, which
            // returns the matching ID through its out parameter.
            changed.AddGTECondition("dChanged", new DateTime(2026, 3, 1));
            Assert.True(table.RecordExists(changed, out int id));
            Assert.Equal(2, id);
            Assert.True(table.RecordExists("tName", "Closed", out id));
            Assert.Equal(3, id);
            Assert.False(table.RecordExists("tName", "Lost"));
            // With an empty filter GetMax covers all rows, and with a SQL fragment it covers only
            // the matching ones.
            Assert.Equal(3, table.GetMax("nID", ""));
            Assert.Equal(2, table.GetMax("nID", "[tName] <> 'Closed'"));
        }

        [Fact]
        public void ChoiceTablesAddChoicesAndMatchNamesThroughTheAliasTable()
        {
            // A collection holding only the CenSystem store, in which Field looks up its choice
            // table by data store type.
            var dataStores = new VNDataStoreCollection(new CMqDataStoreCollectionClass(new CMqDataStore[]
                { new CMqDataStoreClass(_server, "CenSystem", (int)VNDataStore.DataStoreType.Shared_CoreTables) }));
            var field = new Field(dataStores) { ChoiceTable = "tblStatus", ChoiceTable_DSType = VNDataStore.DataStoreType.Shared_CoreTables };

            Assert.Equal(3, field.ChoiceValues.GetID("Closed"));
            var unlisted = new Field(dataStores) { ChoiceTable = "tblStatus_Alias", ChoiceTable_DSType = VNDataStore.DataStoreType.Shared_CoreTables };
            // Looking a name up with the alias table set as the choice table gives ID_NotFound.
            Assert.Equal(ChoiceTable.ID_NotFound, unlisted.ChoiceValues.GetID("Resolved"));
            // Open already exists, so only Reopened is inserted, and it takes ID 4.
            field.ChoiceValues.AddChoicesToDB(new[] { "Reopened", "Open" });
            Assert.Equal(4, System().ExecuteScalar("SELECT [nID] FROM [tblStatus] WHERE [tName] = 'Reopened'"));
            Assert.Equal(4, System().ExecuteScalar("SELECT COUNT(*) FROM [tblStatus]"));

            DataAccessChoiceTable choices = field.GetChoiceList(dataStores);
            // The choices come back in the order of their IDs, with the one just added last.
            Assert.Equal(new[] { "Open", "In Progress", "Closed", "Reopened" }, choices.GetAll().Cast<ChoiceValue>().Select(c => c.Name));
            var statuses = new DataAccessChoiceTable(System(), "tblStatus");
            // A name found only in the alias table resolves to the ID that the alias row gives, 3
            // here.
            ChoiceValue alias = (ChoiceValue)statuses.MatchValue("tName", "Resolved").Single();
            Assert.Equal(3, alias.ID);
            Assert.Empty(statuses.MatchValue("tName", "Unknown"));
            // An alias row inserted after the statuses object was created is still found by that
            // same object.
            System().ExecuteNonQuery("INSERT INTO [tblStatus_Alias] ([nId], [tName]) VALUES (1, 'New')");
            Assert.Equal(1, ((ChoiceValue)statuses.MatchValue("tName", "New").Single()).ID);
            Assert.Equal(new[] { "Closed" }, statuses.MatchValue("tName", "Closed").Cast<ChoiceValue>().Select(c => c.Name));
            // The last argument is a LIKE pattern that carries its own % wildcards.
            Assert.Equal(new[] { 2, 1 }, statuses.Query("tName", "nID", OrderDirection.Descending, 1, 2, "%n%").Cast<ChoiceValue>().Select(c => c.ID));
        }

        [Fact]
        public void VNDtsDataReaderSetsAFieldOfARecord()
        {
            // Field definitions are read straight from tblDtsFields for one project and passed
            // with a null first argument.
            var fields = new FieldCollection(null, System().ExecuteQuery("SELECT * FROM [tblDtsFields] WHERE [nProjectID] = 30").Tables[0]);
            var record = TestServer.DataStore(_server, "CenHelpDesk", VNDataStore.DataStoreType.vnPrimaryData).ExecuteQuery("SELECT * FROM [tblDts]").Tables[0].Rows[0];
            // The check reads the row object that was passed in, not the database.
            Assert.True(new VNDtsDataReader(fields, null).SetItem("Summary", record, "Paper jam"));
            Assert.Equal("Paper jam", record["Summary"]);
        }

        [Fact]
        public void SQLViewMgrCreatesFindsAndDeletesViews()
        {
            var views = new SQLViewMgr(System());
            Assert.False(views.ExistsInDB("vwOpen"));
            // The view is created in the database, so a newly opened store on CenSystem can select
            // from it.
            views.Create("vwOpen", "SELECT * FROM [dbo].[tblStatus] WHERE [nID] = 1");
            Assert.True(views.ExistsInDB("vwOpen"));
            Assert.Equal("Open", System().ExecuteScalar("SELECT [tName] FROM [vwOpen]"));
            views.Delete("vwOpen");
            Assert.False(views.ExistsInDB("vwOpen"));
        }
    }
}
