/*
 * Exports the foreign-object intrusion report and checks one table per detail id that has a row.
 * Each table's values are formatted from an invasion row. F_OffSetSign decides which direction's
 * columns are filled and which get slashes. F_ImageData carries the picture as base64, and an
 * empty string gives a table without a picture.
 */
using System;
using System.Linq;
using Xunit;
using static WordEngineDLL.Tests.TestSupport;

namespace WordEngineDLL.Tests
{
    public class LimitInvadeReportTests
    {
        private const string ReportName = "异物侵限智能分析报告";

        private static string InsertInvasion(string recordId, int offSetSign, string imageData)
        {
            string id = NewId();
            // Expected formatting for this row: start 12345678 becomes "12.346" and end 12399999
            // becomes "12.400". The lengths 1875.6, 54.6 and 6100.7 round to "1876", "55" and
            // "6101".
            Insert("T_ResultDetailBuildingInvasion", new
            {
                F_ID = id,
                F_AnalysisRecordID = recordId,
                F_StandardName = "GB 146.2",
                F_StartMileage = 12345678,
                F_EndMileage = 12399999,
                F_SeriousLateralPointMileage = 12350000.0,
                F_MinLateralLengthToCenter = 1875.6f,
                F_MinLateralHeightToBottom = 3200.4f,
                F_LateralOffSetValue = 54.6f,
                F_SeriousVerticalPointMileage = 12360000.0,
                F_MinVerticalLengthToCenter = 120.2f,
                F_MinVerticalHeightToBottom = 6100.7f,
                F_VerticalOffSetValue = 33.3f,
                F_InvasionType = "塑料布",
                F_ImageData = imageData,
                F_OffSetSign = offSetSign
            });
            return id;
        }

        [Fact]
        public void ExportWritesOneTablePerFoundDetailWithItsImage()
        {
            string recordId = InsertAnalysisRecord();
            string withImage = InsertInvasion(recordId, 2, Convert.ToBase64String(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }));
            string withoutImage = InsertInvasion(recordId, 2, "");
            // The NewId() between the two names a detail that has no row. The three ids therefore
            // give two tables, in the order of the ids that were found.
            var filter = Filter(ReportName, recordId, withImage, NewId(), withoutImage);

            string path = Export(filter);

            var tables = ReadTables(path);
            Assert.Equal(2, tables.Count);
            Assert.All(tables, t => Assert.True(t.Length == 4 && t.All(r => r.Length == 6)));
            Assert.Equal(new[] { "12.346～12.400", "(12.350,1876,3200)", "55", "(12.360,120,6101)", "33", "塑料布" }, tables[0][1]);
            Assert.Equal("GB 146.2", tables[0][3][1]);
            Assert.Equal(new[] { 1, 0 }, CountPictures(path));
            // Exactly one image part shows that the empty F_ImageData added none.
            Assert.Equal(1, Read(path, doc => doc.MainDocumentPart.ImageParts.Count()));
            string body = ReadBodyText(path);
            Assert.Contains(ReportName, body);
            Assert.Contains("车次：T01", body);
            Assert.Contains("线路：西兰高铁下行", body);
            // K12.500～K13.250 comes from the record's default 12.5 and 13.25, and the collect time
            // 2021-9-3 is written as 2021.09.03.
            Assert.Contains("检测里程：K12.500～K13.250", body);
            Assert.Contains("检测日期：2021.09.03", body);
        }

        [Theory]
        [InlineData(1, "/", "/", "(12.360,120,6101)", "33")]
        [InlineData(0, "(12.350,1876,3200)", "55", "/", "/")]
        public void OffSetSignPutsSlashInTheOtherDirection(int sign, string lateral, string lateralValue, string vertical, string verticalValue)
        {
            string recordId = InsertAnalysisRecord();
            string detailId = InsertInvasion(recordId, sign, "");

            var row = ReadTables(Export(Filter(ReportName, recordId, detailId)))[0][1];

            Assert.Equal(new[] { lateral, lateralValue, vertical, verticalValue }, row.Skip(1).Take(4));
        }
    }
}
