/*
 * Runs a single report export: it fills an ExportFilter with fixed report details, record IDs and
 * an output file name, passes it to ReportFactory.Export, then waits for a keypress.
 */
using System;
using System.Collections.Generic;
using WordEngineDLL.Core;
using WordEngineDLL.Entity;


namespace WordEngineDLL
{
    class Program
    {
        static void Main(string[] args)
        {
            ReportFactory factory = new ReportFactory();

            ExportFilter filter = new ExportFilter();
            filter.F_LineName = "西兰高铁";
            filter.F_DirectionName = "下行";
            filter.F_Auditor = "李四";
            filter.F_Company = "示例运输公司";
            filter.F_Operator = "王五";
            filter.F_TrainNum = "001";
            filter.F_Writers = "张三";
            filter.F_ReportName = "线路综合最小建筑限界报告";
            filter.F_Remark = "备注";
            filter.F_AnalysisRecordID = "c48d49422efa6089495f99fecb974e7d";
            // The list is created here because the Add on the next line needs a non-null
            // collection.
            filter.F_ResultDetailIDS = new List<string>();
            filter.F_ResultDetailIDS.Add("f1ccbef6af43afecbb574354f1831826");
            filter.F_DocxName = "桥隧综合最小建筑限界报告_1_2_2021_09_03_14_22_14.docx";
            factory.Export(filter);
            // Keeps the console window open after the export returns.
            Console.ReadKey();
        }
    }
}
