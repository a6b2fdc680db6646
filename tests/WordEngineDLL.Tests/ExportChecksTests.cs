/*
 * Checks what the factory does around writing. It covers the ballast-bed report, which needs no
 * analysis record, a failed write, and a missing report name, record, output folder or template.
 * All failures except the write error are detected from the lines that ExportAndReadLog captures,
 * together with a check that no file appeared at TargetPath. The tests that change the ini or move
 * the template restore them in finally, because every test shares them and tests run one at a
 * time.
 */
using System.IO;
using System.Linq;
using WordEngineDLL.Utils;
using Xunit;
using static WordEngineDLL.Tests.TestSupport;

namespace WordEngineDLL.Tests
{
    /// <summary>The checks that ExportCls and the reports make before anything is written.</summary>
    public class ExportChecksTests
    {
        [Fact]
        public void BallastBedReportWritesItsFixedTableWithoutTheDatabase()
        {
            Directory.CreateDirectory(Path.Combine(OutputRoot, "image"));
            // The ballast-bed export runs with a null record id. Its single table is expected to
            // hold one picture, with this image file in place beforehand.
            File.WriteAllBytes(Path.Combine(OutputRoot, "image", "1.png"), new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            string path = Export(Filter("有砟轨道道床缺陷检测报告", null));

            var table = ReadTables(path).Single();
            Assert.Equal(6, table.Length);
            Assert.All(table, r => Assert.Equal(6, r.Length));
            Assert.Equal("有砟轨道道床缺陷检测标准", table[0][0]);
            Assert.Equal("缺陷最严重位置  侵入量(mm)", table[3][4]);
            Assert.Contains("单位：8", ReadBodyText(path));
            Assert.Equal(new[] { 1 }, CountPictures(path));
        }

        [Fact]
        public void WriteFailureIsThrownToTheCaller()
        {
            var filter = Filter("有砟轨道道床缺陷检测报告", null);
            // A subfolder under docx that does not exist makes the write fail, and the IOException
            // reaches the caller instead of being logged.
            filter.F_DocxName = NewId() + "/" + filter.F_DocxName;
            Assert.ThrowsAny<IOException>(() => Export(filter));
        }

        [Fact]
        public void UnknownReportNameIsLoggedAndWritesNothing()
        {
            var filter = Filter("未知报告", InsertAnalysisRecord());
            Assert.Contains("[未知报告] [报告名称不存在]", ExportAndReadLog(filter));
            Assert.False(File.Exists(TargetPath(filter)));
        }

        [Fact]
        public void MissingAnalysisRecordIsLoggedAndWritesNothing()
        {
            var filter = Filter("线路综合最小建筑限界报告", NewId());
            Assert.Contains("[线路综合最小建筑限界报告] [分析记录不存在]", ExportAndReadLog(filter));
            Assert.False(File.Exists(TargetPath(filter)));
        }

        [Fact]
        public void MissingOutputFolderIsLoggedBeforeTheExportStarts()
        {
            IniHelper.Write("System", "xjFile", Path.Combine(OutputRoot, "missing"), IniPath);
            string log;
            try
            {
                log = ExportAndReadLog(Filter("有砟轨道道床缺陷检测报告", null));
            }
            finally
            {
                IniHelper.Write("System", "xjFile", OutputRoot, IniPath);
            }
            Assert.Contains("[有砟轨道道床缺陷检测报告] [导出目录不存在]", log);
            // No 开始导出 line appears, which shows the folder check happens before the export starts.
            Assert.DoesNotContain("开始导出", log);
        }

        [Fact]
        public void MissingTemplateIsLoggedAndWritesNothing()
        {
            string template = Path.Combine(Path.GetDirectoryName(IniPath), "..", "ReportTemplate", "Report.docx");
            var filter = Filter("有砟轨道道床缺陷检测报告", null);
            File.Move(template, template + ".moved");
            string log;
            try
            {
                log = ExportAndReadLog(filter);
            }
            finally
            {
                File.Move(template + ".moved", template);
            }
            // The template check logs under the 报表导出 tag, and 完成导出 is still logged, yet no file is
            // written.
            Assert.Contains("[报表导出] [Report.docx不存在]", log);
            Assert.Contains("完成导出", log);
            Assert.False(File.Exists(TargetPath(filter)));
        }
    }
}
