/*
 * Opens SQL Server access through FreeSql. The constructor reads ip, uid, pwd and databaseName
 * from the Database section of config\system.ini, builds a pooled connection string, builds the
 * FreeSql instance, and logs whether a connection test succeeded. A failed test is only logged,
 * not thrown. Missing ini keys become empty strings, and the three query helpers all run through
 * the one freeSql instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FreeSql;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;

namespace WordEngineDLL.Utils
{
    public class DbHelperSqlServer
    {
        public IFreeSql freeSql;
        public string strConn = string.Empty;
        public DbHelperSqlServer()
        {
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config\\system.ini");
            var ip = IniHelper.Read("Database", "ip", "", filePath);
            var uid = IniHelper.Read("Database", "uid", "", filePath);
            var pwd = IniHelper.Read("Database", "pwd", "", filePath);
            var databaseName = IniHelper.Read("Database", "databaseName", "", filePath);
            // Values are inserted into the connection string as read, with a pool minimum of one
            // connection.
            strConn = $"Data Source={ip};User Id={uid};Password={pwd};Initial Catalog={databaseName};Pooling=true;Min Pool Size=1";
            freeSql = new FreeSqlBuilder()
                .UseConnectionString(FreeSql.DataType.SqlServer, strConn)
                .Build();
            LogHelper.Logging("数据库连接", freeSql.Ado.ExecuteConnectTest() ? "成功" : "失败");
        }

        public DataTable GetDataTable(string strSQL)
        {
            return freeSql.Ado.ExecuteDataTable(strSQL);
        }

        /// <summary>
        /// This is a typed query: the expression is translated by FreeSql into a WHERE clause on
        /// T's table, and at most one row is returned.
        /// </summary>
        public T GetEntity<T>(Expression<Func<T, bool>> exp) where T : class
        {
            return freeSql.Select<T>().Where(exp).ToOne();
        }

        public List<T> GetList<T>(string strSQL) where T : class
        {
            return freeSql.Ado.Query<T>(strSQL, null);
        }
    }
}
