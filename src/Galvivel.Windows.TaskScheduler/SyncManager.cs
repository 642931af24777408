/*
 * A single SyncManager shares the remote connection, the sync items and a Timer. All of them are
 * guarded by syncLock. Run loads them through RefreshData, then ticks every second. Each tick runs
 * SyncDueItems, which calls SyncItem for each due item and recurses into its children. Each item
 * is then stamped with a new sync_time and logged. Remote work, whether timed or through
 * H5ExceuteSqlModel, needs RefreshData to have found an is_remote connection, otherwise
 * RemoteClient throws.
 */
using Galvivel.DataAccess;
using Galvivel.DataAccess.Entities;
using Galvivel.DataAccess.Enum;
using Galvivel.Windows.DataAccess.Entities;
using Galvivel.Windows.Models.Models;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.TaskScheduler.Model;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace Galvivel.Windows.TaskScheduler
{
    /// <summary>
    /// 数据交换：本地库（SQLite）与远程库（conn_item 中 is_remote 的连接）之间按 sync_item 定时同步
    /// 同步项：pre_sql 在源库查出数据（参数 @sync_time 为上次同步时间），update_sql 以每行的列为参数在目标库执行，
    /// final_sql 最后在目标库执行；sync_direction 为 up 时本地到远程，否则远程到本地；interval 为间隔秒数；
    /// children_string 为子同步项（同样结构的 JSON 数组），在父项之后执行。执行结果写入本地 sys_log
    /// </summary>
    public class SyncManager
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Locker guards only creation of the instance. syncLock serializes Run, Shutdown,
        /// RefreshData and sync passes.
        /// </summary>
        private static readonly object Locker = new object();
        private static SyncManager _instance;

        private readonly object syncLock = new object();
        /// <summary>
        /// A non-null timer means the sync is running.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// First conn_item with is_remote = 1, or null when there is none.
        /// </summary>
        private ConnItem remoteConn;
        /// <summary>
        /// The sync_time values here are updated in place after each successful sync.
        /// </summary>
        private List<SyncItem> syncItems = new List<SyncItem>();

        public static SyncManager Instance
        {
            get
            {
                lock (Locker)
                {
                    // Created once, lazily, under the lock.
                    return _instance ?? (_instance = new SyncManager());
                }
            }
        }

        /// <summary>
        /// 定时同步是否在运行
        /// </summary>
        public bool IsRunning => timer != null;

        /// <summary>
        /// 开始定时同步（每秒检查到期的同步项）
        /// </summary>
        public void Run()
        {
            lock (syncLock)
            {
                // Calling Run again while running does nothing.
                if (timer != null)
                {
                    return;
                }
                // Loading before the timer starts means the first tick already has items.
                RefreshData();
                // Fires at once, then every second on the thread pool. Ticks that overlap a
                // running pass are dropped by TryEnter in SyncDueItems.
                timer = new Timer(_ => SyncDueItems(), null, 0, 1000);
            }
        }

        /// <summary>
        /// 停止定时同步
        /// </summary>
        public void Shutdown()
        {
            // Taking syncLock makes Shutdown wait for a sync pass in progress to finish.
            lock (syncLock)
            {
                timer?.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// 重新读取连接（conn_item）与同步项（sync_item）
        /// </summary>
        public void RefreshData()
        {
            lock (syncLock)
            {
                using (var local = LocalClient())
                {
                    // db_provider is cast to text so Enum.Parse in RemoteClient can read it as a
                    // name or a number. Only the first remote row is used.
                    remoteConn = local.GetListBySql<ConnItem>("select id, client_id, is_remote, db_connstr, cast(db_provider as text) as db_provider from conn_item where is_remote = 1").FirstOrDefault();
                    // Replaces the list. In-memory sync_time values are reloaded from the table.
                    syncItems = local.GetListBySql<SyncItem>("select * from sync_item");
                }
            }
        }

        /// <summary>
        /// 在远程库执行H5的sql
        /// </summary>
        public SyncApiResult<Dictionary<string, dynamic>> H5ExceuteSqlModel(List<ExecuteCommonModel> executeList)
        {
            try
            {
                using (var remote = RemoteClient())
                {
                    // Any exception, including a missing remote connection, becomes Success =
                    // false.
                    return ExecuteSqlModel(remote, executeList);
                }
            }
            catch (Exception ex)
            {
                return new SyncApiResult<Dictionary<string, dynamic>> { Success = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// 在指定库执行H5的sql：execute 在一个事务中执行（每组参数一次，结果为影响行数），query 结果为表
        /// </summary>
        public static SyncApiResult<Dictionary<string, dynamic>> ExecuteSqlModel(SqlClient client, List<ExecuteCommonModel> executeList)
        {
            var result = new SyncApiResult<Dictionary<string, dynamic>>();
            var dataResult = new Dictionary<string, dynamic>();
            try
            {
                // All execute items share one transaction. Query items run afterwards, outside it,
                // even when res reports failure.
                var res = client.DbContext.Ado.UseTran(() =>
                {
                    foreach (var executeSql in executeList.Where(x => x.type == "execute"))
                    {
                        // Each parameter set runs the command once, and the affected counts are
                        // summed. A repeated id makes Add throw.
                        dataResult.Add(executeSql.id, executeSql.paramList.Count > 0
                            ? executeSql.paramList.Sum(para => client.DbContext.Ado.ExecuteCommand(executeSql.sql, para))
                            : client.DbContext.Ado.ExecuteCommand(executeSql.sql));
                    }
                });
                result.Success = res.IsSuccess;
                result.Message = res.Message;

                foreach (var executeSql in executeList.Where(x => x.type == "query"))
                {
                    var dt = new DataTable("data");
                    // Results for each parameter set are merged into one table. For example, sets
                    // returning 3 and 2 rows give 5 rows.
                    if (executeSql.paramList.Count > 0)
                    {
                        executeSql.paramList.ForEach(para => dt.Merge(client.DbContext.Ado.GetDataTable(executeSql.sql, para)));
                    }
                    else
                    {
                        dt.Merge(client.DbContext.Ado.GetDataTable(executeSql.sql));
                    }
                    dataResult.Add(executeSql.id, dt);
                }
            }
            catch (Exception ex)
            {
                // InnerData still carries the results gathered before the failure.
                result.Success = false;
                result.Message = ex.Message;
            }
            result.InnerData = dataResult;
            return result;
        }

        /// <summary>
        /// 测试数据源连接
        /// </summary>
        /// <param name="dbStr">连接字符串</param>
        /// <param name="dbProvider">数据库类型（名称或序号，如 MySql）</param>
        public SyncApiResult<object> TestConnectDataSource(string dbStr, string dbProvider)
        {
            try
            {
                // dbProvider is parsed case-insensitively as a DatabaseType name or number. An
                // unknown value throws and is reported as a failure.
                using (var client = new SqlClient(new ConnectionConfig { ConnectionString = dbStr, DbType = (DatabaseType)Enum.Parse(typeof(DatabaseType), dbProvider, true) }))
                {
                    // Opening and closing once is the whole test.
                    client.DbContext.Ado.Open();
                    client.DbContext.Ado.Close();
                }
                return new SyncApiResult<object> { Message = "连接成功" };
            }
            catch (Exception ex)
            {
                return new SyncApiResult<object> { Success = false, Message = ex.Message };
            }
        }

        #region 同步
        private void SyncDueItems()
        {
            // The lock is not waited for. If another pass or a Run, Shutdown or RefreshData call
            // holds it, this tick is skipped.
            if (!Monitor.TryEnter(syncLock))
            {
                return;
            }
            try
            {
                // sync_time must parse as a date and time. With interval 60 and a last sync at
                // 10:00:00, the item is due from 10:01:00.
                foreach (var item in syncItems.Where(x => x.is_enable && DateTime.Parse(x.sync_time).AddSeconds(x.interval) <= DateTime.Now))
                {
                    // Taken before syncing, so the next pass's @sync_time is the start of this
                    // pass, not its end.
                    var now = DateTime.Now;
                    try
                    {
                        int rows = SyncItem(item, DateTime.Parse(item.sync_time));
                        // Updated in memory as well as in the table, so the item is not due again
                        // on the next tick. After a failure sync_time is unchanged, so the item
                        // stays due and is retried every second.
                        item.sync_time = now.ToString("yyyy-MM-dd HH:mm:ss");
                        using (var local = LocalClient())
                        {
                            local.ExecuteSql("update sync_item set sync_time = @sync_time where id = @id", new List<CustomDbParameter> { new CustomDbParameter("sync_time", now), new CustomDbParameter("id", item.id) });
                        }
                        WriteLog("Info", $"同步完成：{item.name}，共 {rows} 条");
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex, ex.Message);
                        WriteLog("Error", $"同步失败：{item.name}，{ex.Message}");
                    }
                }
            }
            finally
            {
                Monitor.Exit(syncLock);
            }
        }

        /// <summary>
        /// 同步一项及其子项，返回同步的行数
        /// </summary>
        private int SyncItem(SyncItem item, DateTime lastSyncTime)
        {
            int rows = 0;
            using (var local = LocalClient())
            using (var remote = RemoteClient())
            {
                // Any sync_direction other than "up" syncs from remote to local.
                var source = item.sync_direction == "up" ? local : remote;
                var target = item.sync_direction == "up" ? remote : local;
                var data = source.GetDataTableWithSql(item.pre_sql, new List<CustomDbParameter> { new CustomDbParameter("sync_time", lastSyncTime) });
                var res = target.DbContext.Ado.UseTran(() =>
                {
                    foreach (DataRow row in data.Rows)
                    {
                        // Each row runs update_sql once, with one parameter per column named after
                        // that column. update_sql must use the same names, and DBNull is passed as
                        // null.
                        target.DbContext.Ado.ExecuteCommand(item.update_sql, data.Columns.Cast<DataColumn>().Select(c => new CustomDbParameter(c.ColumnName, row[c] == DBNull.Value ? null : row[c])).ToArray());
                        rows++;
                    }
                    // final_sql runs once, in the same transaction, even when no rows were found.
                    if (!string.IsNullOrEmpty(item.final_sql))
                    {
                        target.DbContext.Ado.ExecuteCommand(item.final_sql);
                    }
                });
                if (!res.IsSuccess)
                {
                    // Throwing lets SyncDueItems log the failure and keep the old sync_time.
                    throw new Exception(res.Message);
                }
            }

            // Children run only after the parent's transaction has committed. They use the
            // parent's lastSyncTime, and their own is_enable and interval are not checked. A child
            // failure propagates up and marks the whole item as failed.
            foreach (var child in JsonConvert.DeserializeObject<List<SyncItem>>(string.IsNullOrEmpty(item.children_string) ? "[]" : item.children_string))
            {
                rows += SyncItem(child, lastSyncTime);
            }
            return rows;
        }

        private void WriteLog(string level, string message)
        {
            using (var local = LocalClient())
            {
                // Each entry gets a new id of 32 hex digits ("n" format) and the current time.
                local.ExecuteSql("insert into sys_log(id, log_level, create_time, message) values(@id, @log_level, @create_time, @message)", new List<CustomDbParameter>
                {
                    new CustomDbParameter("id", Guid.NewGuid().ToString("n")),
                    new CustomDbParameter("log_level", level),
                    new CustomDbParameter("create_time", DateTime.Now),
                    new CustomDbParameter("message", message)
                });
            }
        }
        #endregion

        private static SqlClient LocalClient()
        {
            // A new SQLite client is made per call, using the connection string from DbService.
            return new SqlClient(new ConnectionConfig { ConnectionString = DbService.GetInstance().ConnectionString, DbType = DatabaseType.Sqlite });
        }

        private SqlClient RemoteClient()
        {
            if (remoteConn == null)
            {
                // Thrown when RefreshData found no is_remote row or has not run yet.
                throw new Exception("未配置远程数据源");
            }
            // db_provider is parsed case-insensitively as a DatabaseType name or number.
            return new SqlClient(new ConnectionConfig { ConnectionString = remoteConn.db_connstr, DbType = (DatabaseType)Enum.Parse(typeof(DatabaseType), remoteConn.db_provider, true) });
        }
    }
}
