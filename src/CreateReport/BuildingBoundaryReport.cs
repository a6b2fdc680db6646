/*
 * Builds the Word report of combined minimum clearance dimensions for individual bridges and
 * tunnels. Export loads the analysis record for the header values. It then turns each found result
 * detail into a 17-column dimension table and a caption-and-image table, added in that order to
 * one WordDataSource. Unlike the line-wide report, the third row names the bridge or tunnel with
 * its centre and start–end mileage. Control-point positions print as whole-number distances from
 * the lower end mileage, not as mileages. A single WordEngine export after the loop writes every
 * table into one document.
 */
using System;
using System.Linq.Expressions;
using WordEngineDLL.Entity;
using WordEngineDLL.Utils;

namespace WordEngineDLL.CreateReport
{
    /// <summary>
    /// 建筑限界-桥隧综合最小建筑限界尺寸报表
    /// </summary>
    public class BuildingBoundaryReport : Report
    {
        /// <summary>
        /// Returns without output when ExistTempate is false or the analysis record is missing.
        /// Details whose IDs match no row are skipped, and the rest all land in one document.
        /// </summary>
        public override void Export(ExportFilter filter)
        {
            // This return leaves no log entry.
            if (!ExistTempate) return;

            DbHelperSqlServer dbhelper = new DbHelperSqlServer();
            // Only the mileage range and collection time in the header come from this record.
            T_AnalysisRecord ana = dbhelper.GetEntity<T_AnalysisRecord>((a) => a.F_ID.Equals(filter.F_AnalysisRecordID));

            if (ana == null)
            {
                // When the record is missing, this log line is the only output; no document is
                // written.
                LogHelper.Logging(filter.F_ReportName, "分析记录不存在");
                return;
            }

            WordDataSource wda = new WordDataSource();
            // Header values are stored by key in repDic and passed to WordEngine with the tables;
            // keys such as "detctDate" are used exactly as written.
            wda.repDic.Add("reportName", filter.F_ReportName);
            wda.repDic.Add("trainNum", filter.F_TrainNum);
            wda.repDic.Add("line", filter.F_LineName + filter.F_DirectionName);
            // Three decimals are always shown; for example, 5 and 7.25 give "K5.000～K7.250".
            wda.repDic.Add("detectMile", string.Format("K{0}～K{1}", ana.F_StartMileage.ToString("F3"), ana.F_EndMileage.ToString("F3")));
            wda.repDic.Add("writers", filter.F_Writers);
            wda.repDic.Add("auditor", filter.F_Auditor);
            wda.repDic.Add("detctDate", FormatTime(ana.F_CollectTime));
            // Uses the exporting machine's current local date.
            wda.repDic.Add("reportDate", DateTime.Now.ToString("yyyy.MM.dd"));

            wda.sourcePath = sourcePath;
            wda.targetPath = GetTargetPath(filter.F_DocxName);

            wda.tableDataSource = new System.Collections.Generic.List<CellDataSource[,]>();

            // The resolved target path is logged before any detail is read, so it appears even
            // when no table is produced.
            LogHelper.Logging(filter.F_ReportName, wda.targetPath);
            
            // Shared string width for every cell of the 17-column table.
            string width = "700";

            // Table order in the document follows the order of IDs in the filter.
            foreach (var F_RDID in filter.F_ResultDetailIDS)
            {
                T_ResultDetailBuildingBoundary rd = dbhelper.GetEntity<T_ResultDetailBuildingBoundary>((a) => a.F_ID.Equals(F_RDID));

                if (rd != null)
                {
                    // An empty F_SectionData leaves cd null and the count 0, giving only header
                    // rows and the net-height row. Non-empty data must decode to an object whose
                    // lpstMinClearanceData is non-null.
                    ClearanceData cd = string.IsNullOrEmpty(rd.F_SectionData) ? null : JsonHelper.ToObject<ClearanceData>(rd.F_SectionData);
                    int statisticalListcount =  0;
                    if(cd != null)
                    {
                        statisticalListcount = cd.lpstMinClearanceData.Count;
                    }
                 
                    //表格行数
                    int m = 9 + statisticalListcount, n = 17;

                    // Rows 0–7 are headers, rows 8 to 7 + count hold clearance entries, and row m
                    // − 1 holds the net height. For example, 2 entries give m = 11, data rows 8–9
                    // and net height in row 10.
                    CellDataSource[,] tableData = new CellDataSource[m, n];

                    //标题
                    MergeCellHorizontal(tableData, 0, 0, 16, "桥隧综合最小建筑限界尺寸表", width, 500, "25");

                    //线路名 主管单位 区段 面向站点 时间
                    MergeCellHorizontal(tableData, 1, 0, 16, string.Format("线路名称:{0}   主管单位:{1}   区段:{2}    面向站点:{3}    时间:{4}", filter.F_LineName, rd.F_Jurisdiction, rd.F_SectionName, rd.F_OrientedSite,rd.F_CreateTime.ToString("yyyy-MM-dd HH:mm:ss")), width, 300, "16");

                    //桥隧名称  中心里程
                    MergeCellHorizontal(tableData, 2, 0, 2, "桥隧名称", width, 300, "16");
                    // The name fills columns 3–4, and the centre mileage, passed through
                    // convertMM2KM, fills columns 9–10.
                    MergeCellHorizontal(tableData, 2, 3, 4, rd.F_BridgeTunnelName, width, 300, "16");
                    MergeCellHorizontal(tableData, 2, 5, 8, "中心里程(Km)", width, 300, "16");
                    MergeCellHorizontal(tableData, 2, 9, 10, convertMM2KM(rd.F_CenterMileage), width, 300, "16");
                    MergeCellHorizontal(tableData, 2, 11, 13, "起始里程 (Km)", width, 300, "16");
                    // Min and Max order the two ends, so a record whose start exceeds its end
                    // still shows the lower value first; stored ends of 1236000 and 1234000 print
                    // the same as the reverse.
                    MergeCellHorizontal(tableData, 2, 14, 16, string.Format("{0}-{1}", convertMM2KM(Math.Min(rd.F_StartMileage, rd.F_EndMileage)), convertMM2KM(Math.Max(rd.F_StartMileage, rd.F_EndMileage))), width, 300, "16");

                    // dMin is the lower end divided by 1000 and is the reference every position
                    // column below measures from; ends of 1234000 and 1236000 give dMin = 1234.
                    double dMin = Math.Min(rd.F_StartMileage, rd.F_EndMileage)/Math.Pow(10,3);
                    
                    //左侧线间距 右侧线间距
                    MergeCellHorizontal(tableData, 3, 0, 2, "最小线间距(左侧m)", width, 250, "16");
                    // An empty JSON string gives a null object, and null or a stored -1 leaves the
                    // cell empty. On this row the value cells use height 500 and font "18", while
                    // the label cells use 250.
                    MinLineSpacingLeft mlsl = string.IsNullOrEmpty(rd.F_MinLineSpacingLeft) ? null : JsonHelper.ToObject<MinLineSpacingLeft>(rd.F_MinLineSpacingLeft);
                    MergeCellHorizontal(tableData, 3, 3, 4, (mlsl == null || mlsl.dataVal == -1) ? "" : mlsl.dataVal.ToString("0"), width, 500, "18");
                    MergeCellHorizontal(tableData, 3, 5, 6, "位置(Km)", width, 250, "16");
                    MergeCellHorizontal(tableData, 3, 7, 8, (mlsl == null || mlsl.milePos == -1) ? "" : mlsl.milePos.ToString("F3"), width, 500, "18");

                    MergeCellHorizontal(tableData, 3, 9, 10, "最小线间距\r(右侧m)", width, 250, "16");
                    // Handled the same way as the left side, in columns 9–16.
                    MinLineSpacingRight mlsr = string.IsNullOrEmpty(rd.F_MinLineSpacingRight) ? null : JsonHelper.ToObject<MinLineSpacingRight>(rd.F_MinLineSpacingRight);
                    MergeCellHorizontal(tableData, 3, 11, 12, (mlsr == null || mlsr.dataVal == -1) ? "" : mlsr.dataVal.ToString("0"), width, 500, "18");
                    MergeCellHorizontal(tableData, 3, 13, 14, "位置(Km)", width, 250, "16");
                    MergeCellHorizontal(tableData, 3, 15, 16, (mlsr == null || mlsr.milePos == -1) ? "" : mlsr.milePos.ToString("F3"), width, 500, "18");

                    //最小曲线半径 最大外轨超高 最低接触网高度
                    MergeCellHorizontal(tableData, 4, 0, 2, "最小曲线半径(m)", width, 300, "16");
                    // Row 4 holds three label/value groups: radius in columns 0–4, superelevation
                    // in 5–10 and contact-wire height in 11–16.
                    MinCurveRadius mcr = string.IsNullOrEmpty(rd.F_MinCurveRadius) ? null : JsonHelper.ToObject<MinCurveRadius>(rd.F_MinCurveRadius);
                    MergeCellHorizontal(tableData, 4, 3, 4, (mcr == null || mcr.dataVal == -1) ? "" : mcr.dataVal.ToString("0"), width, 500, "18");
                    MergeCellHorizontal(tableData, 4, 5, 7, "最大外轨超高(mm)", width, 300, "16");
                    MaxSuperElevation mse = string.IsNullOrEmpty(rd.F_MaxSuperElevation) ? null : JsonHelper.ToObject<MaxSuperElevation>(rd.F_MaxSuperElevation);
                    MergeCellHorizontal(tableData, 4, 8, 10, (mse == null || mse.dataVal == -1) ? "" : mse.dataVal.ToString("0"), width, 500, "18");
                    MergeCellHorizontal(tableData, 4, 11, 14, "最低接触网高度(mm)", width, 300, "16");
                    MinContactHeight mch = string.IsNullOrEmpty(rd.F_MinContactHeight) ? null : JsonHelper.ToObject<MinContactHeight>(rd.F_MinContactHeight);
                    MergeCellHorizontal(tableData, 4, 15, 16, (mch == null || mch.dataVal == -1) ? "" : mch.dataVal.ToString("0"), width, 300, "16");

                    // Fills column 0 of rows 5–7, the only cells those header rows leave empty,
                    // with the label above the height values in the data rows.
                    MergeCellVertical(tableData, 0, 5, 7, "距轨面高度mm", width, "16");

                    // The groups span columns 1–4, 5–10 and 11–16, matching the per-entry data
                    // columns.
                    MergeCellHorizontal(tableData, 5, 1, 4, "直线部分", width, 300, "16");
                    MergeCellHorizontal(tableData, 5, 5, 10, "左曲线", width, 300, "16");
                    MergeCellHorizontal(tableData, 5, 11, 16, "右曲线", width, 300, "16");

                    // The position titles say "m" because the position columns hold distances from
                    // dMin rather than mileages.
                    string[] normalTitle = { "实际尺寸mm", "控制点位置m", "折减后尺寸mm", "曲线半径m", "控制点位置m", "折减后尺寸mm", "曲线半径m", "控制点位置m" };
                    for (int i = 0; i < normalTitle.Length; i++)
                    {
                        // Title i covers columns 2i + 1 and 2i + 2; i = 0 gives columns 1–2 and i
                        // = 7 gives columns 15–16.
                        MergeCellHorizontal(tableData, 6, i * 2 + 1, 2 * i + 2, normalTitle[i], width, 300, "16");
                    }

                    // Odd columns read "左" and even columns read "右". Each data pair below writes
                    // its ...Left field into the odd column and its ...Right field into the even
                    // one.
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
                    // index tracks the output row offset separately from i, which counts down.
                    int index = 0;
                    if(cd != null)
                    {
                        // Entries are read from last to first, so with 2 entries, element 1 goes
                        // to row 8 and element 0 to row 9.
                        for (int i = statisticalListcount - 1; i > -1; i--)
                        {
                            lpstMinClearance c = cd.lpstMinClearanceData[i];
                            // Only this column sets RowHeight, here 290.
                            tableData[8 + index, 0] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = c.height.ToString(),
                                CellWidth = width,
                                RowHeight = 290,
                                FontSize = "12"
                            };

                            // straightValLeft and straightValRight are read without a null check,
                            // so each entry must have both; -1 gives an empty cell.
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
                            // The -1 check runs first, so a missing point is never converted.
                            // Otherwise pointPos × 1000 minus dMin is taken as an absolute value
                            // and rounded to a whole number. With dMin 1234 and pointPos 1.2401,
                            // this gives |1240.1 − 1234| = 6.1, shown as "6". Math.Abs makes a
                            // point below dMin print as a positive distance too.
                            tableData[8 + index, 3] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = c.straightValLeft.pointPos == -1 ? "" : Math.Abs(c.straightValLeft.pointPos * 1000 - dMin).ToString("0"), //换算成距离桥隧起始端米数
                                CellWidth = width,
                                FontSize = "12"
                            };
                            // Same conversion for the right-side straight control point.
                            tableData[8 + index, 4] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = c.straightValRight.pointPos == -1 ? "" : Math.Abs(c.straightValRight.pointPos * 1000 - dMin).ToString("0"), //换算成距离桥隧起始端米数
                                CellWidth = width,
                                FontSize = "12"
                            };
                            // Curve objects may be null for entries without that curve; null or -1
                            // leaves the cell empty.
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
                            // Radii are not converted; only the position columns are measured from
                            // dMin.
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
                            // Uses the same distance-from-dMin conversion, guarded by the null
                            // check as well as the -1 check.
                            tableData[8 + index, 9] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveLeftValueLeft == null || c.curveLeftValueLeft.pointPos == -1) ? "" : Math.Abs(c.curveLeftValueLeft.pointPos * 1000 - dMin).ToString("0"), //换算成距离桥隧起始端米数
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 10] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveLeftValueRight == null || c.curveLeftValueRight.pointPos == -1) ? "" : Math.Abs(c.curveLeftValueRight.pointPos * 1000 - dMin).ToString("0"), //换算成距离桥隧起始端米数
                                CellWidth = width,
                                FontSize = "12"
                            };


                            // The right-curve columns 11–16 mirror the left-curve layout: value,
                            // radius, then converted position.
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
                            // Right-curve positions use the same conversion as the left curve.
                            tableData[8 + index, 15] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveRightValueLeft == null || c.curveRightValueLeft.pointPos == -1) ? "" : Math.Abs(c.curveRightValueLeft.pointPos * 1000 - dMin).ToString("0"), //换算成距离桥隧起始端米数
                                CellWidth = width,
                                FontSize = "12"
                            };
                            tableData[8 + index, 16] = new CellDataSource
                            {
                                CellMergeType = CellMergeType.Normal,
                                CellValType = CellValType.Text,
                                CellValue = (c.curveRightValueRight == null || c.curveRightValueRight.pointPos == -1) ? "" : Math.Abs(c.curveRightValueRight.pointPos * 1000 - dMin).ToString("0"), //换算成距离桥隧起始端米数
                                CellWidth = width,
                                FontSize = "12"
                            };

                            // Keeps the data rows contiguous from row 8 to row 7 + count.
                            index++;
                        }
                    }
                  
                    //线路中心上方净高
                    MinNetHeight minNetHeight = string.IsNullOrEmpty(rd.F_MinNetHeight) ? null : JsonHelper.ToObject<MinNetHeight>(rd.F_MinNetHeight);
                    // The last row follows the data rows, or is row 8 when there are none. Without
                    // a value, the text ends in "mm" with no number. This row uses height 300 and
                    // font "16".
                    MergeCellHorizontal(tableData, m - 1, 0, 16, "线路中心上方净高 " + ((minNetHeight == null || minNetHeight.dataVal == -1) ? "" : minNetHeight.dataVal.ToString("0")) +"mm", width, 300, "16");

                    // Added before the image table so each detail's two tables stay adjacent.
                    wda.tableDataSource.Add(tableData);

                    /*
                     * 图片 
                     */
                    CellDataSource[,] imageData = new CellDataSource[2, 1];
                    // Caption row of a two-row, one-column table; the image follows in the second
                    // row.
                    imageData[0, 0] = new CellDataSource
                    {
                        CellMergeType = CellMergeType.Normal,
                        CellValType = CellValType.Text,
                        CellValue = "综合最小建筑接近限界图",
                        RowHeight = 500,
                        CellWidth = "11000"
                    };
                    // The image path is built from the detail's analysis-record ID and its own ID,
                    // giving one figure per detail at 720 by 900 inside a 14000-high row.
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
                    // Appended after the dimension table, completing this detail's pair.
                    wda.tableDataSource.Add(imageData);
                }
            }

            // The document is exported once, after all details, even when the list holds no
            // tables.
            WordEngine we = new WordEngine(wda);
            we.Export(false);
        }
    }
}
