using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using WordEngineDLL.Core;
using WordEngineDLL.Entity;
using WordEngineDLL.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WordEngineDLL.Tests
{
    /// <summary>
    /// Points the program's config\system.ini at a fresh output root, writes rows into the database
    /// that the same file names, and reads the documents that the reports write.
    /// </summary>
    internal static class TestSupport
    {
        public static readonly string IniPath = Path.Combine(UseTestFolderAsBase(), "config", "system.ini");
        public static readonly string OutputRoot = CreateOutputRoot();

        /// <summary>
        /// The test host's default domain starts in the host's own folder, while the program's
        /// executable starts in its own. ReportFactory's domain takes the default domain's base, so
        /// the base is set to this folder, where the build puts the program and its files.
        /// </summary>
        private static string UseTestFolderAsBase()
        {
            string folder = Path.GetDirectoryName(typeof(TestSupport).Assembly.Location);
            var setup = (AppDomainSetup)typeof(AppDomain).GetMethod("getSetup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(AppDomain.CurrentDomain, null);
            setup.ApplicationBase = folder;
            return folder;
        }

        private static string CreateOutputRoot()
        {
            string root = Path.Combine(Path.GetTempPath(), "WordEngineDLL.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "docx"));
            IniHelper.Write("System", "xjFile", root, IniPath);
            return root;
        }

        public static string NewId() => Guid.NewGuid().ToString("N");

        /// <summary>Inserts one row whose columns are the object's properties, passed as parameters.</summary>
        public static void Insert(string table, object row)
        {
            var columns = row.GetType().GetProperties();
            string sql = string.Format("INSERT INTO \"{0}\" ({1}) VALUES ({2})", table,
                string.Join(", ", columns.Select(c => "\"" + c.Name + "\"")),
                string.Join(", ", columns.Select(c => "@" + c.Name)));
            Database.Value.freeSql.Ado.Query<object>(sql, row);
        }

        private static readonly Lazy<DbHelperSqlServer> Database = new Lazy<DbHelperSqlServer>(() => new DbHelperSqlServer());

        public static string InsertAnalysisRecord(float start = 12.5f, float end = 13.25f)
        {
            string id = NewId();
            Insert("T_AnalysisRecord", new { F_ID = id, F_StartMileage = start, F_EndMileage = end, F_CollectTime = "2021-9-3 10:05:00" });
            return id;
        }

        public static ExportFilter Filter(string reportName, string recordId, params string[] detailIds)
        {
            return new ExportFilter
            {
                F_ReportName = reportName,
                F_AnalysisRecordID = recordId,
                F_ResultDetailIDS = detailIds.ToList(),
                F_LineName = "西兰高铁",
                F_DirectionName = "下行",
                F_TrainNum = "T01",
                F_Writers = "张三",
                F_Auditor = "李四",
                F_DocxName = NewId() + ".docx"
            };
        }

        /// <summary>Exports through the factory as a caller does and gives the written file's path.</summary>
        public static string Export(ExportFilter filter)
        {
            new ReportFactory().Export(filter);
            return TargetPath(filter);
        }

        public static string TargetPath(ExportFilter filter) => Path.Combine(OutputRoot, "docx", filter.F_DocxName);

        [DllImport("libc")] private static extern int dup(int fd);
        [DllImport("libc")] private static extern int dup2(int fd, int fd2);
        [DllImport("libc")] private static extern int close(int fd);

        /// <summary>
        /// Exports with the process's standard output sent to a file, since the export logs from
        /// the factory's own domain, and gives what it logged.
        /// </summary>
        public static string ExportAndReadLog(ExportFilter filter)
        {
            string log = Path.Combine(OutputRoot, NewId() + ".log");
            int saved = dup(1);
            using (var file = new FileStream(log, FileMode.Create))
            {
                dup2((int)file.SafeFileHandle.DangerousGetHandle(), 1);
                try
                {
                    new ReportFactory().Export(filter);
                }
                finally
                {
                    dup2(saved, 1);
                    close(saved);
                }
            }
            return File.ReadAllText(log);
        }

        public static T Read<T>(string path, Func<WordprocessingDocument, T> read)
        {
            using (var doc = WordprocessingDocument.Open(path, false))
            {
                return read(doc);
            }
        }

        /// <summary>The text of each cell of each table in the document's body.</summary>
        public static List<string[][]> ReadTables(string path)
        {
            return Read(path, doc => doc.MainDocumentPart.Document.Body.Elements<Table>()
                .Select(t => t.Elements<TableRow>().Select(r => r.Elements<TableCell>().Select(c => c.InnerText).ToArray()).ToArray())
                .ToList());
        }

        public static string ReadBodyText(string path)
        {
            return Read(path, doc => string.Join("\n", doc.MainDocumentPart.Document.Body.Elements<Paragraph>().Select(p => p.InnerText)));
        }

        /// <summary>How many pictures each table of the document's body holds.</summary>
        public static int[] CountPictures(string path)
        {
            return Read(path, doc => doc.MainDocumentPart.Document.Body.Elements<Table>().Select(t => t.Descendants<Drawing>().Count()).ToArray());
        }
    }
}
