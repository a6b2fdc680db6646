using System;
using System.Collections.Generic;
namespace WordEngineDLL.Entity
{
    /// <summary>
    /// 导出参数集实体类
    /// </summary>
    [Serializable]
    public class ExportFilter
    {
        /// <summary>
        /// 车次
        /// </summary>
        public string F_TrainNum { get; set; }
        /// <summary>
        /// 线路名称
        /// </summary>
        public string F_LineName { get; set; }
        /// <summary>
        /// 方向名称
        /// </summary>
        public string F_DirectionName { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string F_Company { get; set; }
        /// <summary>
        /// 基本工区
        /// </summary>
        public string F_Section { get; set; }
        /// <summary>
        /// 综合维修班组
        /// </summary>
        public string F_MSection { get; set; }

        /// <summary>
        /// 检测对象
        /// </summary>
        public string F_DetectObj { get; set; }
        /// <summary>
        /// 编写人
        /// </summary>
        public string F_Writers { get; set; }
        /// <summary>
        /// 审核人
        /// </summary>
        public string F_Auditor { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public string F_Operator { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string F_Remark { get; set; }
        /// <summary>
        /// 报告名称
        /// </summary>
        public string F_ReportName { get; set; }
        /// <summary>
        /// 保存名称
        /// </summary>
        public string F_DocxName { get; set; }
        /// <summary>
        /// 分析记录ID
        /// </summary>
        public string F_AnalysisRecordID { get; set; }
        /// <summary>
        /// 明细ID
        /// </summary>
        public List<string> F_ResultDetailIDS { get; set; }
    }

}
