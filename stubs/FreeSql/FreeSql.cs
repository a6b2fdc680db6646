// Stand-in for the FreeSql ORM, which the package registry does not serve. It holds only the
// members that DbHelperSqlServer calls. SQL Server cannot run on the machines this project is
// built and tested on, so every call is handed on to PostgreSQL through Npgsql.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using Npgsql;

namespace FreeSql
{
    public enum DataType
    {
        SqlServer
    }

    public interface IFreeSql
    {
        AdoProvider Ado { get; }
        Select<T> Select<T>() where T : class;
    }

    public class FreeSqlBuilder
    {
        private string connectionString;

        /// <summary>
        /// Maps the SQL Server connection string's Data Source, User Id, Password and Initial
        /// Catalog to Npgsql's Host, Username, Password and Database.
        /// </summary>
        public FreeSqlBuilder UseConnectionString(DataType dataType, string connectionString)
        {
            var source = new DbConnectionStringBuilder { ConnectionString = connectionString };
            string Part(string key) => source.TryGetValue(key, out object value) ? value.ToString() : "";
            this.connectionString = new NpgsqlConnectionStringBuilder
            {
                Host = Part("Data Source"),
                Username = Part("User Id"),
                Password = Part("Password"),
                Database = Part("Initial Catalog")
            }.ConnectionString;
            return this;
        }

        public IFreeSql Build()
        {
            return new PostgreSqlFreeSql(new AdoProvider(connectionString));
        }

        private class PostgreSqlFreeSql : IFreeSql
        {
            public PostgreSqlFreeSql(AdoProvider ado) { Ado = ado; }
            public AdoProvider Ado { get; }
            public Select<T> Select<T>() where T : class => new Select<T>(Ado);
        }
    }

    public class AdoProvider
    {
        private readonly string connectionString;

        public AdoProvider(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>True when a connection opens and answers a query, otherwise false.</summary>
        public bool ExecuteConnectTest()
        {
            try
            {
                return Run("SELECT 1", null, cmd => Convert.ToInt32(cmd.ExecuteScalar()) == 1);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public DataTable ExecuteDataTable(string sql)
        {
            return Run(sql, null, cmd =>
            {
                var table = new DataTable();
                using (var reader = cmd.ExecuteReader())
                {
                    table.Load(reader);
                }
                return table;
            });
        }

        /// <summary>
        /// Runs the SQL as given; each public property of parms becomes the parameter @name. Rows
        /// are mapped to T's properties by column name.
        /// </summary>
        public List<T> Query<T>(string sql, object parms)
        {
            var parameters = new Dictionary<string, object>();
            if (parms != null)
            {
                foreach (var p in parms.GetType().GetProperties())
                {
                    parameters[p.Name] = p.GetValue(parms);
                }
            }
            return QueryWith<T>(sql, parameters);
        }

        internal List<T> QueryWith<T>(string sql, Dictionary<string, object> parameters)
        {
            return Run(sql, parameters, cmd =>
            {
                var list = new List<T>();
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add(MapRow<T>(reader));
                    }
                }
                return list;
            });
        }

        private TResult Run<TResult>(string sql, Dictionary<string, object> parameters, Func<NpgsqlCommand, TResult> work)
        {
            using (var connection = new NpgsqlConnection(connectionString))
            using (var cmd = new NpgsqlCommand(sql, connection))
            {
                if (parameters != null)
                {
                    foreach (var kv in parameters)
                    {
                        cmd.Parameters.AddWithValue(kv.Key, kv.Value ?? DBNull.Value);
                    }
                }
                connection.Open();
                return work(cmd);
            }
        }

        private static T MapRow<T>(IDataRecord record)
        {
            T item = Activator.CreateInstance<T>();
            for (int i = 0; i < record.FieldCount; i++)
            {
                var property = typeof(T).GetProperty(record.GetName(i));
                if (property != null && property.CanWrite && !record.IsDBNull(i))
                {
                    property.SetValue(item, Convert.ChangeType(record.GetValue(i), property.PropertyType));
                }
            }
            return item;
        }
    }

    /// <summary>
    /// A query on the table named after T whose columns are T's properties.
    /// </summary>
    public class Select<T> where T : class
    {
        private readonly AdoProvider ado;
        private readonly List<string> conditions = new List<string>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Select(AdoProvider ado)
        {
            this.ado = ado;
        }

        /// <summary>
        /// Takes a condition of the form a => a.Member.Equals(value); the value is passed as a
        /// parameter, never spliced into the SQL text.
        /// </summary>
        public Select<T> Where(Expression<Func<T, bool>> exp)
        {
            if (!(exp.Body is MethodCallExpression call) || call.Method.Name != "Equals"
                || !(call.Object is MemberExpression member) || member.Expression != exp.Parameters[0]
                || call.Arguments.Count != 1)
            {
                throw new NotSupportedException("Only a => a.Member.Equals(value) is supported: " + exp);
            }
            string name = "p" + values.Count;
            values[name] = Expression.Lambda(call.Arguments[0]).Compile().DynamicInvoke();
            conditions.Add(string.Format("\"{0}\" = @{1}", member.Member.Name, name));
            return this;
        }

        /// <summary>The first matching row, or null when no row matches.</summary>
        public T ToOne()
        {
            string columns = string.Join(", ", typeof(T).GetProperties().Select(p => "\"" + p.Name + "\""));
            string sql = string.Format("SELECT {0} FROM \"{1}\"", columns, typeof(T).Name);
            if (conditions.Count > 0)
            {
                sql += " WHERE " + string.Join(" AND ", conditions);
            }
            return ado.QueryWith<T>(sql + " LIMIT 1", values).FirstOrDefault();
        }
    }
}
