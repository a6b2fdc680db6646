using System;
using System.Reflection;
using System.Security.Policy;
using WordEngineDLL.Entity;
using WordEngineDLL.Utils;

namespace WordEngineDLL.Core
{
    public class ReportFactory
    {
        private readonly IExport _export;
        public ReportFactory()
        {
            Evidence ev = new Evidence();
            ev.AddHost(new Zone(System.Security.SecurityZone.MyComputer));
            // Every factory creates a new application domain that has MyComputer zone evidence,
            // and it is never unloaded.
            AppDomain domain = AppDomain.CreateDomain(AppDomain.CurrentDomain.FriendlyName + "_Evidence", ev);
            // The instance is created inside the new domain and only a proxy comes back, so the
            // export runs in that domain.
            _export = (IExport)domain.CreateInstanceAndUnwrap(typeof(ExportCls).Assembly.FullName, typeof(ExportCls).FullName);
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="filter">导出过滤器。</param>
        public void Export(ExportFilter filter)
        {
            _export.Export(filter);
        }
    }
}
