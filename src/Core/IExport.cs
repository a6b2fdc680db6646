using WordEngineDLL.Entity;

namespace WordEngineDLL.Core
{
    /// <summary>
    /// 导出接口
    /// </summary>
    internal interface IExport
    {
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="filter">导出过滤器。</param>
        void Export(ExportFilter filter);
    }
}
