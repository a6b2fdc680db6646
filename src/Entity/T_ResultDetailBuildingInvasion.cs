namespace WordEngineDLL.Entity
{
    /// <summary>
    /// 建筑限界内建筑物-明细
    /// </summary>
    public class T_ResultDetailBuildingInvasion
    {
        /// <summary>
        /// Primary key, held as a string.
        /// </summary>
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
        /// 规定名称
        /// </summary>
        public string F_StandardName { get; set; }
        /// <summary>
        /// 开始里程
        /// </summary>
        public int F_StartMileage { get; set; }
        /// <summary>
        /// File and point id where the span starts.
        /// </summary>
        public int F_StartFileId { get; set; }
        /// <summary>
        /// Note the capital "ID", which differs from F_StartPointId in
        /// T_ResultDetailBuildingBoundary. Name-based mapping needs the exact spelling.
        /// </summary>
        public int F_StartPointID { get; set; }
        /// <summary>
        /// 结束里程
        /// </summary>
        public int F_EndMileage { get; set; }
        /// <summary>
        /// File and point id where the span ends.
        /// </summary>
        public int F_EndFileId { get; set; }
        /// <summary>
        /// Capital "ID", as in F_StartPointID.
        /// </summary>
        public int F_EndPointID { get; set; }
        /// <summary>
        /// 横向里程
        /// </summary>
        public double F_SeriousLateralPointMileage { get; set; }
        /// <summary>
        /// Locates the worst lateral point in the source data.
        /// </summary>
        public int F_SeriousLateralPointFileId { get; set; }
        /// <summary>
        /// Point id of the worst lateral point.
        /// </summary>
        public int F_SeriousLateralPointID { get; set; }
        /// <summary>
        /// 限界侵入值至中心(前+后(侵入))
        /// </summary>
        public float F_MinLateralLengthToCenter { get; set; }
        /// <summary>
        /// 限界侵入值至地面(前+后(侵入))
        /// </summary>
        public float F_MinLateralHeightToBottom { get; set; }
        /// <summary>
        /// Lateral offset at the worst lateral point. Its direction is given by F_OffSetSign.
        /// </summary>
        public float F_LateralOffSetValue { get; set; }
       
        /// <summary>
        /// 竖向里程
        /// </summary>
        public double F_SeriousVerticalPointMileage { get; set; }
        /// <summary>
        /// Locates the worst vertical point in the source data.
        /// </summary>
        public int F_SeriousVerticalPointFileId { get; set; }
        /// <summary>
        /// Point id of the worst vertical point.
        /// </summary>
        public int F_SeriousVerticalPointID { get; set; }
        /// <summary>
        /// 【最严重点】侵入中心线距离mm
        /// </summary>
        public float F_MinVerticalLengthToCenter { get; set; }
        /// <summary>
        /// 【侵入量时为负】侵入地面距离mm
        /// </summary>
        public float F_MinVerticalHeightToBottom { get; set; }
        /// <summary>
        /// Vertical offset at the worst vertical point.
        /// </summary>
        public float F_VerticalOffSetValue { get; set; }
        /// <summary>
        /// 侵限断面数据
        /// </summary>
        public string F_SectionData { get; set; }
        /// <summary>
        /// 侵限图片数据
        /// </summary>
        public string F_ImageData { get; set; }
        /// <summary>
        /// 侵限图片本地路径
        /// </summary>
        public string F_ImagePath { get; set; }
        /// <summary>
        /// 是否报警
        /// </summary>
        public bool F_Valid { get; set; }
        /// <summary>
        /// 侵限点数量
        /// </summary>
        public int F_InvasionPointNum { get; set; }
        /// <summary>
        /// 侵限类型
        /// </summary>
        public string F_InvasionType { get; set; }
        /// <summary>
        /// 侵限方向 1左侧侵入 2右侧侵入 
        /// </summary>
        public int F_OffSetSign { get; set; }
    }
}
