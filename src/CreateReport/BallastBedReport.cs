/*
 * Builds one fixed Word report by filling a name-to-text dictionary with the report's heading
 * fields and laying out a single 6×6 grid of CellDataSource cells. Both are handed to WordEngine
 * together with the template and output paths. The template path (sourcePath) and the output
 * folder (xjFile) come from the Report base class, whose constructor has already read the
 * configuration and cleared ExistTempate if the template file is missing. In every row, a
 * HorizontalRestart cell carries the value, type and height, and the HorizontalContinue cells to
 * its right are given only a width.
 */
using System.Data.SqlClient;
using System.Collections.Generic;
using System.IO;
using WordEngineDLL.Entity;
using WordEngineDLL.Utils;
namespace WordEngineDLL.CreateReport
{
    public class BallastBedReport : Report
    {
        public override void Export(ExportFilter filter)
        {
            // Nothing is written when the base constructor found no template. If a template
            // exists, a null filter throws at the F_DocxName read below, before any output is
            // produced.
            if (!ExistTempate) return;
            WordDataSource wordDataSource = new WordDataSource();
            // Every entry here is a fixed string, and nothing from filter reaches these heading
            // fields.
            wordDataSource.repDic = new Dictionary<string, string>();
            wordDataSource.repDic.Add("reportName", "有砟轨道道床缺陷检测报告");
            wordDataSource.repDic.Add("trainNum", "1");
            wordDataSource.repDic.Add("lineName", "2");
            wordDataSource.repDic.Add("detctMile", "3");
            wordDataSource.repDic.Add("writers", "4");
            wordDataSource.repDic.Add("auditor", "5");
            wordDataSource.repDic.Add("detctDate", "6");
            wordDataSource.repDic.Add("reportDate", "7");
            wordDataSource.repDic.Add("company", "8");

            wordDataSource.sourcePath = sourcePath;
            // The output goes under xjFile\docx\. For example, xjFile "C:\" and F_DocxName
            // "a.docx" give C:\docx\a.docx.
            wordDataSource.targetPath = GetTargetPath(filter.F_DocxName);
            // The list holds one grid per table, and this report adds exactly one grid, at the end
            // of the method.
            wordDataSource.tableDataSource = new List<CellDataSource[,]>();
            LogHelper.Logging("有砟轨道道床缺陷检测报告", wordDataSource.targetPath);
            // All 36 slots are assigned below, each with CellWidth "2000", so the table has six
            // equal columns.
            CellDataSource[,] cells = new CellDataSource[6, 6];
            //标题-有砟轨道道床缺陷检测标准
            cells[0, 0] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalRestart,
                CellValType = CellValType.Header,
                CellValue = "有砟轨道道床缺陷检测标准",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };

            // Row 0 has a header merged over columns 0–1, then an empty text cell restarted at
            // column 2 and merged over columns 2–5.
            cells[0, 1] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[0, 2] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalRestart,
                CellValType = CellValType.Text,
                CellValue = "",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };
            cells[0, 3] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[0, 4] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[0, 5] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };


            // Rows 1 and 2 each hold two label/value pairs: a label over columns 0–1 with its
            // value at column 2, and a label over columns 3–4 with its value at column 5.
            cells[1, 0] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalRestart,
                CellValType = CellValType.Header,
                CellValue = "缺陷区域起止位置(Km)",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };

            cells[1, 1] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[1, 2] = new CellDataSource()
            {
                CellMergeType = CellMergeType.Normal,
                CellValType = CellValType.Text,
                CellValue = "",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };

            cells[1, 3] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalRestart,
                CellValType = CellValType.Header,
                CellValue = "缺陷最严重断面位置(Km)",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };

            cells[1, 4] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            // Unlike the other value cells, this one sets neither RowHeight nor a background
            // colour, so both stay at their defaults.
            cells[1, 5] = new CellDataSource()
            {
                CellMergeType = CellMergeType.Normal,
                CellValType = CellValType.Text,
                CellValue = "",
                CellWidth = "2000"
            };

            // The label holds a \r between its two parts, and this cell asks for a row height of
            // 1000, twice that of the other cells in the row.
            cells[2, 0] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalRestart,
                CellValType = CellValType.Header,
                CellValue = "左侧砟肩宽度 \r 最小值/位置(mm/Km)",
                CellWidth = "2000",
                RowHeight = 1000,
                CellBackgroudColor = ""
            };

            cells[2, 1] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[2, 2] = new CellDataSource()
            {
                CellMergeType = CellMergeType.Normal,
                CellValType = CellValType.Text,
                CellValue = "",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };

            cells[2, 3] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalRestart,
                CellValType = CellValType.Header,
                CellValue = "右侧砟肩宽度 \r 最小值/位置(mm/Km)",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };

            cells[2, 4] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[2, 5] = new CellDataSource()
            {
                CellMergeType = CellMergeType.Normal,
                CellValType = CellValType.Text,
                CellValue = "",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };


            // Row 3 has no merges: six separate cells alternate between a header label and an
            // empty text value.
            cells[3, 0] = new CellDataSource()
            {
                CellMergeType = CellMergeType.Normal,
                CellValType = CellValType.Header,
                CellValue = "缺陷最严重位置  X值(mm)",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };

            cells[3, 1] = new CellDataSource()
            {
                CellMergeType = CellMergeType.Normal,
                CellValType = CellValType.Text,
                CellValue = "",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };

            cells[3, 2] = new CellDataSource()
            {
                CellMergeType = CellMergeType.Normal,
                CellValType = CellValType.Header,
                CellValue = "缺陷最严重位置  Y值(mm)",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };

            cells[3, 3] = new CellDataSource()
            {
                CellMergeType = CellMergeType.Normal,
                CellValType = CellValType.Text,
                CellValue = "",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };

            cells[3, 4] = new CellDataSource()
            {
                CellMergeType = CellMergeType.Normal,
                CellValType = CellValType.Header,
                CellValue = "缺陷最严重位置  侵入量(mm)",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };

            cells[3, 5] = new CellDataSource()
            {
                CellMergeType = CellMergeType.Normal,
                CellValType = CellValType.Text,
                CellValue = "",
                CellWidth = "2000",
                RowHeight = 500,
                CellBackgroudColor = ""
            };

            // Row 4 is a single header merged across all six columns, and unlike the earlier
            // headers it sets no background colour.
            cells[4, 0] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalRestart,
                CellValType = CellValType.Header,
                CellValue = "有砟轨道道床缺陷断面图",
                CellWidth = "2000",
                RowHeight = 500
            };
            cells[4, 1] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[4, 2] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[4, 3] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[4, 4] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[4, 5] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };

            // Row 5: the image <xjFile>\image\1.png, 600 wide by 700 high, spanning all six columns,
            // in a row 10000 high.
            cells[5, 0] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalRestart,
                CellValType = CellValType.Image,
                CellValue = Path.Combine(xjFile, @"image\1.png"),
                CellImgWidth = 600,
                CellImgHeight = 700,
                RowHeight = 10000,
                CellWidth = "2000"
            };
            cells[5, 1] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[5, 2] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[5, 3] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[5, 4] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };
            cells[5, 5] = new CellDataSource()
            {
                CellMergeType = CellMergeType.HorizontalContinue,
                CellWidth = "2000"
            };

            // The grid must be complete before this Add, because WordEngine receives the data
            // source that holds it and writes the file at targetPath when Export runs.
            wordDataSource.tableDataSource.Add(cells);
            WordEngine wordEngine = new WordEngine(wordDataSource);
            wordEngine.Export(false);

        }
    }

}
