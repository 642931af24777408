/*
 * Creates, upgrades and backs up the insurance module's MySQL database, and runs caller-supplied
 * SQL templates against it. InitializeDatabase reads the database name from the configured
 * connection string and creates the database and base tables from script files if it is absent. It
 * then runs the required-table script, takes a mysqldump backup, and applies each upd_*.sql script
 * that has no applied row in base_database_version. H5ExceuteSqlModel rewrites each template's
 * #{name} placeholders into @-parameters and splits the statements into writes and queries. It
 * runs the writes under the shared static lock, then the queries, and collects every statement's
 * result under its id. The Dapper lookups for login and institution settings use the same
 * connection string, taken from InsuranceContext.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Dapper;
using Galvivel.DataAccess;
using Galvivel.DataAccess.Entities;
using Galvivel.DataAccess.Enum;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Common.Utils;
using Galvivel.Windows.DataAccess.Entities;
using Galvivel.Windows.Models.Database;
using Galvivel.Windows.Models.Models;
using Galvivel.Windows.Models.MyExceptions;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using NLog;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    public class InsuranceDbService
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared by the Instance getter and ExecuteInsertOrUpdate, so singleton creation and every
        /// write batch serialize on this one static monitor, across instances too.
        /// </summary>
        private static readonly object syncLock = new object();

        /// <summary>
        /// init_00010.sql, init_00020.sql and the upd_*.sql scripts are all read from this folder;
        /// if it does not exist, InitializeDatabase skips all work and still returns true.
        /// </summary>
        private static string DbScriptPath = Path.Combine(ConfigHelper.ConfigFolder, "UpdateScripts");

        private static InsuranceDbService _insuranceDbService;

        public InsuranceDbService()
        {
        }

        public static InsuranceDbService Instance
        {
            get
            {
                // Double-checked locking: the outer test avoids taking the lock once the instance
                // exists, and the inner test stops two threads that both passed the outer test
                // from each building one. The public constructor still allows separate instances.
                if (_insuranceDbService == null)
                {
                    lock (syncLock)
                    {
                        if (_insuranceDbService == null)
                        {
                            _insuranceDbService = new InsuranceDbService();
                        }
                    }
                }

                return _insuranceDbService;
            }
        }

        /// <summary>
        /// 初始化数据库
        /// </summary>
        public bool InitializeDatabase()
        {
            // 从连接字符串中获取数据库名
            string connString = InsuranceContext.Instance.InsuranceSetting.DatabaseConnectionString;
            // Captures the name after "initial catalog", which must be followed by a semicolon.
            // Example: "server=h;initial catalog=ins_db;uid=u;" gives databaseName "ins_db" and
            // newConnString "server=h;uid=u;". The match is case-sensitive; with no match the
            // default name and the unchanged string are used.
            string pzerPattern = "initial catalog[ ]*=[ ]*([a-zA-Z0-9-_]+);";
            Match match = Regex.Match(connString, pzerPattern);
            string databaseName = "insurancedata";
            string newConnString = connString;
            if (match.Success == true)
            {
                // The catalog is stripped so that a server-level connection can be opened before
                // the database exists.
                newConnString = Regex.Replace(connString, pzerPattern, string.Empty);
                databaseName = match.Groups[1].Value;
            }

            if (Directory.Exists(DbScriptPath))
            {
                // DatabaseExists reports true when its own check fails, so an unreachable server
                // skips creation and goes on to the required-table step.
                if (DatabaseExists(newConnString, databaseName) == false)
                {
                    // 创建数据库、创建基础表
                    using (var conn = new MySqlConnection(newConnString))
                    {
                        // Accumulates affected-row counts so the catch block can tell whether
                        // anything was created before the failure.
                        int executeResult = 0;
                        try
                        {
                            conn.Open();
                            MySqlCommand cmd = new MySqlCommand($@"CREATE DATABASE IF NOT EXISTS {databaseName} CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;", conn);
                            executeResult = cmd.ExecuteNonQuery();

                            // The base script is prefixed with "use <name>;" because this
                            // connection has no default catalog; without it the tables would have
                            // no database to land in.
                            var txt = File.ReadAllText(DbScriptPath + "/init_00010.sql");
                            txt = "use " + databaseName + ";" + txt;
                            cmd = new MySqlCommand(txt, conn);
                            executeResult += cmd.ExecuteNonQuery();
                            conn.Close();
                        }
                        catch (Exception ex)
                        {
                            _logger.Error($"初始化创建数据库失败！" + ex.Message);

                            // 异常后，备份数据库、删除数据库
                            conn.Close();
                            // Cleanup runs only if an earlier step reported affected rows. It
                            // backs up through the original connString, which still names the
                            // database, and then drops the database so the next start retries
                            // creation from nothing. Errors here are swallowed, and the method
                            // returns false either way.
                            if (executeResult > 0)
                            {
                                try
                                {
                                    BackupDatabase(connString, GetBackupFile());
                                    conn.Open();
                                    MySqlCommand cmd = new MySqlCommand($@"DROP DATABASE IF EXISTS {databaseName};", conn);
                                    cmd.ExecuteNonQuery();
                                    conn.Close();
                                }
                                catch (Exception ex1)
                                {
                                }
                            }

                            return false;
                        }
                    }
                }

                // 创建必需表
                using (var conn = new MySqlConnection(connString))
                {
                    try
                    {
                        conn.Open();
                        // This script runs against the full connection string on every call,
                        // whether or not the database was just created, so its statements are
                        // repeated at each start.
                        MySqlCommand cmd = new MySqlCommand(File.ReadAllText(DbScriptPath + "/init_00020.sql"),
                            conn);
                        cmd.ExecuteNonQuery();

                        conn.Close();
                    }
                    catch (Exception ex)
                    {
                        _logger.Error($"初始化必需表失败！" + ex.Message);
                        return false;
                    }
                }

                // 升级数据库
                using (var conn = new MySqlConnection(connString))
                {
                    try
                    {
                        conn.Open();
                        // Full paths in one folder are sorted as strings, so scripts run in
                        // file-name order. upd_00010.sql comes before upd_00020.sql, but an
                        // unpadded upd_10.sql would sort before upd_9.sql.
                        var files = Directory.GetFiles(DbScriptPath, "upd_*.sql").OrderBy(f => f)
                            .ToArray();

                        // 查询版本记录
                        string selectSql =
                                $@"select * from base_database_version where status=2 order by version asc;";
                        // Only rows with status 2 count as applied, and they are matched to script
                        // files by file_name.
                        var verList = conn.Query<dynamic>(selectSql).ToList();

                        // 先备份数据库
                        BackupDatabase(connString, GetBackupFile());
                        // A backup is taken on every call, even when no script is pending, and its
                        // result is not checked before the loop.
                        foreach (var file in files)
                        {
                            string filename = file.Substring(file.LastIndexOf("upd_"));
                            // ToList never yields null, so in practice a script runs exactly when
                            // no applied row carries the same file_name.
                            if (verList == null || verList.Exists(s => s.file_name == filename) == false)
                            {
                                // 不存在，执行文件内容
                                try
                                {
                                    // The whole file text is sent as one command on the connection
                                    // whose default database comes from connString.
                                    var cmd = new MySqlCommand(File.ReadAllText(file), conn);
                                    cmd.ExecuteNonQuery();

                                    string insertSql =
                                        $@"INSERT INTO `base_database_version` (`id`, `version`, `file_name`, `status`, `version_time`, `remark`, `is_del`, `create_time`, `update_time`) 
                                                    VALUES (@id, @version, @file_name, @status, @now, NULL, 0, @now, @now);";
                                    // The version is derived by two replacements: "upd_00030.sql"
                                    // becomes "00030.sql" and then "00030.", because only the
                                    // letters "sql" are removed. Status 2 matches the filter used
                                    // when reading the table, so the next start skips this file.
                                    conn.Execute(insertSql,
                                        new
                                        {
                                            id = Guid.NewGuid().ToString("n"),
                                            version = filename.Replace("upd_", "")
                                                .Replace("sql", ""),
                                            file_name = filename,
                                            status = 2,
                                            now = DateTime.Now
                                        });
                                }
                                catch (Exception ex)
                                {
                                    // A failed script is only logged and no version row is
                                    // written, so it is retried on the next start; the later
                                    // scripts in the loop still run.
                                    _logger.Error($"更新脚本执行失败！" + file + "：" + ex.Message);
                                }
                            }
                        }

                        conn.Close();
                    }
                    catch (Exception ex)
                    {
                        // Failures outside the per-script try, such as opening the connection or
                        // reading the version table, return false without logging.
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 获取备份文件
        /// </summary>
        private string GetBackupFile()
        {
            // The file name is stamped to the millisecond, so two backups taken in the same call
            // sequence get distinct names.
            string backupFileName = $"databack_{DateTime.Now:yyyyMMddHHmmssfff}.sql";
            // Backups go to a DataBackup folder beside the directory that holds the executing
            // assembly. For example, an assembly in ...\App\bin writes to ...\App\DataBackup\. A
            // fixed folder is used when the location is empty.
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (string.IsNullOrEmpty(path))
            {
                path = @"D:\\GalvivelMedicalInsurance";
            }
            else
            {
                DirectoryInfo di = new DirectoryInfo(path);
                DirectoryInfo parentDirectory = di.Parent;
                if (parentDirectory != null)
                {
                    path = parentDirectory.FullName;
                }
            }

            return Path.Combine(path, @"DataBackup\", backupFileName);
        }

        /// <summary>
        /// 判断数据库存在性
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="databaseName"></param>
        /// <returns></returns>
        private bool DatabaseExists(string connectionString, string databaseName)
        {
            bool exists = false;
            using (var conn = new MySqlConnection(connectionString))
            {
                try
                {
                    conn.Open();
                    using (var command =
                        new MySqlCommand("SHOW DATABASES", conn))
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Each row of SHOW DATABASES is compared case-insensitively, and
                                // the scan stops at the first match.
                                if (string.Compare(reader.GetString("Database"), databaseName, true) == 0)
                                {
                                    exists = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error("判断数据库是否存在时出错：" + ex.Message);
                    exists = true; // 存在，则后续禁止操作
                }
            }

            return exists;
        }

        /// <summary>
        /// 备份数据库
        /// </summary>
        private static bool BackupDatabase(string connectionString, string backupFilePath)
        {
            try
            {
                // The target folder is created first, because mysqldump's -r option writes to the
                // file but does not create missing directories.
                var directory = Path.GetDirectoryName(backupFilePath);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // 解析连接字符串
                var builder = new MySqlConnectionStringBuilder(connectionString);
                // Server, user, password and database all come from the parsed connection string.
                // The callers pass the string that still contains the catalog, so Database names
                // the database to dump.
                string server = builder.Server;
                string user = builder.UserID;
                string password = builder.Password;
                string database = builder.Database;

                // 获取mysqldump路径
                var mysqldump = GetMysqldumpPath();
                // Without mysqldump on PATH, no backup is made and false is returned.
                if (mysqldump == null)
                {
                    return false;
                }

                // 构建命令
                string arguments =
                    $"-h {QuoteArgument(server)} -u {QuoteArgument(user)} -p{QuoteArgument(password)} {QuoteArgument(database)} -r \"{backupFilePath}\"";

                // Each value is wrapped by QuoteArgument. The password is attached directly to -p
                // with no space, which is the form mysqldump reads as an inline password, and -r
                // names the output file.
                ProcessStartInfo processInfo = new ProcessStartInfo
                {
                    FileName = mysqldump,
                    Arguments = arguments,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };

                using (Process process = Process.Start(processInfo))
                {
                    process.WaitForExit();
                    // Only exit code 0 counts as success. The .sql dump is then zipped beside
                    // itself with a .zip extension, using a password made of a fixed prefix plus
                    // the current date, and the plain dump is deleted.
                    if (process.ExitCode == 0)
                    {
                        string zipfile = backupFilePath.Replace(".sql", ".zip");
                        ZipUtil.ZipFile(backupFilePath, zipfile,
                            $"ybzf{DateTime.Now:yyyyMMdd}");
                        File.Delete(backupFilePath);
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failure to create the folder or start the process,
                // becomes false; callers in this class do not check the result.
                return false;
            }
        }

        /// <summary>
        /// 为命令行参数加引号
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Follows Windows command-line quoting. Backslashes before a quote are doubled and the
            // quote is escaped, and trailing backslashes are doubled so they cannot escape the
            // closing quote. For example, a"b becomes "a\"b", c:\d\ becomes "c:\d\\", and null
            // becomes "".
            string escaped = Regex.Replace(value ?? string.Empty, @"(\\*)""", "$1$1\\\"");
            escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// 获取mysqldump路径
        /// </summary>
        /// <returns></returns>
        private static string GetMysqldumpPath()
        {
            string processName = "mysqldump.exe";
            // PATH entries are checked in order, and the first directory containing mysqldump.exe
            // wins; null means none of them has it.
            string[] pathDirs =
                Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator);
            foreach (string dir in pathDirs)
            {
                string fullPath = Path.Combine(dir, processName);
                if (File.Exists(fullPath))
                {
                    return fullPath;
                }
            }

            return null;
        }

        /// <summary>
        /// 获取数据库连接
        /// </summary>
        /// <returns>数据库连接</returns>
        private IDbConnection GetSqlConnection()
        {
            try
            {
                // Each call opens a new connection, which the caller owns and must dispose, as
                // Login and GetInstitutionSetting do with using. Exceptions are rethrown
                // unchanged.
                string connStr = InsuranceContext.Instance.InsuranceSetting.DatabaseConnectionString;
                var conn = new MySqlConnection(connStr);
                conn?.Open();
                return conn;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public MedicalPersonEntiy Login(MedicalPersonEntiy args)
        {
            try
            {
                // The where clause is appended to the select generated for MedicalPersonEntiy.
                // Dapper binds @acc_no and @acc_pwd from args' properties of those names. The
                // result is the first undeleted match, or null when none exists.
                string sql = SqlUtils.CreateSelectSql(typeof(MedicalPersonEntiy), "");
                sql += " where is_del=0 and acc_no=@acc_no and acc_pwd=@acc_pwd";
                using (IDbConnection conn = GetSqlConnection())
                {
                    return conn.Query<MedicalPersonEntiy>(sql, args).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取机构配置
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public InstitutionSettingEntity GetInstitutionSetting(InstitutionSettingEntity args)
        {
            try
            {
                // The where clause has no parameters, so args has no effect on the result, and the
                // first undeleted row is returned, or null if there is none.
                string sql = SqlUtils.CreateSelectSql(typeof(InstitutionSettingEntity), "");
                sql += " where is_del=0 ";
                using (IDbConnection conn = GetSqlConnection())
                {
                    return conn.Query<InstitutionSettingEntity>(sql, args).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// 数据库连接
        /// </summary>
        public ConnItem DataSource { get; set; }

        public WebApiResult<object> TestConnectDataSource(string dbStr, string dbProvider)
        {
            // The result starts as success, and only an exception from building the client or
            // opening the connection turns it into a failure carrying the exception message.
            WebApiResult<object> result = new WebApiResult<object> { Success = true, Message = "连接成功" };
            try
            {
                ConnectionConfig config = new ConnectionConfig();
                config.ConnectionString = dbStr;
                // dbProvider is converted by ToInt32 with 0 as its argument and cast to
                // DatabaseType, so it must hold that enum's numeric value as text.
                config.DbType = (DatabaseType)dbProvider.ToInt32(0);
                using (SqlClient sqlClient = new SqlClient(config))
                {
                    sqlClient.DbContext.Ado.Open();
                    sqlClient.DbContext.Ado.Close();
                }
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = ex.Message;
            }

            return result;
        }

        public WebApiResult<object> H5ExceuteSqlModel(H5SqlModel model)
        {
            WebApiResult<object> result = new WebApiResult<object>();
            // 操作数据库
            if (model.sqlModelList?.Count > 0)
            {
                // Types 1 to 5 are accepted. Type 1 gets the bulk-insert rewrite, type 5 is run as
                // a query, and types 2 to 4 are run as writes. One out-of-range entry rejects the
                // whole batch before anything runs.
                if (model.sqlModelList.Where(x => x.sqlType < 1 || x.sqlType > 5).Any())
                {
                    result.Success = false;
                    result.Message = "执行SQL的类型错误，无法识别！";
                    return result;
                }

                // Results are keyed by each statement's id. Writes store an affected-row count and
                // queries store a DataTable. Dictionary.Add throws on a duplicate id, which the
                // executors catch and report as a failure.
                Dictionary<string, object> dataResult = new Dictionary<string, object>(); // 返回接收所有结果
                List<ExecuteCommonModel> executeList = new List<ExecuteCommonModel>();
                List<ExecuteCommonModel> queryList = new List<ExecuteCommonModel>();
                StringBuilder errorMsg = new StringBuilder();

                // 模板处理
                model.sqlModelList.ForEach(sqlModel =>
                {
                    string sql = sqlModel.sqlTemplate;

                    List<CustomDbParameter[]> paraList = new List<CustomDbParameter[]>();
                    // Lookbehind and lookahead capture just the name between "#{" and "}", so
                    // "#{name}" yields "name"; a name used twice yields two matches.
                    var parameterMatchArray = Regex.Matches(sql, "(?<=#{).*?(?=})");
                    if (parameterMatchArray?.Count > 0)
                    {
                        // insert只取第一个行模式，其他无效
                        if (sqlModel.sqlType == 1)
                        {
                            // Captures everything after "values", provided a ")" comes earlier,
                            // which is the row tuple. For "insert into t (a,b) values (#{a},#{b})"
                            // it yields " (#{a},#{b})". "values" must be lowercase to match.
                            var matchValues = Regex.Match(sql, "(?<=\\).*values).*$");
                            if (matchValues != null && matchValues.Success == true)
                            {
                                List<CustomDbParameter> parameterList = new List<CustomDbParameter>();
                                for (int i = 0; i < sqlModel.paramList.Count; i++)
                                {
                                    if (i != 0)
                                    {
                                        // Each row after the first appends another copy of the
                                        // original tuple, still holding #{...} placeholders, and
                                        // the replace loop below then renames those to that row's
                                        // suffix. Two rows produce "values (@a_0,@b_0),
                                        // (@a_1,@b_1)".
                                        sql += string.Format(",{0}", matchValues);
                                    }

                                    var paramDict = sqlModel.paramList[i];
                                    foreach (var p in parameterMatchArray)
                                    {
                                        var key = p.ToString();
                                        sql = sql.Replace("#{" + key + "}",
                                            $"@{key}_{i}");
                                        if (paramDict.ContainsKey(key))
                                        {
                                            var value = paramDict[key];
                                            parameterList.Add(new CustomDbParameter($"{key}_{i}", value));
                                        }
                                        else
                                        {
                                            // A key missing from a row still gets a parameter, set
                                            // to null, so every placeholder in the text is bound.
                                            parameterList.Add(new CustomDbParameter($"{key}_{i}", null));
                                        }
                                    }
                                }

                                // All rows' parameters go into one array, so the bulk insert runs
                                // once. With an empty paramList, the placeholders stay unrewritten
                                // and an empty array is added.
                                paraList.Add(parameterList.ToArray());
                            }
                            else
                            {
                                // The error is only recorded here; because errorMsg is checked
                                // before execution, no statement in the batch runs.
                                errorMsg.Append("处理insert bulksql模板失败：" + sqlModel.sqlTemplate + "；");
                            }
                        }
                        else
                        {
                            // 仅第一个有
                            bool isFirst = true;

                            // select/update/delete都支持多条件
                            sqlModel.paramList.ForEach(paramDict =>
                            {
                                var parameterList = new List<CustomDbParameter>();
                                foreach (var p in parameterMatchArray)
                                {
                                    var key = p.ToString();
                                    if (paramDict.ContainsKey(key))
                                    {
                                        var value = paramDict[key];
                                        if (isFirst)
                                        {
                                            string sqlVal = "@" + key;
                                            // An array value expands into a list of parameters,
                                            // e.g. ids ["a","b","c"] becomes "@ids_0, @ids_1,
                                            // @ids_2", which suits IN (#{ids}).
                                            if (value?.GetType() == typeof(Newtonsoft.Json.Linq.JArray))
                                            {
                                                List<string> tmpParam =
                                                    ConvertUtil.DeserializeJsonToObject<List<string>>(
                                                        value.ToString());
                                                var stringBuilder = new StringBuilder();
                                                for (int i = 0; i < tmpParam.Count; i++)
                                                {
                                                    stringBuilder.Append($"@{key}_{i}");
                                                    if (i != tmpParam.Count - 1)
                                                    {
                                                        stringBuilder.Append(", ");
                                                    }
                                                }

                                                sqlVal = stringBuilder.ToString();
                                            }

                                            sql = sql.Replace("#{" + key + "}", sqlVal);
                                        }

                                        if (value?.GetType() == typeof(Newtonsoft.Json.Linq.JArray))
                                        {
                                            List<string> tmpParam =
                                                ConvertUtil.DeserializeJsonToObject<List<string>>(
                                                    value.ToString());
                                            for (int i = 0; i < tmpParam.Count; i++)
                                            {
                                                parameterList.Add(new CustomDbParameter($"{key}_{i}", tmpParam[i]));
                                            }
                                        }
                                        else
                                        {
                                            parameterList.Add(new CustomDbParameter(key, value));
                                        }
                                    }
                                    else
                                    {
                                        if (isFirst)
                                        {
                                            sql = sql.Replace("#{" + key + "}", "@" + key);
                                        }

                                        parameterList.Add(new CustomDbParameter(key, null));
                                    }
                                }

                                // Each row yields its own parameter array, so the statement later
                                // runs once per row. With no placeholders or an empty paramList,
                                // paraList stays empty and the statement runs once without
                                // parameters.
                                paraList.Add(parameterList.ToArray());

                                isFirst = false;
                            });
                        }
                    }

                    if (sqlModel.sqlType == 5)
                    {
                        queryList.Add(new ExecuteCommonModel
                        {
                            id = sqlModel.id,
                            sql = sql,
                            paramList = paraList
                        });
                    }
                    else
                    {
                        executeList.Add(new ExecuteCommonModel
                        {
                            id = sqlModel.id,
                            sql = sql,
                            paramList = paraList
                        });
                    }
                });

                if (errorMsg.Length > 0)
                {
                    result.Success = false;
                    result.Message = errorMsg.ToString();
                }
                else
                {
                    // Writes run before queries, so queries in the same batch read data as the
                    // writes left it. A write failure does not stop the queries, and a query
                    // failure message replaces an earlier write message.
                    string ex = ExecuteInsertOrUpdate(model, dataResult, executeList);
                    if (!string.IsNullOrEmpty(ex))
                    {
                        result.Success = false;
                        result.Message = "sql执行失败：" + ex.Replace("/n", "") + "！";
                    }

                    ex = ExecuteQuery(dataResult, queryList);
                    if (!string.IsNullOrEmpty(ex))
                    {
                        result.Success = false;
                        result.Message = "sql执行失败：" + ex.Replace("/n", "") + "！";
                    }

                    // dataResult is returned even after a failure and then holds only the ids that
                    // completed before it.
                    result.InnerData = dataResult;
                }
            }
            else
            {
                result.Success = false;
                result.Message = "执行的SQL集合为空！";
            }

            return result;
        }

        private string ExecuteQuery(Dictionary<string, object> dataResult, List<ExecuteCommonModel> queryList)
        {
            if (queryList.Count > 0)
            {
                // One client serves every query in the list and is disposed in the finally block.
                SqlClient sqlClient = new SqlClient(new ConnectionConfig
                {
                    ConnectionString = InsuranceContext.Instance.InsuranceSetting.DatabaseConnectionString,
                    DbType = DatabaseType.MySql
                });
                try
                {
                    foreach (var executeSql in queryList)
                    {
                        try
                        {
                            var dtAll = new DataTable("data");

                            // Each parameter array runs the query separately, and the rows are
                            // merged into a single DataTable named "data". Without parameter
                            // arrays, the query runs once.
                            if (executeSql.paramList.Count > 0)
                            {
                                executeSql.paramList.ForEach(para =>
                                {
                                    dtAll.Merge(sqlClient.DbContext.Ado.GetDataTable(executeSql.sql, para));
                                });
                            }
                            else
                            {
                                dtAll.Merge(sqlClient.DbContext.Ado.GetDataTable(executeSql.sql));
                            }

                            dataResult.Add(executeSql.id, dtAll);
                        }
                        catch (Exception ex)
                        {
                            _logger.Error(
                                $"执行查询脚本失败！" + ex.Message + "，" + ex.StackTrace + "，" +
                                JsonConvert.SerializeObject(queryList));
                            // The first failing query logs the whole query list and returns its
                            // message; later queries are skipped, and earlier results stay in
                            // dataResult.
                            return ex.Message;
                        }
                    }
                }
                finally
                {
                    sqlClient?.Dispose();
                }
            }

            return string.Empty;
        }

        private string ExecuteInsertOrUpdate(H5SqlModel model, Dictionary<string, object> dataResult,
            List<ExecuteCommonModel> executeList)
        {
            if (executeList.Count > 0)
            {
                // Write batches from concurrent callers are serialized on the static lock, so
                // their statements do not interleave.
                lock (syncLock)
                {
                    SqlClient sqlClient = new SqlClient(new ConnectionConfig
                    {
                        ConnectionString = InsuranceContext.Instance.InsuranceSetting.DatabaseConnectionString,
                        DbType = DatabaseType.MySql
                    });
                    try
                    {
                        executeList.ForEach(executeSql =>
                        {
                            // A statement without parameter arrays runs once as is; otherwise it
                            // runs once per array, and the affected counts are summed. For
                            // example, an update with three rows each touching one record stores
                            // 3.
                            int executeResult = executeSql.paramList.Count == 0 ? sqlClient.DbContext.Ado.ExecuteCommand(executeSql.sql) : 0;
                            executeSql.paramList.ForEach(para =>
                            {
                                executeResult +=
                                    sqlClient.DbContext.Ado.ExecuteCommand(executeSql.sql, para);
                            });

                            dataResult.Add(executeSql.id, executeResult);
                        });
                    }
                    catch (Exception ex)
                    {
                        // The first exception stops the remaining writes, logs the whole list and
                        // returns the message; statements that already ran keep their counts in
                        // dataResult.
                        _logger.Error(
                            $"执行修改脚本失败！" + ex.Message + "，" + ex.StackTrace + "，" +
                            JsonConvert.SerializeObject(executeList));
                        return ex.Message;
                    }
                    finally
                    {
                        sqlClient?.Dispose();
                    }
                }
            }

            return string.Empty;
        }
    }
}
