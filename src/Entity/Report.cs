/*
 * Abstract base for report exporters. Its constructor reads the output root xjFile from
 * config\system.ini, and it records in ExistDir whether that folder exists and in ExistTempate
 * whether ReportTemplate\Report.docx exists. Subclasses implement Export, check ExistTempate, and
 * use the path, formatting and cell-merge helpers here to build their data. Construction never
 * throws for a missing folder or template; it only sets the flags.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using WordEngineDLL.Entity;
using WordEngineDLL.Utils;
using System.Security.AccessControl;

namespace WordEngineDLL.Entity
{
    public abstract class Report
    {
        protected string appDir = AppDomain.CurrentDomain.BaseDirectory;
        private string iniPath;
        protected string xjFile;
        protected string sourcePath;
        protected bool ExistTempate = true;
        public bool ExistDir = true;
        public Report()
        {
            iniPath = Path.Combine(appDir, "config\\system.ini");
            // When the key or the ini file is missing, the Win32 reader returns the default "C:\".
            this.xjFile = IniHelper.Read("System", "xjFile", @"C:\", iniPath);
            // ExistDir is only recorded here; nothing in this class stops on a missing folder.
            ExistDir = FileHelper.IsExistDir(xjFile);
            this.sourcePath = Path.Combine(appDir, @"ReportTemplate\Report.docx");
            if (!FileHelper.IsExistFile(sourcePath))
            {
                LogHelper.Logging("报表导出", "Report.docx不存在");
                ExistTempate = false;
            }
        }
        /// <summary>
        /// 报表导出
        /// </summary>
        /// <param name="filter">导出参数</param>
        public abstract void Export(ExportFilter filter);
        /// <summary>
        /// 获取导出文件路径
        /// </summary>
        /// <param name="docxName">保存的文件名</param>
        public string GetTargetPath(string docxName)
        {
            // For example, xjFile "C:\" and docxName "r.docx" give C:\docx\r.docx.
            return Path.Combine(xjFile, $@"docx\{docxName}");
        }

        public string GetImagePath(string recordId, string resultId)
        {
            // The image path is built as xjFile\image\<recordId>\<resultId>.jpg, with the file
            // extension fixed to .jpg.
            return Path.Combine(xjFile, $@"image\{recordId}\{resultId}.jpg");
        }
        //格式化时间
        public string FormatTime(string time)
        {
            if (string.IsNullOrEmpty(time))
            {
                return "";
            }
            // The time part after the first space is dropped, and the date is split on '-'. A date
            // part without two dashes leaves fewer than three pieces, and the indexing below then
            // throws IndexOutOfRangeException.
            string[] strTime = time.Split(' ')[0].Split('-');
            // Month and day are padded to two digits, so the pattern y-M-d becomes y.MM.dd; for
            // example, a month of 3 becomes "03".
            return string.Format("{0}.{1}.{2}", strTime[0], strTime[1].PadLeft(2, '0'), strTime[2].PadLeft(2, '0'));
        }
        //水平合并
        public void MergeCellHorizontal(CellDataSource[,] cells, int row, int startIdx, int endIdx, object cellVal, string cellWidth, int rowHeight = 500, string fontSize = "18")
        {
            // When endIdx < startIdx, no cell is written. For example, row 0 with startIdx 2 and
            // endIdx 5 makes [0,2] a restart cell and [0,3..5] continue cells. A null cellVal
            // throws at ToString.
            for (int j = startIdx; j <= endIdx; j++)
            {
                if (j == startIdx)
                {
                    cells[row, startIdx] = new CellDataSource()
                    {
                        CellMergeType = CellMergeType.HorizontalRestart,
                        CellValType = CellValType.Text,
                        CellValue = cellVal.ToString(),
                        CellWidth = cellWidth,
                        RowHeight = rowHeight,
                        FontSize = fontSize
                    };
                }
                else
                {
                    cells[row, j] = new CellDataSource()
                    {
                        CellMergeType = CellMergeType.HorizontalContinue,
                        CellValType = CellValType.None,
                        CellWidth = cellWidth
                    };
                }
            }
        }
        //垂直合并
        public void MergeCellVertical(
            CellDataSource[,] cells,
            int col,
            int startIdx,
            int endIdx,
            string cellVal,
            string cellWidth,
            string fontSize = "18"
            )
        {
            // Here the loop index walks rows, not columns. Unlike the horizontal helper, this one
            // sets no RowHeight on the restart cell.
            for (int j = startIdx; j <= endIdx; j++)
            {
                if (j == startIdx)
                {
                    cells[startIdx, col] = new CellDataSource()
                    {
                        CellMergeType = CellMergeType.VerticalRestart,
                        CellValType = CellValType.Text,
                        CellValue = cellVal,
                        CellWidth = cellWidth,
                        FontSize = fontSize
                    };
                }
                else
                {
                    cells[j, col] = new CellDataSource()
                    {
                        CellMergeType = CellMergeType.VerticalContinue,
                        CellValType = CellValType.None,
                        CellWidth = cellWidth

                    };
                }
            }
        }
        //单位转换
        public string convertMM2KM<T>(T mmt) where T : struct
        {
            // The input is divided by 10^6 and formatted to three decimals; for example, 1234567
            // gives "1.235". The decimal separator follows the current culture, and a struct that
            // is not IConvertible throws InvalidCastException.
            return (Convert.ToDouble(Convert.ChangeType(mmt, typeof(double))) / Math.Pow(10, 6)).ToString("f3");
        }
    }
}
