/*
 * Picks one of four report types by an exact match on the filter's report name and runs its
 * export, logging the start, the elapsed milliseconds and any failure. The class derives from
 * MarshalByRefObject, so it can be created in another application domain and called there through
 * a proxy. The report field is the only state, and it is replaced on every call.
 */
using System;
using WordEngineDLL.CreateReport;
using WordEngineDLL.Entity;
using WordEngineDLL.Utils;

namespace WordEngineDLL.Core
{
    class ExportCls : MarshalByRefObject, IExport
    {
        /// <summary>
        /// 报告
        /// </summary>
        private Report report;

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="filter">导出过滤器。</param>
        public void Export(ExportFilter filter)
        {
            // Every exception is logged with the report name and then thrown on to the caller in
            // the other domain.
            try
            {
                // Cleared first so that a report chosen by an earlier call is not reused when this
                // call's name matches none of the cases.
                this.report = null;
                switch (filter.F_ReportName)
                {
                    case "异物侵限智能分析报告":
                        this.report = new LimitInvadeReport();
                        break;
                    case "桥隧综合最小建筑限界报告":
                        this.report = new BuildingBoundaryReport();
                        break;
                    case "线路综合最小建筑限界报告":
                        this.report = new BuildingBoundaryLineReport();
                        break;
                    case "有砟轨道道床缺陷检测报告":
                        this.report = new BallastBedReport();
                        break;
                }
                // A name that matches no case exactly, including one that differs only in spacing,
                // is logged and the call returns normally without throwing.
                if (this.report == null)
                {
                    LogHelper.Logging(filter.F_ReportName, "报告名称不存在");
                    return;
                }
                // Export runs only when the chosen report's ExistDir is true; otherwise the
                // missing directory is logged and nothing is written.
                if (this.report.ExistDir)
                {
                    LogHelper.Logging(filter.F_ReportName, "开始导出...");
                    System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                    sw.Start();

                    this.report.Export(filter);

                    sw.Stop();
                    LogHelper.Logging(filter.F_ReportName, string.Format("完成导出,耗时{0}ms",sw.ElapsedMilliseconds));
                }
                else
                {
                    LogHelper.Logging(filter.F_ReportName, "导出目录不存在");
                }
            }
            catch (Exception e)
            {
                LogHelper.Logging(filter.F_ReportName, e.Message);
                throw;
            }
        }
    }
}
