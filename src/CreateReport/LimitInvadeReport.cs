/*
 * Builds the foreign-object intrusion analysis Word report. It loads the analysis record named by
 * the filter and fills a placeholder dictionary with header values. It then adds one 4×6 table for
 * each result detail ID found in the database. The dictionary, the tables, the template source
 * path and the target path go into one WordDataSource, which WordEngine turns into the document. A
 * missing template or a missing analysis record ends the export early without an exception, and
 * detail IDs with no row are skipped without a log entry.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using WordEngineDLL.Entity;
using WordEngineDLL.Utils;

namespace WordEngineDLL.CreateReport
{
    /// <summary>
    /// 异物侵限智能分析报告
    /// </summary>
    public class LimitInvadeReport : Report
    {
       

        /// <summary>
        /// 导出智能分析异物侵限报告
        /// </summary>
        /// <param name="filter">导出过滤器</param>
        public override void Export(ExportFilter filter)
        {
            // Returns without logging, so a missing template produces no file and no error for the
            // caller.
            if (!this.ExistTempate)
            {
                return;
            }
            DbHelperSqlServer dbHelper = new DbHelperSqlServer();
            // The record supplies the mileage range and collection time for the header; only the
            // filter's AnalysisRecordID selects it.
            T_AnalysisRecord analysisRecord = dbHelper.GetEntity<T_AnalysisRecord>(a => a.F_ID.Equals(filter.F_AnalysisRecordID));
            if (analysisRecord == null)
            {
                LogHelper.Logging(filter.F_ReportName, "分析记录不存在");
                return;
            }
            // 设置word替换源数据
            WordDataSource wordDataSource = new WordDataSource();
            // Each key is added exactly once, since Dictionary.Add throws on a duplicate key.
            wordDataSource.repDic.Add("reportName", filter.F_ReportName);
            wordDataSource.repDic.Add("trainNum", filter.F_TrainNum);
            wordDataSource.repDic.Add("line", filter.F_LineName + filter.F_DirectionName);
            // Formatted with three decimals, e.g. start 12.5 and end 13 give "K12.500～K13.000".
            // Unlike the table's mileages, these values are not passed through convertMM2KM.
            wordDataSource.repDic.Add("detectMile", string.Format("K{0}～K{1}", analysisRecord.F_StartMileage.ToString("F3"), analysisRecord.F_EndMileage.ToString("F3")));
            wordDataSource.repDic.Add("writers", filter.F_Writers);
            wordDataSource.repDic.Add("auditor", filter.F_Auditor);
            wordDataSource.repDic.Add("detctDate", FormatTime(analysisRecord.F_CollectTime));
            // The report date is the time of export, while detctDate comes from the record's
            // collection time.
            wordDataSource.repDic.Add("reportDate", DateTime.Now.ToString("yyyy.MM.dd"));
            wordDataSource.sourcePath = this.sourcePath;
            wordDataSource.targetPath = this.GetTargetPath(filter.F_DocxName);
            // Tables are appended in the order of filter.F_ResultDetailIDS.
            wordDataSource.tableDataSource = new List<CellDataSource[,]>();

            // 传入异物侵限结果详情表、监测结果图
            foreach (string F_RDID in filter.F_ResultDetailIDS)
            {
                T_ResultDetailBuildingInvasion rdInvade = dbHelper.GetEntity<T_ResultDetailBuildingInvasion>(a => a.F_ID.Equals(F_RDID));
                // IDs with no matching row add no table, so the report can hold fewer tables than
                // IDs, or none at all.
                if (rdInvade != null)
                {
                    // Rows are header, values, image and standard. Each row repeats the column
                    // widths 3000, 2500, 2000, 2500, 2000 and 2000.
                    CellDataSource[,] cellsArray = new CellDataSource[4, 6];

                    int row = 0;
                    // 第1行===行头
                    cellsArray[row, 0] = new CellDataSource() { CellMergeType = CellMergeType.Normal, CellValType = CellValType.Header, CellValue = "起止里程(km)", CellWidth = "3000", RowHeight = 1000, CellBackgroudColor = "DFDFDF" };
                    cellsArray[row, 1] = new CellDataSource() { CellMergeType = CellMergeType.Normal, CellValType = CellValType.Header, CellValue = "水平最严重位置\r(km,mm,mm)", CellWidth = "2500", CellBackgroudColor = "DFDFDF" };
                    cellsArray[row, 2] = new CellDataSource() { CellMergeType = CellMergeType.Normal, CellValType = CellValType.Header, CellValue = "侵入量\r(mm)", CellWidth = "2000", CellBackgroudColor = "DFDFDF" };
                    cellsArray[row, 3] = new CellDataSource() { CellMergeType = CellMergeType.Normal, CellValType = CellValType.Header, CellValue = "垂直最严重位置\r(km,mm,mm)", CellWidth = "2500", CellBackgroudColor = "DFDFDF" };
                    cellsArray[row, 4] = new CellDataSource() { CellMergeType = CellMergeType.Normal, CellValType = CellValType.Header, CellValue = "侵入量\r(mm)", CellWidth = "2000", CellBackgroudColor = "DFDFDF" };
                    cellsArray[row, 5] = new CellDataSource() { CellMergeType = CellMergeType.Normal, CellValType = CellValType.Header, CellValue = "侵限物", CellWidth = "2000", CellBackgroudColor = "DFDFDF" };

                    row = row + 1;
                    // 第1行===内容
                    cellsArray[row, 0] = new CellDataSource() { CellMergeType = CellMergeType.Normal, CellValType = CellValType.Text, CellValue = string.Format("{0}～{1}",convertMM2KM(rdInvade.F_StartMileage),convertMM2KM(rdInvade.F_EndMileage)), CellWidth = "3000", RowHeight = 500 };
                    // F_OffSetSign chooses which pair of columns shows "/". With sign 1 the
                    // lateral columns 1–2 show "/" and the vertical columns 3–4 are filled. With
                    // sign 0 the reverse holds, and any other value fills both pairs. Values are
                    // rounded by Math.Round's default to-even rule, so 2.5 becomes 2 and 3.5
                    // becomes 4.
                    cellsArray[row, 1] = new CellDataSource() { CellMergeType = CellMergeType.Normal, CellValType = CellValType.Text, CellValue = rdInvade.F_OffSetSign == 1 ? "/" : string.Format("({0},{1},{2})", convertMM2KM(rdInvade.F_SeriousLateralPointMileage), (int)Math.Round(rdInvade.F_MinLateralLengthToCenter), (int)Math.Round(rdInvade.F_MinLateralHeightToBottom)), CellWidth = "2500" };
                    cellsArray[row, 2] = new CellDataSource() { CellMergeType = CellMergeType.Normal, CellValType = CellValType.Text, CellValue = rdInvade.F_OffSetSign == 1 ? "/" : ((int)Math.Round(rdInvade.F_LateralOffSetValue)).ToString(), CellWidth = "2000" };
                    cellsArray[row, 3] = new CellDataSource() { CellMergeType = CellMergeType.Normal, CellValType = CellValType.Text, CellValue = rdInvade.F_OffSetSign == 0 ? "/" : string.Format("({0},{1},{2})", convertMM2KM(rdInvade.F_SeriousVerticalPointMileage), (int)Math.Round(rdInvade.F_MinVerticalLengthToCenter), (int)Math.Round(rdInvade.F_MinVerticalHeightToBottom)), CellWidth = "2500" };
                    cellsArray[row, 4] = new CellDataSource() { CellMergeType = CellMergeType.Normal, CellValType = CellValType.Text, CellValue = rdInvade.F_OffSetSign == 0 ? "/" : ((int)Math.Round(rdInvade.F_VerticalOffSetValue)).ToString(), CellWidth = "2000" };
                    cellsArray[row, 5] = new CellDataSource() { CellMergeType = CellMergeType.Normal, CellValType = CellValType.Text, CellValue = rdInvade.F_InvasionType, CellWidth = "2000" };

                    row = row + 1;
                    // 第2行===图
                    int width = 720, height = 800;
                    // The first cell carries the base64 image at 720×800 and starts a horizontal
                    // merge. The five cells after it continue that merge, so the picture spans all
                    // six columns in a row of height 12500.
                    cellsArray[row, 0] = new CellDataSource() { CellMergeType = CellMergeType.HorizontalRestart, CellValType = CellValType.Base64, CellValue = rdInvade.F_ImageData, CellImgWidth = width, CellImgHeight = height, RowHeight = 12500, CellWidth = "3000" };
                    cellsArray[row, 1] = new CellDataSource() { CellMergeType = CellMergeType.HorizontalContinue, CellValType = CellValType.None, CellWidth = "2500" };
                    cellsArray[row, 2] = new CellDataSource() { CellMergeType = CellMergeType.HorizontalContinue, CellValType = CellValType.None, CellWidth = "2000" };
                    cellsArray[row, 3] = new CellDataSource() { CellMergeType = CellMergeType.HorizontalContinue, CellValType = CellValType.None, CellWidth = "2500" };
                    cellsArray[row, 4] = new CellDataSource() { CellMergeType = CellMergeType.HorizontalContinue, CellValType = CellValType.None, CellWidth = "2000" };
                    cellsArray[row, 5] = new CellDataSource() { CellMergeType = CellMergeType.HorizontalContinue, CellValType = CellValType.None, CellWidth = "2000" };

                    row = row + 1;
                    // 第3行===其它
                    cellsArray[row, 0] = new CellDataSource() { CellMergeType = CellMergeType.HorizontalRestart, CellValType = CellValType.Text, CellValue = "限界检测标准", CellWidth = "3000", RowHeight = 500 };
                    // Column 0 keeps its own label cell. The standard name starts a second merge
                    // that the remaining four cells continue, spanning columns 1–5.
                    cellsArray[row, 1] = new CellDataSource() { CellMergeType = CellMergeType.HorizontalRestart, CellValType = CellValType.Text, CellValue = rdInvade.F_StandardName, CellWidth = "2500" };
                    cellsArray[row, 2] = new CellDataSource() { CellMergeType = CellMergeType.HorizontalContinue, CellValType = CellValType.None, CellWidth = "2000" };
                    cellsArray[row, 3] = new CellDataSource() { CellMergeType = CellMergeType.HorizontalContinue, CellValType = CellValType.None, CellWidth = "2500" };
                    cellsArray[row, 4] = new CellDataSource() { CellMergeType = CellMergeType.HorizontalContinue, CellValType = CellValType.None, CellWidth = "2000" };
                    cellsArray[row, 5] = new CellDataSource() { CellMergeType = CellMergeType.HorizontalContinue, CellValType = CellValType.None, CellWidth = "2000" };
                   
                  
                    wordDataSource.tableDataSource.Add(cellsArray);
                }
            }
            
            
            // The document is written once, after every ID has been looked up, so an exception
            // during the lookups leaves no output file.
            WordEngine wordEngine = new WordEngine(wordDataSource);
            wordEngine.Export(false);
        }
    }
}
