using System;
using System.Reflection;
using System.Security.Policy;
using WordEngineDLL.Entity;
using WordEngineDLL.Utils;

namespace WordEngineDLL.Core
{
    public class ReportFactory
    {
        private readonly IExport _other;
        public ReportFactory()
        {
            Evidence ev = new Evidence();
            ev.AddHost(new Zone(System.Security.SecurityZone.MyComputer));
            // Every factory creates a new application domain that has MyComputer zone evidence,
            // and the code shown never unloads it.
            AppDomain host = AppDomain.CreateDomain(AppDomain.CurrentDomain.FriendlyName + "_Evidence", ev);
            // The instance is created inside the new domain and only a proxy comes back, so the
            // export runs in that domain.
            _other = (IExport)host.CreateInstanceAndUnwrap(typeof(ExportCls).Assembly.FullName, typeof(ExportCls).FullName);
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="filter">导出过滤器。</param>
        public void Export(ExportFilter filter)
        {
            _other.Export(filter);
        }
    }
}
