/*
 * Holds the data for filling a Word document: template path, target path, a dictionary of text
 * replacements and, per table, a two-dimensional grid of cells carrying value, type, merge mode,
 * colour and sizing.
 */
using System.Collections.Generic;

namespace WordEngineDLL
{
    public class CellDataSource
    {
        public CellMergeType CellMergeType { get; set; }
        public string CellValue { get; set; }
        public string CellBackgroudColor { get; set; }
        public CellValType CellValType { get; set; }
        public int CellImgWidth { get; set; }
        public int CellImgHeight { get; set; }
        public string CellWidth { get; set; }
        public int RowHeight { get; set; }
        public string FontSize { get; set; }

    }
    public class WordDataSource
    {
        //字典--替换信息传递
        public Dictionary<string, string> repDic { get; set; }
        //原文档地址
        public string sourcePath { get; set; }
        //目标文档地址
        public string targetPath { get; set; }
        /// <summary>
        /// tableDataSource:表格数据源
        /// 例如：显示在word文档中第一个位置的表格中 tableDataSource[0] 
        /// 第二个表格中：tableDataSource[1] 
        /// 以此类推 
        /// </summary>
        public List<CellDataSource[,]> tableDataSource { get; set; }

        /// <summary>
        /// Only repDic is created, so sourcePath, targetPath and tableDataSource stay null until
        /// assigned, and tableDataSource must be set before grids are added.
        /// </summary>
        public WordDataSource() {
            repDic = new Dictionary<string, string>();
        }
    }

}
