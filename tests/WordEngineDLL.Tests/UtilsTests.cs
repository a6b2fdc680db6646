/*
 * Checks the helpers the reports rely on: the ini reader and writer, the database helper's three
 * read calls, and the JSON helper's date format and null handling. The database test inserts its
 * own analysis record and looks it up by id, because every test writes into the same table.
 */
using System;
using System.IO;
using System.Linq;
using WordEngineDLL.Entity;
using WordEngineDLL.Utils;
using Xunit;
using static WordEngineDLL.Tests.TestSupport;

namespace WordEngineDLL.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void IniHelperWritesReadsAndDeletes()
        {
            string ini = Path.Combine(OutputRoot, NewId() + ".ini");
            // Write returns nonzero when it succeeds.
            Assert.NotEqual(0, IniHelper.Write("Database", "ip", "db.local", ini));
            IniHelper.Write("Database", "uid", "old", ini);
            // Section and key names match regardless of case, so this overwrites "old", and a Read
            // of "uid" in "Database" gets "sa".
            IniHelper.Write("database", "UID", "sa", ini);
            IniHelper.Write("System", "xjFile", "/data", ini);

            Assert.Equal("db.local", IniHelper.Read("Database", "ip", "", ini));
            Assert.Equal("sa", IniHelper.Read("Database", "uid", "", ini));
            Assert.Equal("none", IniHelper.Read("Database", "pwd", "none", ini));

            IniHelper.DeleteKey("Database", "ip", ini);
            Assert.Equal("none", IniHelper.Read("Database", "ip", "none", ini));
            Assert.Equal("sa", IniHelper.Read("Database", "uid", "", ini));

            // Deleting a section removes only that section's keys, and the System section keeps
            // its value.
            IniHelper.DeleteSection("Database", ini);
            Assert.Equal("none", IniHelper.Read("Database", "uid", "none", ini));
            Assert.Equal("/data", IniHelper.Read("System", "xjFile", "", ini));
        }

        [Fact]
        public void DbHelperReadsRowsThroughEachCall()
        {
            string recordId = InsertAnalysisRecord(3.5f, 4.25f);
            var db = new DbHelperSqlServer();

            var record = db.GetEntity<T_AnalysisRecord>(a => a.F_ID.Equals(recordId));
            Assert.Equal(new object[] { recordId, 3.5f, 4.25f }, new object[] { record.F_ID, record.F_StartMileage, record.F_EndMileage });
            // An id that matches no row gives null rather than an error.
            Assert.Null(db.GetEntity<T_AnalysisRecord>(a => a.F_ID.Equals(NewId())));

            var table = db.GetDataTable("SELECT \"F_ID\", \"F_EndMileage\" FROM \"T_AnalysisRecord\"");
            // The cell holds a float equal to 4.25f.
            Assert.Equal(4.25f, table.Select().Single(r => (string)r["F_ID"] == recordId)["F_EndMileage"]);

            var list = db.GetList<T_AnalysisRecord>("SELECT * FROM \"T_AnalysisRecord\"");
            Assert.Equal("2021-9-3 10:05:00", list.Single(r => r.F_ID == recordId).F_CollectTime);
        }

        [Fact]
        public void JsonHelperWritesPlainDatesAndReadsNullAsDefault()
        {
            // Milliseconds are dropped: the 500 ms does not appear in "14:22:14".
            Assert.Equal("{\"F_CreateTime\":\"2021-09-03 14:22:14\"}", new { F_CreateTime = new DateTime(2021, 9, 3, 14, 22, 14, 500) }.ToJson());
            Assert.Null(JsonHelper.ToObject<ClearanceData>(null));
            Assert.Equal(0, JsonHelper.ToObject<int>(null));
        }
    }
}
