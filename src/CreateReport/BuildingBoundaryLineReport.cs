/*
 * Builds the Word report of line-wide minimum clearance dimensions for one analysis record. Export
 * first loads the analysis record to fill the header values. Then, for each requested
 * result-detail ID that is found in the database, it decodes the detail's JSON fields into a
 * 17-column dimension table, followed by a two-row caption-and-image table. Both tables go into
 * one WordDataSource in that order, so the table list alternates dimension table and image table
 * for each detail. Nothing is written until every detail has been processed; a single WordEngine
 * export then produces the document.
 */
using System;
using System.Linq.Expressions;
using WordEngineDLL.Entity;
using WordEngineDLL.Utils;

namespace WordEngineDLL.CreateReport
{
    /// <summary>
    /// 建筑限界-全线综合最小建筑限界尺寸报表
    /// </summary>
    public class BuildingBoundaryLineReport : Report
    {
        /// <summary>
        /// Exits without a document when ExistTempate is false or the analysis record is missing.
        /// Result-detail IDs with no matching row are skipped without logging, and all found
        /// details go into the same document.
        /// </summary>
        public override void Export(ExportFilter filter)
        {
            // No log entry is written on this return, unlike the missing-record case below.
            if (!ExistTempate) return;

            DbHelperSqlServer dbhelper = new DbHelperSqlServer();
            // The analysis record supplies only the mileage range and collection time for the
            // header; every other header value comes from the filter.
            T_AnalysisRecord ana = dbhelper.GetEntity<T_AnalysisRecord>((a) => a.F_ID.Equals(filter.F_AnalysisRecordID));

            if (ana == null)
            {
                // Logging under the report name is the only trace left when the record is missing;
                // nothing is exported.
                LogHelper.Logging(filter.F_ReportName, "分析记录不存在");
                return;
            }

            WordDataSource wda = new WordDataSource();
            // Header values are collected by key in repDic and travel to WordEngine together with
            // the tables. Key names such as "detctDate" are used exactly as written.
            wda.repDic.Add("reportName", filter.F_ReportName);
            wda.repDic.Add("trainNum", filter.F_TrainNum);
            // Line and direction names are joined with no separator between them.
            wda.repDic.Add("line", filter.F_LineName + filter.F_DirectionName);
            // Mileages print with three decimals; for example, 12.5 and 30 give "K12.500～K30.000".
            wda.repDic.Add("detectMile", string.Format("K{0}～K{1}", ana.F_StartMileage.ToString("F3"), ana.F_EndMileage.ToString("F3")));
            wda.repDic.Add("writers", filter.F_Writers);
            wda.repDic.Add("auditor", filter.F_Auditor);
            wda.repDic.Add("detctDate", FormatTime(ana.F_CollectTime));
            // The report date is the exporting machine's current local date, not the collection
            // date used for "detctDate".
            wda.repDic.Add("reportDate", DateTime.Now.ToString("yyyy.MM.dd"));

            wda.sourcePath = sourcePath;
            wda.targetPath = GetTargetPath(filter.F_DocxName);

            // Every dimension table and image table for all details goes into this single list, in
            // the order added.
            wda.tableDataSource = new System.Collections.Generic.List<CellDataSource[,]>();
            
            // This string width is given to every header and data cell of the 17-column table; the
            // image table sets its own width.
            string width = "700";

            // IDs are processed in the filter's order, which fixes the order of the tables in the
            // document.
            foreach (var F_RDID in filter.F_ResultDetailIDS)
            {
                T_ResultDetailBuildingBoundary rd = dbhelper.GetEntity<T_ResultDetailBuildingBoundary>((a) => a.F_ID.Equals(F_RDID));
                
                if (rd != null)
                {
                    // An empty F_SectionData leaves cd null and the count at 0. The table then
                    // still gets its eight header rows and the closing net-height row, but no data
                    // rows. When section data is present, lpstMinClearanceData must be non-null
                    // for the Count read below.
                    ClearanceData cd = string.IsNullOrEmpty(rd.F_SectionData) ? null : JsonHelper.ToObject<ClearanceData>(rd.F_SectionData);
                    int statisticalListcount = 0;
                    if(cd != null)
                    {
                        statisticalListcount = cd.lpstMinClearanceData.Count;
                    }
                    //表格行数
                    int m = 9 + statisticalListcount, n = 17;

                    // Rows 0–7 are fixed headers, rows 8 to 7 + count hold one clearance entry
                    // each, and row m − 1 holds the net height. For example, 3 entries give m =
                    // 12, with data in rows 8–10 and net height in row 11. The 17 columns are
                    // column 0 for height plus eight left/right pairs.
                    CellDataSource[,] tableData = new CellDataSource[m, n];

                    //标题
                    MergeCellHorizontal(tableData, 0, 0, 16, "线路综合最小建筑限界尺寸表", width, 500, "25");

                    //线路名 主管单位 区段 面向站点 时间
                    MergeCellHorizontal(tableData, 1, 0, 16, string.Format("线路名称:{0}   主管单位:{1}   区段:{2}    面向站点:{3}    时间:{4}", filter.F_LineName,rd.F_Jurisdiction,rd.F_SectionName,rd.F_OrientedSite,rd.F_CreateTime.ToString("yyyy-MM-dd HH:mm:ss")), width, 300, "16");

                    //桥隧总座数  侵限座数
                    MergeCellHorizontal(tableData, 2, 0, 2, "桥隧总座数", width, 300, "16");
                    MergeCellHorizontal(tableData, 2, 3, 4, rd.F_TotalNum, width, 300, "16");
                    // F_TotalNum fills columns 3–4 as is. The sentence in columns 5–16 puts
                    // F_InvadeNum in as the tunnel count, with the bridge and other-equipment
                    // counts fixed at 0 in the text.
                    MergeCellHorizontal(tableData, 2, 5, 16, string.Format("小于国家标准建筑限界桥隧总座数：桥梁 0 座，隧道 {0}座，其他设备数量：0", rd.F_InvadeNum), width, 300, "16");
                    
                    //左侧线间距 右侧线间距
                    MergeCellHorizontal(tableData, 3, 0, 2, "最小线间距(左侧m)", width, 300, "16");
                    // Each metric is stored as its own JSON string, and an empty string leaves the
                    // object null. Both null and a stored -1 produce an empty cell, so -1 means
                    // "no value". Values print with no decimals and positions with three.
                    MinLineSpacingLeft mlsl = string.IsNullOrEmpty(rd.F_MinLineSpacingLeft) ? null : JsonHelper.ToObject<MinLineSpacingLeft>(rd.F_MinLineSpacingLeft);
                    MergeCellHorizontal(tableData, 3, 3, 4, (mlsl == null || mlsl.dataVal == -1 )? "" : mlsl.dataVal.ToString("0"), width, 500, "18");
                    MergeCellHorizontal(tableData, 3, 5, 6, "位置(Km)", width, 300, "16");
                    MergeCellHorizontal(tableData, 3, 7, 8, (mlsl == null || mlsl.milePos == -1) ? "" : mlsl.milePos.ToString("F3"), width, 500, "18");

                    MergeCellHorizontal(tableData, 3, 9, 10, "最小线间距\r(右侧m)", width, 300, "16");
                    // Uses the same null and -1 handling as the left side, placed in columns 9–16.
                    MinLineSpacingRight mlsr = string.IsNullOrEmpty(rd.F_MinLineSpacingRight) ? null : JsonHelper.ToObject<MinLineSpacingRight>(rd.F_MinLineSpacingRight);
                    MergeCellHorizontal(tableData, 3, 11, 12, (mlsr == null || mlsr.dataVal == -1) ? "" : mlsr.dataVal.ToString("0"), width, 300, "16");
                    MergeCellHorizontal(tableData, 3, 13, 14, "位置(Km)", width, 300, "16");
                    MergeCellHorizontal(tableData, 3, 15, 16, (mlsr == null || mlsr.milePos == -1) ? "" : mlsr.milePos.ToString("F3"), width, 300, "16");

                    //最小曲线半径 最大外轨超高 最低接触网高度
                    MergeCellHorizontal(tableData, 4, 0, 2, "最小曲线半径(m)", width, 300, "16");
                    // Row 4 splits into three label/value groups: curve radius in columns 0–4,
                    // superelevation in 5–10 and contact-wire height in 11–16.
                    MinCurveRadius mcr = string.IsNullOrEmpty(rd.F_MinCurveRadius) ? null : JsonHelper.ToObject<MinCurveRadius>(rd.F_MinCurveRadius);
                    MergeCellHorizontal(tableData, 4, 3, 4, (mcr == null || mcr.dataVal == -1) ? "" : mcr.dataVal.ToString("0"), width, 300, "16");
                    MergeCellHorizontal(tableData, 4, 5, 7, "最大外轨超高(mm)", width, 300, "16");
                    MaxSuperElevation mse = string.IsNullOrEmpty(rd.F_MaxSuperElevation) ? null : JsonHelper.ToObject<MaxSuperElevation>(rd.F_MaxSuperElevation);
                    MergeCellHorizontal(tableData, 4, 8, 10, (mse == null || mse.dataVal == -1) ? "" : mse.dataVal.ToString("0"), width, 300, "16");
                    MergeCellHorizontal(tableData, 4, 11, 14, "最低接触网高度(mm)", width, 300, "16");
                    MinContactHeight mch = string.IsNullOrEmpty(rd.F_MinContactHeight) ? null : JsonHelper.ToObject<MinContactHeight>(rd.F_MinContactHeight);
                    MergeCellHorizontal(tableData, 4, 15, 16, (mch == null || mch.dataVal == -1) ? "" : mch.dataVal.ToString("0"), width, 300, "16");

                    // Column 0 of rows 5–7 is the only area those header rows leave unfilled. This
                    // vertical merge fills it with the height label that heads the per-height
                    // values written in column 0 of the data rows.
                    MergeCellVertical(tableData, 0, 5, 7, "距轨面高度mm", width, "16");

                    // The three groups cover columns 1–4, 5–10 and 11–16, matching the data
                    // columns filled for each entry below.
                    MergeCellHorizontal(tableData, 5, 1, 4, "直线部分", width, 300, "16");
                    MergeCellHorizontal(tableData, 5, 5, 10, "左曲线", width, 300, "16");
                    MergeCellHorizontal(tableData, 5, 11, 16, "右曲线", width, 300, "16");

                    string[] normalTitle = { "实际尺寸mm", "控制点位置km", "折减后尺寸mm", "曲线半径m", "控制点位置km", "折减后尺寸mm", "曲线半径m", "控制点位置km" };
                    // Title i spans columns 2i + 1 and 2i + 2, so the eight titles cover columns
                    // 1–16 in pairs; for example, i = 3 puts "曲线半径m" over columns 7–8.
                    for (int i = 0; i < normalTitle.Length; i++)
                    {
                        MergeCellHorizontal(tableData, 6, i * 2 + 1, 2 * i + 2, normalTitle[i], width, 300, "16");
                    }

                    // Odd columns get "左" and even columns get "右". This gives each paired title a
                    // left and a right sub-column, matching the ...Left and ...Right fields
                    // written in that order in the data rows.
                    for (int j = 1; j < 17; j++)
                    {
                        tableData[7, j] = new CellDataSource
                        {
                            CellMergeType = CellMergeType.Normal,
                            CellValType = CellValType.Text,
                            CellValue = j % 2 == 0 ? "右" : "左",
                            CellWidth = width,
                            RowHeight = 300,
                            FontSize = "16"
                        };
                    }
                    // index counts the rows written so far, so row 8 + index stays contiguous even
                    // though the list is read backwards.
                    int index = 0;
                    if (cd != null)
                    {
                        // The list is walked from its last element to its first, so the last entry
                        // lands in row 8 and the first in the last data row. With 3 entries,
                        // element 2 goes to row 8 and element 0 to row 10.
                        for (int i = statisticalListcount - 1; i > -1; i--)
                        {
                            lpstMinClearance c = cd.lpstMinClearanceData[i];
                            // Only the height cell sets RowHeight (250); the other cells of the
                            // row leave it unset.
                            tableData[8 + index, 0] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = c.height.ToString(),
                                CellWidth = width,
                                RowHeight = 250,
                                FontSize = "12"
                            };

                            // The straight-section objects are dereferenced without a null check,
                            // so every entry must carry straightValLeft and straightValRight. A
                            // pointVal of -1 still gives an empty cell.
                            tableData[8 + index, 1] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = c.straightValLeft.pointVal == -1 ? "" : c.straightValLeft.pointVal.ToString("0"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 2] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = c.straightValRight.pointVal == -1 ? "" : c.straightValRight.pointVal.ToString("0"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            // Columns 3–4 hold control-point positions with three decimals, under
                            // the km title in row 6.
                            tableData[8 + index, 3] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = c.straightValLeft.pointPos == -1 ? "" : c.straightValLeft.pointPos.ToString("F3"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 4] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = c.straightValRight.pointPos == -1 ? "" : c.straightValRight.pointPos.ToString("F3"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            // Curve objects may be null for entries without that curve, and null
                            // or -1 both give an empty cell. Columns 5–10 take value, radius and
                            // position, each as a left/right pair.
                            tableData[8 + index, 5] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveLeftValueLeft == null || c.curveLeftValueLeft.pointVal == -1) ? "" : c.curveLeftValueLeft.pointVal.ToString("0"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 6] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveLeftValueRight == null || c.curveLeftValueRight.pointVal == -1) ? "" : c.curveLeftValueRight.pointVal.ToString("0"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 7] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveLeftValueLeft == null || c.curveLeftValueLeft.curveRadius == -1) ? "" : c.curveLeftValueLeft.curveRadius.ToString("0"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 8] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveLeftValueRight == null || c.curveLeftValueRight.curveRadius == -1) ? "" : c.curveLeftValueRight.curveRadius.ToString("0"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 9] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveLeftValueLeft == null || c.curveLeftValueLeft.pointPos == -1) ? "" : c.curveLeftValueLeft.pointPos.ToString("F3"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 10] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveLeftValueRight == null || c.curveLeftValueRight.pointPos == -1) ? "" : c.curveLeftValueRight.pointPos.ToString("F3"),
                                CellWidth = width,
                                FontSize = "12"
                            };


                            // The right-curve columns 11–16 mirror the left-curve layout, reading
                            // from curveRightValueLeft and curveRightValueRight.
                            tableData[8 + index, 11] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveRightValueLeft == null || c.curveRightValueLeft.pointVal == -1) ? "" : c.curveRightValueLeft.pointVal.ToString("0"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 12] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveRightValueRight == null || c.curveRightValueRight.pointVal == -1) ? "" : c.curveRightValueRight.pointVal.ToString("0"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 13] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveRightValueLeft == null || c.curveRightValueLeft.curveRadius == -1) ? "" : c.curveRightValueLeft.curveRadius.ToString("0"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 14] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveRightValueRight == null || c.curveRightValueRight.curveRadius == -1) ? "" : c.curveRightValueRight.curveRadius.ToString("0"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 15] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveRightValueLeft == null || c.curveRightValueLeft.pointPos == -1) ? "" : c.curveRightValueLeft.pointPos.ToString("F3"),
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 16] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveRightValueRight == null || c.curveRightValueRight.pointPos == -1) ? "" : c.curveRightValueRight.pointPos.ToString("F3"),
                                CellWidth = width,
                                FontSize = "12"
                            };

                            // Incrementing after each entry keeps the data rows contiguous from
                            // row 8 to row 7 + count.
                            index++;
                        }
                    }
                  
                    //线路中心上方净高
                    MinNetHeight minNetHeight = string.IsNullOrEmpty(rd.F_MinNetHeight) ? null : JsonHelper.ToObject<MinNetHeight>(rd.F_MinNetHeight);
                    // Row m − 1 follows the last data row, or is row 8 when there are no entries.
                    // With a missing or -1 value, the text still ends in "mm" but has no number.
                    MergeCellHorizontal(tableData, m - 1, 0, 16, "线路中心上方净高 " + ((minNetHeight == null || minNetHeight.dataVal == -1) ? "" : minNetHeight.dataVal.ToString("0")) +"mm", width, 500, "18");

                    // The dimension table is added before its image table, so each detail's pair
                    // stays adjacent in the list.
                    wda.tableDataSource.Add(tableData);

                    /*
                     * 图片
                     */
                    CellDataSource[,] imageData = new CellDataSource[2, 1];
                    // The image table has two rows in a single column: a caption row, then the
                    // image row.
                    imageData[0, 0] = new CellDataSource
                    {
                        CellMergeType = CellMergeType.Normal,
                        CellValType = CellValType.Text,
                        CellValue = "线路综合最小建筑接近限界图",
                        RowHeight = 500,
                        CellWidth = "11000"
                    };
                    // GetImagePath receives the detail's analysis-record ID and its own ID, so
                    // each detail gets its own figure, sized 720 by 900 inside a 14000-high row.
                    imageData[1, 0] = new CellDataSource
                    {
                        CellMergeType = CellMergeType.HorizontalRestart,
                        CellValType = CellValType.Image,
                        CellValue = GetImagePath(rd.F_AnalysisRecordID, rd.F_ID),
                        CellImgWidth = 720,
                        CellImgHeight = 900,
                        RowHeight = 14000,
                        CellWidth = "11000"
                    };
                    wda.tableDataSource.Add(imageData);
                }
            }

            // Export runs once after the loop, even when no detail ID matched, in which case the
            // list holds no tables.
            WordEngine we = new WordEngine(wda);
            we.Export(false);
        }
    }
}
