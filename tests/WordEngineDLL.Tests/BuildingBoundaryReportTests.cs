/*
 * Exports the bridge-and-tunnel minimum building clearance report for two identical boundary rows
 * and checks the tables, values and pictures. Each detail row gives a data table followed by a
 * diagram table, so two rows give four tables. The diagram image is looked up on disk under the
 * output root's image folder, in a subfolder named by the record id and a file named by the detail
 * id.
 */
using System.IO;
using System.Linq;
using Xunit;
using static WordEngineDLL.Tests.TestSupport;

namespace WordEngineDLL.Tests
{
    public class BuildingBoundaryReportTests
    {
        private const string ReportName = "桥隧综合最小建筑限界报告";

        private static string InsertBoundary(string recordId)
        {
            string id = NewId();
            // Mileages are stored in a smaller unit and shown in kilometres. 12350000.0 prints as
            // "12.350", and start 12600000 with end 12100000 prints as "12.100-12.600", with the
            // lower value first. The structure's start, 12.100, is the origin for the metre
            // offsets checked below.
            Insert("T_ResultDetailBuildingBoundary", new
            {
                F_ID = id,
                F_AnalysisRecordID = recordId,
                F_BridgeTunnelName = "秦岭隧道",
                F_CenterMileage = 12350000.0,
                F_StartMileage = 12600000.0,
                F_EndMileage = 12100000.0,
                F_MinCurveRadius = "{\"dataVal\":2800.4}",
                F_MaxSuperElevation = "{\"dataVal\":-1}",
                F_SectionData = "{\"lpstMinClearanceData\":["
                    + "{\"height\":1100,\"straightValLeft\":{\"pointVal\":2440,\"pointPos\":12.345},\"straightValRight\":{\"pointVal\":-1,\"pointPos\":12.35},"
                    + "\"curveLeftValueLeft\":{\"pointVal\":2400,\"pointPos\":12.4,\"curveRadius\":2800}},"
                    + "{\"height\":3000,\"straightValLeft\":{\"pointVal\":2210,\"pointPos\":-1},\"straightValRight\":{\"pointVal\":2235,\"pointPos\":12.6}}]}"
            });
            return id;
        }

        [Fact]
        public void ExportWritesTablesInMetresFromTheStructureStartAndItsDiagram()
        {
            string recordId = InsertAnalysisRecord();
            string withImage = InsertBoundary(recordId);
            string withoutImage = InsertBoundary(recordId);
            string imageDir = Path.Combine(OutputRoot, "image", recordId);
            Directory.CreateDirectory(imageDir);
            // Only withImage gets an image file, so only the first structure's diagram table, the
            // second table, holds a picture.
            File.WriteAllBytes(Path.Combine(imageDir, withImage + ".jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });

            string path = Export(Filter(ReportName, recordId, withImage, withoutImage));

            var tables = ReadTables(path);
            Assert.Equal(4, tables.Count);
            var table = tables[0];
            Assert.Equal(11, table.Length);
            Assert.All(table, r => Assert.Equal(17, r.Length));
            Assert.Equal("桥隧综合最小建筑限界尺寸表", table[0][0]);
            Assert.Equal(new[] { "秦岭隧道", "12.350", "12.100-12.600" }, new[] { table[2][3], table[2][9], table[2][14] });
            // The minimum curve radius 2800.4 prints as "2800", and a superelevation of -1 gives
            // an empty cell.
            Assert.Equal(new[] { "2800", "" }, new[] { table[4][3], table[4][8] });
            // Height rows come in reverse list order; -1 and a missing curve give empty cells.
            Assert.Equal(new[] { "3000", "2210", "2235", "", "500" }, table[8].Take(5));
            // Offsets are in metres from the structure start 12.100. Left pointPos 12.345 gives
            // (12.345 − 12.100) × 1000 = 245, right 12.35 gives 250, and the curve's 12.4 gives
            // 300. In the 3000 row, pointPos 12.6 gives 500.
            Assert.Equal(new[] { "1100", "2440", "", "245", "250", "2400", "", "2800", "", "300", "" }, table[9].Take(11));
            Assert.Equal("综合最小建筑接近限界图", tables[1][0][0]);
            Assert.Equal(new[] { 0, 1, 0, 0 }, CountPictures(path));
        }
    }
}
