/*
 * Exports the line-wide minimum building clearance report from one boundary detail row, then reads
 * back the Word tables and body text it wrote. Each test inserts an analysis record and then a
 * detail row that points at it, exports through the factory, and opens the written file. The
 * record has to exist before the export, or the factory logs it as missing and writes nothing.
 */
using System.Linq;
using Xunit;
using static WordEngineDLL.Tests.TestSupport;

namespace WordEngineDLL.Tests
{
    public class BuildingBoundaryLineReportTests
    {
        private const string ReportName = "线路综合最小建筑限界报告";

        [Fact]
        public void ExportWritesRowValuesInKilometres()
        {
            string recordId = InsertAnalysisRecord();
            string detailId = NewId();
            // The same point feeds both sides. Its pointVal 2440.4 is expected as "2440" and its
            // pointPos 12.3456 as "12.346", rounded to three decimals.
            string point = "{\"pointVal\":2440.4,\"pointPos\":12.3456,\"curveRadius\":-1}";
            Insert("T_ResultDetailBuildingBoundary", new
            {
                F_ID = detailId,
                F_AnalysisRecordID = recordId,
                F_TotalNum = 8,
                F_InvadeNum = 2,
                F_SectionData = "{\"lpstMinClearanceData\":[{\"height\":1100,\"straightValLeft\":" + point + ",\"straightValRight\":" + point + "}]}"
            });

            string path = Export(Filter(ReportName, recordId, detailId));

            var tables = ReadTables(path);
            Assert.Equal(2, tables.Count);
            var table = tables[0];
            Assert.Equal(10, table.Length);
            Assert.Equal("线路综合最小建筑限界尺寸表", table[0][0]);
            Assert.Equal("8", table[2][3]);
            Assert.Contains("隧道 2座", table[2][5]);
            Assert.Equal(new[] { "1100", "2440", "2440", "12.346", "12.346" }, table[8].Take(5));
            // K12.500～K13.250 comes from InsertAnalysisRecord's default start 12.5 and end 13.25.
            Assert.Contains("K12.500～K13.250", ReadBodyText(path));
        }

        [Fact]
        public void ExportWithEmptySectionDataWritesOnlyTheFixedRows()
        {
            string recordId = InsertAnalysisRecord();
            string detailId = NewId();
            // An empty F_SectionData gives no height rows, so the table keeps only its nine fixed
            // rows. With one height entry it has ten.
            Insert("T_ResultDetailBuildingBoundary", new { F_ID = detailId, F_AnalysisRecordID = recordId, F_SectionData = "" });

            var table = ReadTables(Export(Filter(ReportName, recordId, detailId)))[0];

            Assert.Equal(9, table.Length);
            Assert.Equal("线路中心上方净高 mm", table[8][0]);
        }
    }
}
