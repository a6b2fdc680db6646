using System;

namespace WordEngineDLL.Entity
{
    /// <summary>
    /// 分析记录
    /// </summary>
    public class T_AnalysisRecord
    {
        /// <summary>
        /// ID
        /// </summary>
        public string F_ID { get; set; }

        /// <summary>
        /// 分析参数 序列化的json数据
        /// </summary>
        public string F_AnalysisConfig { get; set; }

        /// <summary>
        /// 分析结果 0 未分析，1 完成，2 失败
        /// </summary>
        public int F_AnalysisState { get; set; }

        /// <summary>
        /// 分析进度，默认每一步进度为1，完成后为100
        /// </summary>
        public int F_AnalysisProgress { get; set; }

        /// <summary>
        /// 关联的点云分析数据ID，目前关联onlineassessment程序中的
        /// </summary>
        public string F_CloudDataID { get; set; }

        /// <summary>
        /// 关联的点云分析数据 名称，目前关联onlineassessment程序中的
        /// </summary>
        public string F_CloudDataName { get; set; }

        /// <summary>
        /// 关联的下发任务执行计划ID，目前关联onlineassessment程序中的
        /// </summary>
        public string F_PlanID { get; set; }

        /// <summary>
        /// 关联的下发任务执行计划 名称，目前关联onlineassessment程序中的
        /// </summary>
        public string F_PlanName { get; set; }

        /// <summary>
        /// 当前线路名称，冗余字段，用于无关联情况
        /// </summary>
        public string F_LineName { get; set; }

        /// <summary>
        /// 当前线路代码，冗余字段，用于无关联情况
        /// </summary>
        public string F_LineCode { get; set; }

        /// <summary>
        /// 当前方向名称，冗余字段，用于无关联情况
        /// </summary>
        public string F_DirectionName { get; set; }

        /// <summary>
        /// 当前方向代码，冗余字段，用于无关联情况
        /// </summary>
        public string F_DirectionCode { get; set; }

        /// <summary>
        /// 起始里程
        /// </summary>
        public float F_StartMileage { get; set; }

        /// <summary>
        /// 终止里程
        /// </summary>
        public float F_EndMileage { get; set; }

        /// <summary>
        /// 数据入库时间
        /// </summary>
        public DateTime F_CreateTime { get; set; }

        /// <summary>
        /// 数据入库人员名称
        /// </summary>
        public string F_CreateByUserName { get; set; }

        /// <summary>
        /// 数据入库人员ID
        /// </summary>
        public string F_CreateByUserID { get; set; }

        /// <summary>
        /// 原始数据采集时间
        /// </summary>
        public string F_CollectTime { get; set; }

        /// <summary>
        /// Filled only if the analysis fails. Its content is free text.
        /// </summary>
        public string F_Error { get; set; }
    }
}
