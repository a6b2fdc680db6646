/*
 * Data holder for one building-boundary detail record, with no behaviour. It carries ids tying it
 * to an analysis record and result, two flags (F_Valid, F_Invade), names, mileages as doubles,
 * file and point ids as ints, counts, and several text fields. The F_Min…/F_Max… members and
 * F_SectionData are strings, so any structure inside them has to be parsed by whoever reads them;
 * nothing in this class parses them.
 */
using System;

namespace WordEngineDLL.Entity
{
    /// <summary>
    /// 建筑限界内建筑物-明细
    /// </summary>
    public class T_ResultDetailBuildingBoundary
    {
        public string F_ID { get; set; }
        /// <summary>
        /// 分析记录ID
        /// </summary>
        public string F_AnalysisRecordID { get; set; }
        /// <summary>
        /// 分析结果ID
        /// </summary>
        public string F_AnalysisResultID { get; set; }
        /// <summary>
        /// 是否为真实异常情况
        /// </summary>
        public bool F_Valid { get; set; }
        /// <summary>
        /// There is no guard in the class that keeps F_Invade consistent with F_InvadeNum; the two
        /// are set independently.
        /// </summary>
        public bool F_Invade { get; set; }
        public string F_DetectStandardName { get; set; }
        public string F_BridgeTunnelName { get; set; }
        public string F_LineName { get; set; }
        public string F_DirectionName { get; set; }
        public string F_MaintenanceSectionName { get; set; }
        public string F_OrientedSite { get; set; }
        public double F_CenterMileage { get; set; }
        public double F_StartMileage { get; set; }
        public double F_EndMileage { get; set; }
        public int F_StartFileId { get; set; }
        public int F_EndFileId { get; set; }
        public int F_StartPointId { get; set; }
        public int F_EndPointId { get; set; }
        /// <summary>
        /// These six fields hold text, not the MinLineSpacingLeft… objects of the same names, so a
        /// conversion step must parse them when typed values are needed.
        /// </summary>
        public string F_MinLineSpacingLeft { get; set; }
        public string F_MinLineSpacingRight { get; set; }
        public string F_MinCurveRadius { get; set; }
        public string F_MaxSuperElevation { get; set; }
        public string F_MinContactHeight { get; set; }
        public string F_MinNetHeight { get; set; }
        public DateTime F_CreateTime { get; set; }
        public string F_CreateByUserName { get; set; }
        public string F_CreateByUserID { get; set; }
        public string F_SectionData { get; set; }
        public int F_AnalysisResultType { get; set; }
        public string F_BasicModelID { get; set; }
        public string F_Jurisdiction { get; set; }
        public int F_TotalNum { get; set; }
        public int F_InvadeNum { get; set; }
        public string F_SectionName { get; set; }
    }
}
