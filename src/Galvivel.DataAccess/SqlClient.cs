/*
 * Wraps ADO.NET connections with Dapper for SQLite or MySQL. Every query goes through Use, which
 * runs on the shared open connection and its transaction when one exists, and otherwise on a
 * short-lived connection opened and disposed for that one call. Open and Close, reached through
 * DbContext.Ado, manage the shared connection. UseTran opens it if needed, runs the caller's
 * action in one transaction, and closes it again only if it opened it. The entity helpers build
 * select, insert and update text from reflected property names, the Table attribute and the Column
 * key flag.
 */
using Dapper;
using Galvivel.DataAccess.Entities;
using Galvivel.DataAccess.Enum;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Galvivel.DataAccess
{
    /// <summary>
    /// 连接配置
    /// </summary>
    public class ConnectionConfig
    {
        public string ConnectionString { get; set; }

        public DatabaseType DbType { get; set; }

        /// <summary>
        /// 每次操作后关闭连接（事务与 Ado.Open 期间保持连接）
        /// </summary>
        public bool IsAutoCloseConnection { get; set; }
    }

    /// <summary>
    /// 事务执行结果
    /// </summary>
    public class DbResult
    {
        public bool IsSuccess { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// 数据库访问（ADO.NET + Dapper）
    /// </summary>
    public class SqlClient : IDisposable
    {
        private readonly ConnectionConfig config;
        /// <summary>
        /// Shared connection set by Open or UseTran; while it is non-null, Use runs every call on
        /// it instead of opening a new one.
        /// </summary>
        private DbConnection openConnection;
        /// <summary>
        /// Non-null only inside UseTran, so Use hands it to Dapper and those commands join the
        /// transaction.
        /// </summary>
        private DbTransaction transaction;
        /// <summary>
        /// Guards openConnection and transaction. Monitor locks are reentrant, so the action run by
        /// UseTran can still call Use and Open on the same thread, while other threads wait until
        /// the transaction ends.
        /// </summary>
        private readonly object locker = new object();

        public SqlClient(ConnectionConfig config)
        {
            this.config = config;
            DbContext = new DbContext(this);
        }

        public DbContext DbContext { get; }

        internal DbConnection CreateConnection()
        {
            switch (config.DbType)
            {
                // The Password segment is removed together with its leading semicolon, e.g. "Data
                // Source=a.db;Password=x;Version=3" becomes "Data Source=a.db;Version=3".
                case DatabaseType.Sqlite:
                    // 系统的 libsqlite3 不支持加密，去掉连接串中的 Password
                    return new SQLiteConnection(Regex.Replace(config.ConnectionString, @"(^|;)\s*Password\s*=[^;]*", "", RegexOptions.IgnoreCase));
                case DatabaseType.MySql:
                    return new MySql.Data.MySqlClient.MySqlConnection(config.ConnectionString);
                default:
                    throw new NotSupportedException(config.DbType.ToString());
            }
        }

        /// <summary>
        /// 在当前连接上执行：事务中或 Ado.Open 后用已打开的连接，否则临时打开
        /// </summary>
        internal T Use<T>(Func<DbConnection, DbTransaction, T> action)
        {
            // The lock covers only the shared-connection check and the action run on that
            // connection. The temporary-connection path runs outside the lock, so such calls from
            // different threads can overlap, each on its own connection.
            lock (locker)
            {
                if (openConnection != null)
                {
                    return action(openConnection, transaction);
                }
            }
            using (var connection = CreateConnection())
            {
                connection.Open();
                // The action must finish reading its results before it returns, as the ToList and
                // DataTable.Load calls do, because the connection is disposed right after it
                // returns or throws.
                return action(connection, null);
            }
        }

        internal void Open()
        {
            lock (locker)
            {
                // Repeated calls reuse the existing connection, so Open has no further effect
                // until Close.
                if (openConnection == null)
                {
                    openConnection = CreateConnection();
                    openConnection.Open();
                }
            }
        }

        internal void Close()
        {
            lock (locker)
            {
                // Clearing the field sends later Use calls back to temporary connections; with
                // nothing open, Close does nothing.
                openConnection?.Dispose();
                openConnection = null;
            }
        }

        internal DbResult UseTran(Action action)
        {
            lock (locker)
            {
                // Records whether this call created the shared connection, so a connection opened
                // earlier through Ado.Open stays open afterwards.
                bool opened = openConnection == null;
                Open();
                transaction = openConnection.BeginTransaction();
                try
                {
                    action();
                    transaction.Commit();
                    return new DbResult { IsSuccess = true };
                }
                catch (Exception ex)
                {
                    // Any exception from the action or from Commit becomes a failed DbResult
                    // carrying its message instead of propagating.
                    transaction.Rollback();
                    return new DbResult { IsSuccess = false, Message = ex.Message };
                }
                finally
                {
                    // The transaction is always cleared here, so Use calls made after this point
                    // run without it.
                    transaction.Dispose();
                    transaction = null;
                    if (opened)
                    {
                        Close();
                    }
                }
            }
        }

        internal static DynamicParameters ToParameters(IEnumerable<CustomDbParameter> parameters)
        {
            var result = new DynamicParameters();
            // A null list yields an empty parameter set; each name and value is added unchanged.
            foreach (var p in parameters ?? Enumerable.Empty<CustomDbParameter>())
            {
                result.Add(p.Name, p.Value);
            }
            return result;
        }

        public bool ExecuteSql(string sql, List<CustomDbParameter> parameters = null)
        {
            // Returns true whenever Execute completes; errors surface as exceptions, not as false.
            Use((c, t) => c.Execute(sql, ToParameters(parameters), t));
            return true;
        }

        /// <summary>
        /// 查询列表，T 为 dynamic 时返回动态行
        /// </summary>
        public List<T> GetListBySql<T>(string sql, List<CustomDbParameter> parameters = null)
        {
            return Use((c, t) => c.Query<T>(sql, ToParameters(parameters), t).ToList());
        }

        public DataTable GetDataTableWithSql(string sql, List<CustomDbParameter> parameters = null)
        {
            // Delegates to AdoProvider.GetDataTable and turns a null list into an empty array for
            // its params argument.
            return DbContext.Ado.GetDataTable(sql, parameters?.ToArray() ?? new CustomDbParameter[0]);
        }

        public object GetScalar(string sql, List<CustomDbParameter> parameters)
        {
            return Use((c, t) => c.ExecuteScalar(sql, ToParameters(parameters), t));
        }

        #region 实体操作（[Table] 对应表，[Column(IsPrimaryKey = true)] 对应主键）
        private static string TableName<T>()
        {
            // Falls back to the class name when no Table attribute is present, e.g. a class Order
            // without the attribute maps to table Order.
            return typeof(T).GetCustomAttribute<TableAttribute>()?.Name ?? typeof(T).Name;
        }

        private static PropertyInfo PrimaryKey<T>()
        {
            // First throws InvalidOperationException when no property is marked as key; if several
            // are marked, the first one GetProperties returns is used.
            return typeof(T).GetProperties().First(p => p.GetCustomAttribute<ColumnAttribute>()?.IsPrimaryKey == true);
        }

        public T GetEntity<T>(object id)
        {
            var key = PrimaryKey<T>();
            var sql = $"select * from {TableName<T>()} where {key.Name}=@id";
            // FirstOrDefault yields default(T), which is null for classes, when no row matches
            // @id.
            return Use((c, t) => c.Query<T>(sql, new { id }, t).FirstOrDefault());
        }

        public int Insert<T>(T entity)
        {
            // Every readable public property becomes a column, the key included, e.g. properties
            // Id and Name give "insert into T (Id,Name) values (@Id,@Name)".
            var columns = typeof(T).GetProperties().Where(p => p.CanRead).Select(p => p.Name).ToList();
            var sql = $"insert into {TableName<T>()} ({string.Join(",", columns)}) values ({string.Join(",", columns.Select(c => "@" + c))})";
            // Dapper binds each @name from the entity property of the same name; the result is the
            // affected row count.
            return Use((c, t) => c.Execute(sql, entity, t));
        }

        public bool Update<T>(T entity)
        {
            var key = PrimaryKey<T>();
            // The key is left out of the set list and used only in the where clause.
            var columns = typeof(T).GetProperties().Where(p => p.CanRead && p != key).Select(p => $"{p.Name}=@{p.Name}");
            var sql = $"update {TableName<T>()} set {string.Join(",", columns)} where {key.Name}=@{key.Name}";
            return Use((c, t) => c.Execute(sql, entity, t)) > 0;
        }
        #endregion

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// 数据库上下文
    /// </summary>
    public class DbContext
    {
        internal DbContext(SqlClient client)
        {
            // Ado wraps this same SqlClient, so its Open, Close and UseTran change the connection
            // that every SqlClient method uses.
            Ado = new AdoProvider(client);
        }

        public AdoProvider Ado { get; }
    }

    /// <summary>
    /// ADO 操作
    /// </summary>
    public class AdoProvider
    {
        private readonly SqlClient client;

        internal AdoProvider(SqlClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// 在一个事务中执行，异常时回滚
        /// </summary>
        public DbResult UseTran(Action action)
        {
            return client.UseTran(action);
        }

        public int ExecuteCommand(string sql, params CustomDbParameter[] parameters)
        {
            return client.Use((c, t) => c.Execute(sql, SqlClient.ToParameters(parameters), t));
        }

        public DataTable GetDataTable(string sql, params CustomDbParameter[] parameters)
        {
            return client.Use((c, t) =>
            {
                var table = new DataTable();
                // The reader is loaded into the table and disposed inside the action, before a
                // temporary connection is closed.
                using (var reader = c.ExecuteReader(sql, SqlClient.ToParameters(parameters), t))
                {
                    table.Load(reader);
                }
                return table;
            });
        }

        public void Open()
        {
            // After Open, every call runs on one connection until Close, and a UseTran started in
            // between leaves that connection open when it finishes.
            client.Open();
        }

        public void Close()
        {
            client.Close();
        }
    }
}
