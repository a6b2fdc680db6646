using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace WordEngineDLL
{
    public enum CellValType//cell值类型枚举
    {
        None=0,//无
        Header = 1,//表头
        Text = 2,//文本
        Image = 3,//图片
        /// <summary>
        /// Base64 cells carry the image bytes encoded as a string in CellValue, while Image is a
        /// separate kind.
        /// </summary>
        Base64 = 4//base64字符串
    }


    /// <summary>
    /// 单元格合并类型
    /// </summary>
    public enum CellMergeType
    {
        HorizontalRestart, //横向重新开始合并
        HorizontalContinue,//横向继续合并
        VerticalRestart,//纵向重新开始合并
        VerticalContinue,//纵向继续合并
        /// <summary>
        /// Normal means no merging at all. HorizontalContinue cells must follow a HorizontalRestart
        /// cell in the same row.
        /// </summary>
        Normal//无任何合并占位情况,及正常情况


    }
}
