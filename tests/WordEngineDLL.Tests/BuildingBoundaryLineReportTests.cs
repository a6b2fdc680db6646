using System.IO;
using Xunit;
using static WordEngineDLL.Tests.TestSupport;

namespace WordEngineDLL.Tests
{
    public class BuildingBoundaryLineReportTests
    {
        private const string ReportName = "线路综合最小建筑限界报告";

        [Theory]
        [InlineData(1100f, 2440.0, 12.3456, 8, 2)]
        [InlineData(3000f, 2210.0, 101.5, 3, 0)]
        public void ExportWritesRowValuesInKilometres(float height, double straightLeft, double position, int total, int invade)
        {
            string recordId = InsertAnalysisRecord();
            string detailId = NewId();
            string point = "{\"pointVal\":" + straightLeft + ",\"pointPos\":" + position + ",\"curveRadius\":-1}";
            Insert("T_ResultDetailBuildingBoundary", new
            {
                F_ID = detailId,
                F_AnalysisRecordID = recordId,
                F_TotalNum = total,
                F_InvadeNum = invade,
                F_SectionData = "{\"lpstMinClearanceData\":[{\"height\":" + height + ",\"straightValLeft\":" + point + ",\"straightValRight\":" + point + "}]}"
            });

            string path = Export(Filter(ReportName, recordId, detailId));

            var tables = ReadTables(path);
            Assert.Equal(2, tables.Count);
            var table = tables[0];
            Assert.Equal("线路综合最小建筑限界尺寸表", table[0][0]);
            Assert.Equal(total.ToString(), table[2][3]);
            Assert.Contains("隧道 " + invade + "座", table[2][5]);
            Assert.Equal(10, table.Length);
            Assert.Equal(new[] { height.ToString(), straightLeft.ToString("0"), straightLeft.ToString("0"), position.ToString("F3"), position.ToString("F3") },
                new[] { table[8][0], table[8][1], table[8][2], table[8][3], table[8][4] });
            Assert.Contains("K12.500～K13.250", ReadBodyText(path));
        }
    }
}
