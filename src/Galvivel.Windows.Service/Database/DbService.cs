/*
 * Keeps the application's local SQLite store behind one lazily created instance. The constructor
 * picks a database file by client type and environment, creates it if absent, creates every table
 * with IF NOT EXISTS and then patches older schemas. Each public method builds its own client
 * through GetSqliteClient and runs one parameterised statement or a short loop. Most methods turn
 * an exception into false, an empty result or null instead of throwing. Writes that take the
 * static Locker are serialised against each other and against instance creation.
 */
using Galvivel.DataAccess;
using Galvivel.DataAccess.Entities;
using Galvivel.DataAccess.Enum;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.DataAccess;
using Galvivel.Windows.DataAccess.Entities;
using Galvivel.Windows.Models;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.Models.ApiModels.MiddlePlatform;
using Galvivel.Windows.Models.Database;
using Galvivel.Windows.Service;
using Galvivel.Windows.Service.Services;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace Galvivel.Windows.Service.Database
{
    public class DbService
    {
        /// <summary>
        /// Most catch blocks write the message and stack trace here before returning their fallback
        /// value.
        /// </summary>
        NLog.ILogger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Stays null until the first GetInstance call; after that it is never replaced.
        /// </summary>
        private static DbService _uniqueInstance;
        /// <summary>
        /// GetInstance uses this lock to guard construction, and many write methods hold it around
        /// their statements so those writes do not interleave within the process. Reads and some
        /// writes, such as SaveCustomSettings, ClearH5Cache, ClearOfflineData and the behaviour
        /// inserts other than SaveBehaviorReport, run without it.
        /// </summary>
        private static readonly object Locker = new object();
        /// <summary>
        /// Fixed once in the constructor, then read by ConnectionString and by the error hints in
        /// GetSqliteClient.
        /// </summary>
        private string _databaseFile = String.Empty;

        /// <summary>
        /// Private, so instances come only from GetInstance. Every failure inside is logged and
        /// swallowed, so construction completes even when the file or tables could not be made.
        /// Later calls then report the problem through their own catch blocks.
        /// </summary>
        private DbService()
        {
            try
            {
                // The default path is <app dir>\DbFiles[\LonchDevelopment]\<exe name>_enc.db.
                // Outside Development the middle segment is an empty string, which Path.Combine
                // skips, so App.exe uses DbFiles\App_enc.db. Replace removes every ".exe" in the
                // name and is case-sensitive.
                _databaseFile = Path.Combine(CommonUtils.GetApplicationDirectory(), "DbFiles",
                    (AppBaseConfig.Instance.Environment == SystemEnvironmentName.Development ? "LonchDevelopment" : ""),
                    $"{AppBaseConfig.Instance.ExeName.Replace(".exe", "")}_enc.db");

                // These two client types override the default with fixed file names directly under
                // DbFiles and ignore the environment, so their development and production runs use
                // the same file name.
                if (AppBaseConfig.Instance.ClientType == AppClientType.ExchangeServer)
                {
                    _databaseFile = Path.Combine(CommonUtils.GetApplicationDirectory(), "DbFiles", "DataBridge.db");
                }
                else if (AppBaseConfig.Instance.ClientType == AppClientType.CloudConsultingRoom)
                {
                    _databaseFile = Path.Combine(CommonUtils.GetApplicationDirectory(), "DbFiles", "CloudConsultingRoom.db");
                }

                // The FileInfo is used only to get the directory part of the chosen path.
                FileInfo fileInfo = new FileInfo(_databaseFile);

                // Creates DbFiles, plus LonchDevelopment in development, before SQLite is asked to
                // create the file, because the file cannot be created in a missing directory.
                if (!Directory.Exists(fileInfo.DirectoryName))
                    Directory.CreateDirectory(fileInfo.DirectoryName);

                // SQLiteConnection.CreateFile writes an empty file. An existing file is left
                // alone, so stored data survives restarts.
                if (!File.Exists(_databaseFile))
                    SQLiteConnection.CreateFile(_databaseFile);

                // The tables must exist before CheckTableScheme runs, because that step reads the
                // live table and column lists. On a new file this pass creates every table in its
                // current layout; on an existing file it only adds tables that are missing.
                CreateAppDb();

                CheckTableScheme();
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// Patches what CREATE TABLE IF NOT EXISTS cannot change: that statement skips a table
        /// already present, so an app_cache built with an older layout would keep lacking
        /// is_remain. It adds is_remain when missing and creates usertoken when it is not in the
        /// table list. Each step uses its own client and logs its own failure, so one failed step
        /// does not stop the other.
        /// </summary>
        private void CheckTableScheme()
        {
            //check column scheme changed
            var lstTables = QueryDatabaseTables();
            // Pairs each table with its column list, which opens one extra client per table. The
            // second Select projects the same two fields again, so tbl.table and tbl.columns are
            // simply the table and its columns.
            foreach (var tbl in lstTables.Select((table) => new
            {
                table = table,
                columns = QueryTableColumns(table.name)
            }).Select((@t) => new
            {
                table = @t.table,
                columns = @t.columns
            }))
            {
                var tableInfo = tbl.table;
                var columnInfos = tbl.columns;
                // Only app_cache gets a column check; the column lists of other tables are fetched
                // but not inspected.
                if (tableInfo.name == "app_cache")
                {
                    var hasColumn = columnInfos.Exists((x) => x.name == "is_remain");

                    if (!hasColumn)
                    {
                        // Rows already in the table get is_remain 0, so after the upgrade every
                        // earlier cache entry can be removed by ClearCache.
                        string sql = "alter table app_cache add column is_remain integer default 0;";
                        try
                        {
                            using (var connection = GetSqliteClient())
                            {
                                connection.ExecuteSql(sql);
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex.Message + ex.StackTrace);
                        }
                    }
                }
            }

            // If QueryDatabaseTables failed and returned an empty list, this branch still runs; IF
            // NOT EXISTS makes it harmless when usertoken is in fact present.
            if (!lstTables.Exists((s) => s.name == "usertoken"))
            {
                try
                {
                    using (var connection = GetSqliteClient())
                    {
                        string sql = @"CREATE TABLE IF NOT EXISTS usertoken (id text NOT NULL,  token TEXT,  expired_time TEXT,  PRIMARY KEY (id));";
                        connection.ExecuteSql(sql);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Reads table rows from sqlite_master. The result includes sqlite_sequence, which SQLite
        /// creates because app_acceleration_algorithm1 uses AUTOINCREMENT. A failure returns an
        /// empty list instead of throwing.
        /// </summary>
        private List<TableNameEntity> QueryDatabaseTables()
        {
            List<TableNameEntity> tables = new List<TableNameEntity>();

            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = "select type,name,tbl_name,rootpage from sqlite_master where type='table'";
                    tables = connection.GetListBySql<TableNameEntity>(sql);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ex.StackTrace);
            }

            return tables;
        }

        private List<ColumnNameEntity> QueryTableColumns(string tableName)
        {
            List<ColumnNameEntity> columns = new List<ColumnNameEntity>();

            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = "PRAGMA  table_info  ('" + tableName?.Replace("'", "''") + "') ";
                    columns = connection.GetListBySql<ColumnNameEntity>(sql);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ex.StackTrace);
            }

            return columns;
        }

        /// <summary>
        /// Drops appversion and rebuilds it with the same layout CreateAppDb uses, which discards
        /// every stored version row. Both steps run on one client; if the create fails after the
        /// drop, the table stays missing.
        /// </summary>
        private void ReCreateAppVersionTable()
        {
            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = "drop table  IF EXISTS appversion";
                    connection.ExecuteSql(sql);

                    sql = @"CREATE TABLE IF NOT EXISTS appversion (software_id text NOT NULL,  software_name TEXT,  app_package_name TEXT,  webapp_url TEXT,  zip_path TEXT,  version TEXT,  version_id text,  force_update integer,  file_hash_code TEXT,  using_online_url integer,  current_version integer,  local_path TEXT,  PRIMARY KEY (software_id));";
                    connection.ExecuteSql(sql);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds one batch of CREATE TABLE IF NOT EXISTS statements and runs it in a single
        /// ExecuteSql call. Existing tables keep their rows and their columns are never altered,
        /// which is why column additions go through CheckTableScheme. A failure is logged and is
        /// not retried until a new instance is built.
        /// </summary>
        private void CreateAppDb()
        {
            try
            {
                string sql = String.Empty;
                using (var connection = GetSqliteClient())
                {
                    // software_id is the key, so SaveVersion's REPLACE keeps one row per software.
                    string sqlVersion = @"CREATE TABLE IF NOT EXISTS appversion (software_id text NOT NULL,  software_name TEXT,  app_package_name TEXT,  webapp_url TEXT,  zip_path TEXT,  version TEXT,  version_id text,  force_update integer,  file_hash_code TEXT,  using_online_url integer,  current_version integer,  local_path TEXT,  PRIMARY KEY (software_id));";

                    // userName is the key. The login save paths delete all rows first, so the
                    // table holds at most one remembered user.
                    string sqlUser = @"CREATE TABLE IF NOT EXISTS userinfo(userName text not null,password text,  PRIMARY KEY (userName));";

                    //message
                    string sqlMsg = "CREATE TABLE IF NOT EXISTS immessage( message_unique_id integer,message_sender varchar(50),message_conv_id varchar(100),message_conv_type integer,message_status integer,message_server_time integer, message_rand integer,message_priority integer,message_platform integer,message_is_read integer,message_is_peer_read integer,message_is_online_msg integer,message_is_from_self integer,message_custom_str text,message_custom_int integer,json_string text,login_user text,PRIMARY KEY (message_unique_id));";
                    //conversation
                    string sqlConv = "CREATE TABLE IF NOT EXISTS imconversation( conv_id varchar(50),conv_active_time integer,conv_is_has_draft integer,conv_is_has_lastmsg integer, conv_owner integer,conv_type integer, conv_unread_num integer ,json_string text,login_user text,PRIMARY KEY (conv_id)); ";
                    //BehaviorReport
                    string sqlBehaviorReport = @"CREATE TABLE IF NOT EXISTS behaviorreport( behavior text,report_date integer,caid text,from_type text); ";

                    string sqlxPathLogin = @"CREATE TABLE IF NOT EXISTS qrcodelogin(code text,name text,login_url text,environment text,PRIMARY KEY (code));";

                    //CustomSetting
                    string sqlCustomSetting = @"CREATE TABLE IF NOT EXISTS customSetting(code text,value text, PRIMARY KEY (code));";

                    //AccelerationTestDetail
                    string sqlAccelerationTestDetail = @"CREATE TABLE IF NOT EXISTS app_acceleration_test_detail(id text NOT NULL, ip text,report_time datetime,link_id text,api_id text,param_value integer,  net_type INTEGER,loss_reate REAL,respose_time INTEGER,tranfer_time INTEGER,is_success INTEGER,PRIMARY KEY (id));";
                    // Because this table uses AUTOINCREMENT, SQLite keeps a sqlite_sequence table,
                    // which then shows up in QueryDatabaseTables.
                    string sqlAccelerationAlgorithm1 = @"CREATE TABLE IF NOT EXISTS  app_acceleration_algorithm1 (id integer NOT NULL PRIMARY KEY AUTOINCREMENT,  link_id test,  ranking_sum integer,  test_date integer);";
                    string sqlAppAcceleration = @"CREATE TABLE IF NOT EXISTS app_acceleration_link(id text, acceleration_link_url text, remark text, primary key (id));";

                    string sqlUserNewProtocal = @"CREATE TABLE IF NOT EXISTS usenewprotocal( use_new_protocal integer );";

                    string sqlBridgeProtocol = @"CREATE TABLE IF NOT EXISTS bridgeprotocoldata( sn varchar(50),command varchar(50),bp text );";

                    string sqlApiResponse = @"CREATE TABLE IF NOT EXISTS apiresponse( url text,create_time integer,response_time integer, success integer,create_date integer );";

                    string sqlShortVideo = @"CREATE TABLE IF NOT EXISTS short_video(video_id text,start_time integer,end_time integer,is_forward integer,is_leave_active integer,leave_video_time integer,report_date integer );";

                    // app_cache is created with only key and value. The is_remain column that
                    // SaveCache and ClearCache use is added afterwards by CheckTableScheme, so
                    // that migration has to keep running after this batch.
                    string sqlAppCache = @"CREATE TABLE IF NOT EXISTS app_cache(key text,value text, PRIMARY KEY (key));";

                    // Holds one row of key material per application id; SaveSecretKey writes it
                    // with REPLACE and QuerySecretKey reads it.
                    string sqlSecretInfo = @"CREATE TABLE IF NOT EXISTS app_secretinfo(id text not null,rsa_public_key text ,aes_key text,  PRIMARY KEY (id));";

                    string sqlExchangeConnectionConfig = @"CREATE TABLE if not exists conn_item(id text NOT NULL ,client_id text NOT NULL  ,is_remote boolean ,db_connstr text  ,db_provider integer NOT NULL ,primary key (id));";
                    string sqlExchangeServerLog = @"CREATE TABLE if not exists sys_log(id text NOT NULL ,log_level text NOT NULL  ,create_time datetime NOT NULL  ,message text NULL  ,primary key (id)  );";
                    string sqlExchangeSyncConfig = @"CREATE TABLE if not exists sync_item(id text NOT NULL ,name text NOT NULL  ,sync_time datetime NOT NULL  ,desc text NULL  ,sync_direction text NOT NULL  ,is_enable boolean NOT NULL  ,interval integer NOT NULL  ,pre_sql text NULL  ,final_sql text NULL  ,update_sql text NULL  ,children_string text NOT NULL   ,primary key (id)  );";

                    //中台产品管理
                    string sqlProductInfo = @"CREATE TABLE IF NOT EXISTS productinfo(id text not null,appClientCode text,productName text,productImage text,productType text,remark text,gateWayUrl text,homeSourcePackageId text,homeIndexUrl text,needLogin integer,usingOnlineUrl integer,webUrl text,orderNo integer,  PRIMARY KEY (id));";

                    //离线登录
                    string sqlOfflineLogin = @"CREATE TABLE IF NOT EXISTS offline_data (value text NOT NULL);";

                    // Every statement ends in a semicolon, so plain concatenation yields a valid
                    // statement list. A new table has to be added both as a string and to this
                    // list, or it is never created.
                    foreach (string s in new List<string> { sqlVersion, sqlUser, sqlMsg, sqlConv, sqlBehaviorReport, sqlxPathLogin, sqlCustomSetting, sqlAccelerationTestDetail, sqlAccelerationAlgorithm1, sqlAppAcceleration, sqlUserNewProtocal, sqlBridgeProtocol, sqlApiResponse, sqlShortVideo, sqlAppCache, sqlSecretInfo, sqlExchangeConnectionConfig, sqlExchangeServerLog, sqlExchangeSyncConfig, sqlProductInfo, sqlOfflineLogin })
                        sql += s;
                    connection.ExecuteSql(sql);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, ex.Message);
            }
        }

        /// <summary>
        /// Locker is taken on every call, not only the first, so two threads cannot both run the
        /// constructor. Because the constructor catches its own exceptions, a failed setup still
        /// yields the cached instance.
        /// </summary>
        public static DbService GetInstance()
        {
            lock (Locker)
            {
                if (_uniqueInstance == null)
                {
                    _uniqueInstance = new DbService();
                }
            }
            return _uniqueInstance;
        }

        /// <summary>
        /// 清空数据库
        /// </summary>
        public void EmptyDatabase()
        {
            try
            {
                string sql = String.Empty;
                using (var conn = GetSqliteClient())
                {
                    // Drops the listed tables in one batch and does not recreate them. CreateAppDb
                    // runs only from the constructor, so in this process the dropped tables stay
                    // missing and calls that use them fall into their catch paths. Tables not in
                    // the list, such as app_cache, app_secretinfo, short_video and usertoken, keep
                    // their data.
                    foreach (string s in new List<string>() {
                        $"DROP TABLE IF EXISTS appversion;",
                        $"DROP TABLE IF EXISTS userinfo;",
                        $"DROP TABLE IF EXISTS immessage;",
                        $"DROP TABLE IF EXISTS imconversation;",
                        $"DROP TABLE IF EXISTS behaviorreportv2;",
                        $"DROP TABLE IF EXISTS qrcodexpath;",
                        $"DROP TABLE IF EXISTS qrcodelogin;",
                        $"DROP TABLE IF EXISTS customSetting;",
                        $"DROP TABLE IF EXISTS app_acceleration_test_detail;",
                        $"DROP TABLE IF EXISTS bridgeprotocoldata;",
                        $"DROP TABLE IF EXISTS apiresponse;",
                        $"DROP TABLE IF EXISTS conn_item;",
                        $"DROP TABLE IF EXISTS sys_log;",
                        $"DROP TABLE IF EXISTS sync_item;",
                        $"DROP TABLE IF EXISTS productinfo;",
                        $"DROP TABLE IF EXISTS offline_data;"
                    }
)
                        sql += s;
                    conn.ExecuteSql(sql);
                }

            }
            catch (Exception ex)
            {
                UploadErrorLog("EmptyDatabase", "", ex.Message + ex.StackTrace);
                logger.Error(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 保存登录信息
        /// </summary>
        /// <param name="model"></param>
        internal void SaveLoginInfo(LoginInput model)
        {

        }

        /// <summary>
        /// The Password setting makes System.Data.SQLite open the file as an encrypted database, so
        /// every open of this file has to use this same string. Each client from GetSqliteClient
        /// does.
        /// </summary>
        public string ConnectionString => $"Data Source={_databaseFile}; Version=3;Password=DB_PASSWORD_PLACEHOLDER;";

        /// <summary>
        /// Builds a fresh client per call with IsAutoCloseConnection set, so no long-lived
        /// connection is shared and callers wrap each client in using. If building the client
        /// throws, the rethrown exception carries hints before the original message: one when the
        /// file is missing, one when the process is not an administrator, or both.
        /// </summary>
        protected SqlClient GetSqliteClient(bool open = true)
        {
            try
            {
                ConnectionConfig cc = new ConnectionConfig()
                {
                    IsAutoCloseConnection = true,
                    DbType = DatabaseType.Sqlite,
                    ConnectionString = ConnectionString
                };

                SqlClient client = new SqlClient(cc);

                return client;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ex.StackTrace);

                string err = String.Empty;
                // The hints ask the user to restart the app when the file is missing and to run it
                // as administrator when rights are lacking. They are concatenated in that order.
                if (!File.Exists(this._databaseFile))
                {
                    err += "数据文件不存在，请重启App！";
                }
                if (!CheckIfAdmin())
                {
                    err += "无权限，请使用管理员打开App！";
                }
                throw new Exception(err + ex.Message);
            }
        }

        /// <summary>
        /// True only when the current Windows token is in the built-in Administrators role. Under
        /// UAC, a process running from an admin account without elevation gets false.
        /// </summary>
        private static bool CheckIfAdmin()
        {
            var id = System.Security.Principal.WindowsIdentity.GetCurrent();
            var principal = new System.Security.Principal.WindowsPrincipal(id);
            return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }

        public List<ToolbarVersionViewModel> QueryLocalVersions(string appCode = "")
        {
            List<ToolbarVersionViewModel> versions = new List<ToolbarVersionViewModel>();
            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = String.Empty;
                    List<CustomDbParameter> lstParames = new List<CustomDbParameter>();

                    if (string.IsNullOrEmpty(appCode))
                        sql = "select distinct software_id,version_id current_version_id from appversion";
                    else
                    {
                        sql = "select software_id,version_id current_version_id from appversion where app_code=@appCode";
                        lstParames.Add(new CustomDbParameter("@appCode", appCode));
                    }
                    var res = connection.GetListBySql<ToolbarVersionViewModel>(sql, lstParames);
                    return res;
                }
            }
            catch (Exception)
            {

            }
            return versions;
        }

        /// <summary>
        /// Maps customSetting rows to code → value. The SQL renames value to name because
        /// KeyValuePairViewModel carries code and name. code is the primary key, so Add never meets
        /// a duplicate. A failure returns an empty dictionary.
        /// </summary>
        public Dictionary<string, dynamic> QueryCustomSettings()
        {
            Dictionary<string, dynamic> data = new Dictionary<string, dynamic>();
            try
            {
                using (var connection = GetSqliteClient())
                {

                    string sql = "select code,value name from customSetting";

                    var result = connection.GetListBySql<KeyValuePairViewModel>(sql);
                    foreach (var o in result)
                    {
                        data.Add(o.code, o.name);
                    }
                }
            }
            catch (Exception)
            {

            }
            return data;
        }

        /// <summary>
        /// version is a TEXT column, so the descending order compares strings: "9.0" comes before
        /// "10.0" because '9' is greater than '1'. A failure returns an empty list.
        /// </summary>
        public List<UserH5UpdateSettingModel> GetLocalVersions()
        {
            List<UserH5UpdateSettingModel> versions = new List<UserH5UpdateSettingModel>();
            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = "select * from appversion order by version desc";

                    var res = connection.GetListBySql<UserH5UpdateSettingModel>(sql);
                    return res;

                }
            }
            catch (Exception)
            {
            }

            return versions;
        }

        /// <summary>
        /// REPLACE on the software_id key deletes any existing row and inserts a new one, so
        /// current_version, which is not listed, becomes NULL on every save. The client is created
        /// outside the try: a failure in GetSqliteClient reaches the caller as an exception, while
        /// a failing statement returns false.
        /// </summary>
        public bool SaveVersion(UserH5UpdateSettingModel model)
        {
            SQLiteTransaction tran = null;

            using (var connection = GetSqliteClient())
            {
                try
                {
                    lock (Locker)
                    {
                        string sql = @"replace into appversion(version_id,software_id,software_name,app_package_name,webapp_url ,zip_path,version,force_update,file_hash_code,using_online_url,local_path )
                        values(@version_id,@software_id,@software_name,@app_package_name,@webapp_url,@zip_path,@version,@force_update,@file_hash_code,@using_online_url,@local_path )";
                        List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                        {
                            new CustomDbParameter("@version_id",model.version_id),
                            new CustomDbParameter("@software_id",model.software_id),
                            new CustomDbParameter("@software_name",model.software_name),
                            new CustomDbParameter("@app_package_name",model.app_package_name),
                            new CustomDbParameter("@webapp_url",model.webapp_url),
                            new CustomDbParameter("@zip_path",model.zip_path),
                            new CustomDbParameter("@version",model.version),
                            new CustomDbParameter("@force_update",model.force_update),
                            new CustomDbParameter("@file_hash_code",model.file_hash_code),
                            new CustomDbParameter("@using_online_url",model.using_online_url),
                            new CustomDbParameter("@local_path",model.local_path),
                        };
                        connection.ExecuteSql(sql, lstParames);
                    }
                    return true;
                }
                catch (Exception)
                {
                    tran?.Rollback();
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the first userinfo row with its password decrypted by EncriptUtil.DesDecrypt,
        /// using the same key the save methods encrypt with. Returns null when no user is
        /// remembered or when the read fails.
        /// </summary>
        public LoginInput QueryLoginUser()
        {
            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = String.Format($"select userName,password from userinfo");
                    var res = connection.GetListBySql<LoginInput>(sql).FirstOrDefault();
                    if (res != null)
                    {
                        res.password = EncriptUtil.DesDecrypt(res.password, "DES_KEY_PLACEHOLDER");
                    }
                    return res;

                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ex.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Clears userinfo first, so at most one user is stored; with rememberMe false the call
        /// only forgets the stored user. The delete and the insert are separate statements, so a
        /// failed insert still leaves the table empty and returns false.
        /// </summary>
        public bool SaveUserLogin(string userName, string password, bool rememberMe)
        {
            try
            {
                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        string sql = String.Format($"delete from userinfo;");
                        connection.ExecuteSql(sql);

                        if (rememberMe)
                        {
                            var encPwd = EncriptUtil.DesEncrypt(password, "DES_KEY_PLACEHOLDER");
                            sql = String.Format($"insert into userinfo(userName,password)values(@userName,@password);");
                            List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                        {
                            new CustomDbParameter("@userName",userName),
                            new CustomDbParameter("@password",encPwd)
                        };
                            connection.ExecuteSql(sql, lstParames);
                        }

                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ex.StackTrace);

            }
            return false;
        }

        /// <summary>
        /// 保存行为日志
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool SaveBehaviorReport(BehaviorInput model)
        {
            // Each behaviorreport row holds a JSON payload, the day and a from_type code. Code "1"
            // comes from here and is read by QueryH5Behavior, "2" from SaveLoginBehaviorReport for
            // QueryUserBehavior, "3" from SaveApiRequestBehaviors for QueryApiRequstBehavors. The
            // day is local time as yyyyMMdd; report_date has integer affinity, so SQLite stores it
            // as an eight-digit integer and the later date comparisons are numeric.
            string time = DateTime.Now.ToString("yyyyMMdd");
            string json = ConvertUtil.SerializeObject(model);
            try
            {

                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        string sql = @"insert into behaviorreport(behavior,report_date,caid,from_type)values(@behavior,@report_date,@caid,@from_type);";
                        List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                        {
                            new CustomDbParameter("@report_date", time),
                            new CustomDbParameter("@behavior", json),
                            new CustomDbParameter("@caid", ""),
                            new CustomDbParameter("@from_type", "1")
                        };
                        connection.ExecuteSql(sql, lstParames);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 保存登录相关行为日志
        /// </summary>
        /// <param name="loginType"></param>
        public void SaveLoginBehaviorReport(string loginType)
        {
            try
            {
                string time = DateTime.Now.ToString("yyyyMMdd");
                // The sender is the logged-in user's caId, or null when no user info is loaded;
                // the null-conditional keeps a report made without a user from throwing.
                string json = ConvertUtil.SerializeObject(new AppBehaviorInput()
                {
                    operation = loginType,
                    sender = AppBaseConfig.Instance.UserInfo?.caId,
                });
                using (var connection = GetSqliteClient())
                {
                    // caid and from_type are SQL literals here; '2' is the code QueryUserBehavior
                    // selects.
                    string sql = @"insert into behaviorreport(behavior,report_date,caid,from_type)values(@behavior,@report_date,'','2');";
                    List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                       {
                           new CustomDbParameter("@report_date", time),
                           new CustomDbParameter("@behavior", json),
                       };
                    connection.ExecuteSql(sql, lstParames);

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 批量插入app用户行为数据
        /// </summary>
        /// <param name="reportBehaviors"></param>
        public void SaveAppBehaviors(List<AppBehaviorInput> reportBehaviors)
        {
            // Inserts one row per item on a single client, with no transaction and no Locker. A
            // failure stops the loop, keeps the rows already written and is swallowed, as is a
            // null list. from_type comes from each item, so which query returns an item later
            // depends on its fromType matching one of the codes those queries filter on.
            try
            {
                string time = DateTime.Now.ToString("yyyyMMdd");
                using (var connection = GetSqliteClient())
                {
                    foreach (var data in reportBehaviors)
                    {
                        string sql = "insert into behaviorreport(behavior,report_date,caid,from_type )values(@args,@report_date,'', @from_type ) ";
                        List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                       {
                           new CustomDbParameter("@report_date", time),
                           new CustomDbParameter("@args", Newtonsoft.Json.JsonConvert.SerializeObject(data)),
                           new CustomDbParameter("@from_type",data.fromType)
                       };
                        connection.ExecuteSql(sql, lstParames);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 批量插入app接口请求日志
        /// </summary>
        /// <param name="reportBehaviors"></param>
        public void SaveApiRequestBehaviors(ApiRequestBehaviorInput reportBehaviors)
        {
            try
            {
                string time = DateTime.Now.ToString("yyyyMMdd");
                using (var connection = GetSqliteClient())
                {
                    // The whole input is stored as one JSON row with from_type "3", the code
                    // QueryApiRequstBehavors reads back.
                    string sql = "insert into behaviorreport(behavior,report_date,caid,from_type )values(@args,@report_date,'', @from_type ) ";
                    List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                       {
                           new CustomDbParameter("@report_date", time),
                           new CustomDbParameter("@args", Newtonsoft.Json.JsonConvert.SerializeObject(reportBehaviors)),
                           new CustomDbParameter("@from_type","3")
                       };
                    connection.ExecuteSql(sql, lstParames);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 查询用户行为数据
        /// </summary>
        /// <param name="now"></param>
        /// <returns></returns>
        public List<AppBehaviorInput> QueryUserBehavior(int now)
        {
            // Selects from_type '2' rows dated on or before now. now must be in the same yyyyMMdd
            // integer form as report_date for the cutoff to mean a day. behavior and report_date
            // are renamed args and time to fit BehaviorViewModel, then each args JSON is turned
            // back into an AppBehaviorInput. The rows stay stored until DeleteBehaviorReportData
            // removes them.
            List<AppBehaviorInput> res = new List<AppBehaviorInput>();
            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = "select behavior args,report_date time  from behaviorreport where from_type='2' and report_date <= @report_date";
                    List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                    {
                        new CustomDbParameter("@report_date",now),
                    };
                    List<BehaviorViewModel> list = connection.GetListBySql<BehaviorViewModel>(sql, lstParames).ToList();
                    res = ConvertStringBehavorToAppBehvior(list);
                    return res;

                }
            }
            catch (Exception)
            {
            }
            return res;
        }

        /// <summary>
        /// Deserialises the args strings in order. An exception on one row ends the loop and
        /// returns only the items converted before it, dropping that row and all later ones. A null
        /// list gives an empty result.
        /// </summary>
        private List<AppBehaviorInput> ConvertStringBehavorToAppBehvior(List<BehaviorViewModel> datas)
        {
            List<AppBehaviorInput> res = new List<AppBehaviorInput>();
            try
            {
                if (datas != null)
                {
                    foreach (var data in datas)
                    {
                        var temp = ConvertUtil.DeserializeJsonToObject<AppBehaviorInput>(data.args);
                        res.Add(temp);
                    }
                }

            }
            catch (Exception)
            {
            }
            return res;
        }
        /// <summary>
        /// Same rule as the AppBehaviorInput conversion above, but each args string becomes an
        /// ApiRequestBehaviorInput.
        /// </summary>
        private List<ApiRequestBehaviorInput> ConvertStringBehavorToApiRequestBehvior(List<BehaviorViewModel> datas)
        {
            List<ApiRequestBehaviorInput> res = new List<ApiRequestBehaviorInput>();
            try
            {
                if (datas != null)
                {
                    foreach (var data in datas)
                    {
                        var temp = ConvertUtil.DeserializeJsonToObject<ApiRequestBehaviorInput>(data.args);
                        res.Add(temp);
                    }
                }

            }
            catch (Exception)
            {
            }
            return res;
        }

        /// <summary>
        /// 查询用户行为数据
        /// </summary>
        /// <param name="now"></param>
        /// <returns></returns>
        public List<BehaviorViewModel> QueryH5Behavior(int now)
        {
            // Returns the from_type '1' rows as they are, with args still JSON text, using the
            // same cutoff rule as QueryUserBehavior.
            List<BehaviorViewModel> res = new List<BehaviorViewModel>();
            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = "select behavior args,report_date time  from behaviorreport where  from_type='1' and  report_date <= @report_date";
                    List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                    {
                        new CustomDbParameter("@report_date",now),
                    };
                    res = connection.GetListBySql<BehaviorViewModel>(sql, lstParames).ToList();
                    return res;
                }
            }
            catch (Exception)
            {
            }
            return res;
        }

        /// <summary>
        /// 查询用户行为数据
        /// </summary>
        /// <param name="now"></param>
        /// <returns></returns>
        public List<ApiRequestBehaviorInput> QueryApiRequstBehavors(int now)
        {
            // Same cutoff rule for from_type '3' rows, which are deserialised into
            // ApiRequestBehaviorInput.
            List<ApiRequestBehaviorInput> res = new List<ApiRequestBehaviorInput>();
            try
            {
                using (var connection = GetSqliteClient())
                {
                    List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                    {
                        new CustomDbParameter("@report_date",now),
                    };
                    string sql = "select behavior args,report_date time  from behaviorreport where  from_type='3' and  report_date <= @report_date";
                    List<BehaviorViewModel> list = connection.GetListBySql<BehaviorViewModel>(sql, lstParames).ToList();
                    res = ConvertStringBehavorToApiRequestBehvior(list);
                    return res;
                }
            }
            catch (Exception)
            {
            }
            return res;
        }

        /// <summary>
        /// 查询短视频布点
        /// </summary>
        /// <param name="now"></param>
        /// <returns></returns>
        public List<ShortVideoBehaviorInput> QueryShortVideos(int now)
        {
            // Uses the same report_date <= now cutoff as the behaviour queries.
            // DeleteShortVideoReportData with the same now removes the rows returned here, plus
            // any matching rows added in between.
            List<ShortVideoBehaviorInput> res = new List<ShortVideoBehaviorInput>();
            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = "select *  from short_video where report_date <= @report_date";
                    List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                    {
                        new CustomDbParameter("@report_date",now),
                    };
                    res = connection.GetListBySql<ShortVideoBehaviorInput>(sql, lstParames).ToList();
                    return res;
                }
            }
            catch (Exception)
            {
            }
            return res;
        }

        /// <summary>
        /// Deletes rows of every from_type up to and including now. A caller that has uploaded only
        /// one kind of row therefore also removes the other kinds with the same cutoff.
        /// </summary>
        public bool DeleteBehaviorReportData(int now)
        {
            try
            {
                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        string sql = @"delete  from behaviorreport where report_date <= @report_date";
                        List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                        {
                            new CustomDbParameter("@report_date",now)
                        };
                        connection.ExecuteSql(sql, lstParames);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Applies the same cutoff as QueryShortVideos to the short_video table, under Locker.
        /// </summary>
        public bool DeleteShortVideoReportData(int now)
        {
            try
            {
                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        string sql = @"delete  from short_video where report_date <= @report_date";
                        List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                        {
                            new CustomDbParameter("@report_date",now)
                        };
                        connection.ExecuteSql(sql, lstParames);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 清理30天前行为日志
        /// </summary>
        /// <returns></returns>
        public bool ClearBehaviorReport()
        {
            try
            {
                using (var connection = GetSqliteClient())
                {
                    // The variable holds only the date 30 days back, as yyyyMMdd. It is inlined
                    // unquoted, so the comparison is numeric. With < that day is kept, so the last
                    // 31 calendar days, today included, survive. This runs without Locker.
                    string sql = DateTime.Now.AddDays(-30).ToString("yyyyMMdd");
                    //保留30天的行为日志
                    var sqlWhere = $"delete from behaviorreport where report_date<{sql} ";
                    connection.ExecuteSql(sqlWhere);
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ex.StackTrace);
                return false;
            }
        }

        private void UploadErrorLog(string eventName, string parameters, string message = "")
        {
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="rsaPublicKey"></param>
        /// <param name="aesKey"></param>
        /// <returns></returns>
        public bool SaveSecretKey(string appId, string rsaPublicKey, string aesKey)
        {
            // REPLACE on the id key keeps one row per appId; a second call for the same appId
            // overwrites both keys.
            try
            {

                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        string sql = String.Format($"replace into app_secretinfo(id,rsa_public_key,aes_key)values(@id,@rsa_public_key,@aes_key);");
                        List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                        {
                            new CustomDbParameter("@id",appId),
                            new CustomDbParameter("@rsa_public_key",rsaPublicKey),
                            new CustomDbParameter("@aes_key",aesKey),
                        };
                        connection.ExecuteSql(sql, lstParames);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 根据appID查询密钥信息
        /// </summary>
        /// <param name="appID"></param>
        /// <returns></returns>
        public Dictionary<string, dynamic> QuerySecretKey(string appID)
        {
            // Returns rsa_public_key and aes_key from the first matching row as dynamic values. id
            // is the primary key, so at most one row matches, and break keeps Add from seeing the
            // same keys twice. No row or an error gives an empty dictionary, so callers have to
            // check that the keys are present.
            Dictionary<string, dynamic> data = new Dictionary<string, dynamic>();
            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = "select * from  app_secretinfo where id=@id";
                    List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                    {
                        new CustomDbParameter("@id", appID),
                    };

                    var result = connection.GetListBySql<dynamic>(sql, lstParames).ToList();
                    if (result.Count > 0)
                    {
                        foreach (var o in result)
                        {
                            data.Add("rsa_public_key", o.rsa_public_key);
                            data.Add("aes_key", o.aes_key);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return data;
        }

        /// <summary>
        /// 自定义设置
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool SaveCustomSettings(Dictionary<string, dynamic> model)
        {
            // Each entry is stored as text through ToString, so QueryCustomSettings returns
            // strings whatever went in: true comes back as "True". There is no transaction or
            // Locker, and a null value throws inside the loop, which logs, returns false and keeps
            // the entries already written. A null model returns true without writing anything.
            try
            {
                using (var connection = GetSqliteClient())
                {
                    if (model != null)
                    {
                        foreach (var data in model)
                        {
                            string sql = @"replace into customSetting(code,value ) values(@code,@value )";
                            List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                        {
                            new CustomDbParameter("@code", data.Key.ToString()),
                            new CustomDbParameter("@value", data.Value.ToString()),
                        };
                            connection.ExecuteSql(sql, lstParames);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 清空本地保存的缓存
        /// </summary>
        /// <returns></returns>
        public bool ClearCache()
        {
            try
            {
                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        // Removes only entries saved with remain false, plus every entry that
                        // existed before the is_remain migration. ClearH5Cache ignores this flag.
                        string sql = $"delete from app_cache where is_remain=0;";
                        connection.ExecuteSql(sql);
                    }
                    return true;
                }
            }

            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 保存本地缓存
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SaveCache(string key, object value, bool remain)
        {
            try
            {
                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        // The remain bool is bound directly. REPLACE on key overwrites both value
                        // and flag, so re-saving a kept entry with remain false makes it clearable
                        // again.
                        string sql = String.Format($"replace into app_cache(key,value,is_remain)values(@key,@value,@isremain);");

                        List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                        {
                            new CustomDbParameter("@key", key),
                            new CustomDbParameter("@value",value),
                            new CustomDbParameter("@isremain",remain),
                        };
                        connection.ExecuteSql(sql, lstParames);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// 根据Key查询本地缓存;如果lstKeys为空则查询全部本地缓存
        /// </summary>
        /// <param name="lstKeys"></param>
        public Dictionary<string, dynamic> QueryCache(List<string> lstKeys)
        {
            // An empty list, or one whose first element is null or empty, selects the whole table.
            // Otherwise the IN list built by SqlUtil.CreateInParameter filters by key. A null list
            // throws inside the try and comes back as an empty dictionary. key is the primary key,
            // so Add meets no duplicates.
            Dictionary<string, dynamic> resultDict = new Dictionary<string, dynamic>();
            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = "select * from  app_cache ";

                    if (lstKeys.Count > 0 && !string.IsNullOrEmpty(lstKeys[0]))
                    {
                        var pars = SqlUtil.CreateInParameter(lstKeys);
                        sql = $"{sql} where key in ({pars})";
                    }

                    var result = connection.GetListBySql<KeyValueCacheModel>(sql).ToList();
                    foreach (var o in result)
                    {
                        resultDict.Add(o.key, o.value);
                    }
                    return resultDict;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ex.StackTrace);
                return resultDict;
            }
        }

        /// <summary>
        /// 根据Key清空本地缓存;如果lstKeys为空则全部清空
        /// </summary>
        /// <param name="lstKeys"></param>
        /// <returns></returns>
        public bool ClearH5Cache(List<string> lstKeys)
        {
            // A null list, an empty list, or a null or empty first element deletes every cache
            // row, whatever its is_remain. The null-conditional Count sends null down the
            // delete-all path instead of failing. Only lstKeys[0] is checked, so ["", "a"] also
            // deletes everything.
            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = @"delete from app_cache ";

                    if (lstKeys?.Count > 0 && !string.IsNullOrEmpty(lstKeys[0]))
                    {
                        var pars = SqlUtil.CreateInParameter(lstKeys);
                        sql += $" where key in ({pars})";
                    }
                    connection.ExecuteSql(sql);
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ex.StackTrace);

                return false;
            }
        }


        /// <summary>
        /// 产品信息入库
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool AddProduct(ProtalProductViewModel product)
        {
            // A plain INSERT, so an id already present fails on the primary key and returns false
            // without touching that row. orderNo is not set here and stays NULL until
            // UpdateProductOrder. SQLite sorts NULL first in ascending order, so GetLocalProducts
            // lists new products ahead of ordered ones.
            try
            {
                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        string sql = String.Format($"insert into productinfo (id,appClientCode,productName,productImage,gateWayUrl,homeSourcePackageId,homeIndexUrl,remark,productType,needLogin,webUrl,usingOnlineUrl) values (@id,@appClientCode,@productName,@productImage,@gateWayUrl,@homeSourcePackageId,@homeIndexUrl,@remark,@productType,@needLogin,@webUrl,@usingOnlineUrl);");
                        List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                        {
                            new CustomDbParameter("@id", product.id),
                            new CustomDbParameter("@appClientCode", product.appClientCode),
                            new CustomDbParameter("@productName", product.productName),
                            new CustomDbParameter("@productImage", product.productImage),
                            new CustomDbParameter("@gateWayUrl", product.gateWayUrl),
                            new CustomDbParameter("@homeSourcePackageId", product.homeSourcePackageId),
                            new CustomDbParameter("@homeIndexUrl", product.homeIndexUrl),
                            new CustomDbParameter("@remark", product.remark),
                            new CustomDbParameter("@productType", product.productType),
                            new CustomDbParameter("@needLogin", product.needLogin),
                            new CustomDbParameter("@webUrl", product.webUrl),
                            new CustomDbParameter("@usingOnlineUrl", product.usingOnlineUrl),
                        };
                        connection.ExecuteSql(sql, lstParames);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// An unknown id deletes nothing and still returns true.
        /// </summary>
        public bool DeleteProduct(string productId)
        {
            try
            {
                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        string sql = @"delete from productinfo where id = @id";
                        List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                        {
                            new CustomDbParameter("@id", productId)
                        };
                        connection.ExecuteSql(sql, lstParames);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the other reads, this one holds Locker, so it waits for any write holding that
        /// lock. An error gives an empty list.
        /// </summary>
        public List<ProtalProductViewModel> GetLocalProducts()
        {
            List<ProtalProductViewModel> productList = new List<ProtalProductViewModel>();
            try
            {
                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        string sql = "select * from productinfo order by orderNo asc";
                        productList = connection.GetListBySql<ProtalProductViewModel>(sql).ToList();
                    }
                }
            }
            catch (Exception)
            {
            }
            return productList;
        }


        /// <summary>
        /// 更新产品排序
        /// </summary>
        /// <param name="productList"></param>
        /// <returns></returns>
        public bool UpdateProductOrder(List<ProtalProductViewModel> productList)
        {
            // Runs one UPDATE per product keyed by id, with no transaction. An error partway keeps
            // the earlier updates and returns false. Ids not in the table change nothing, and a
            // null list throws inside the try and returns false.
            try
            {
                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        foreach (var product in productList)
                        {
                            string sql = @"update productinfo set orderNo=@orderNo where id=@id";
                            List<CustomDbParameter> lstParames = new List<CustomDbParameter>()
                            {
                                new CustomDbParameter("@id", product.id),
                                new CustomDbParameter("@orderNo", product.orderNo),
                            };
                            connection.ExecuteSql(sql, lstParames);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes the remembered user that QueryLoginUser and OfflineLogin read.
        /// </summary>
        public bool ClearLoginData()
        {
            try
            {
                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        string sql = @"delete from userinfo ";
                        connection.ExecuteSql(sql);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                UploadErrorLog("ClearLoginData", "", ex.Message + ex.StackTrace);
                logger.Error(ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 保存密码
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool SaveLoginData(string userName, string password)
        {
            // Clears userinfo first under its own lock, so the insert normally leaves exactly this
            // one user. The result of the clear is not checked.
            ClearLoginData();

            try
            {
                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        string sql = String.Format($"insert into userinfo( userName,password)values( @userName,@password);");
                        List<CustomDbParameter> lstParames = new List<CustomDbParameter>();

                        lstParames.Add(new CustomDbParameter("@userName", userName));
                        // Uses the same key as QueryLoginUser's DesDecrypt, so the stored password
                        // can be read back there and matched by OfflineLogin.
                        lstParames.Add(new CustomDbParameter("@password", EncriptUtil.DesEncrypt(password, "DES_KEY_PLACEHOLDER")));
                        connection.ExecuteSql(sql, lstParames);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                UploadErrorLog("EmptyDatabase", "", ex.Message + ex.StackTrace);
                logger.Error(ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 离线登录
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool OfflineLogin(string userName, string password)
        {
            // Checks credentials locally by encrypting the given password with the same key and
            // matching the stored text. A match therefore requires DesEncrypt to return the same
            // text for the same password and key. GetScalar yields the first column of the first
            // row; null or an empty string means no match. Errors return false.
            bool result = false;
            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = "select userName value from userinfo where userName=@userName and password=@password ";
                    List<CustomDbParameter> lstParames = new List<CustomDbParameter>();
                    lstParames.Add(new CustomDbParameter("@userName", userName));
                    lstParames.Add(new CustomDbParameter("@password", EncriptUtil.DesEncrypt(password, "DES_KEY_PLACEHOLDER")));
                    var tmp = connection.GetScalar(sql, lstParames);

                    result = tmp == null || string.IsNullOrEmpty(tmp.ToString()) ? false : true;
                }
            }
            catch (Exception ex)
            {
                UploadErrorLog("OfflineLogin", "", ex.Message + ex.StackTrace);
                logger.Error(ex.Message + ex.StackTrace);
            }

            return result;
        }

        /// <summary>
        /// 查询离线数据源
        /// </summary>
        /// <returns></returns>
        public string QueryOfflineData()
        {
            // Returns the value of the first offline_data row, or an empty string when the table
            // is empty or the read fails.
            string result = string.Empty;
            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = "select value from offline_data ";
                    var tmp = connection.GetScalar(sql, null);
                    if (tmp != null)
                        result = tmp.ToString();
                }
            }
            catch (Exception ex)
            {
                UploadErrorLog("QueryOfflineData", "", ex.Message + ex.StackTrace);
                logger.Error(ex.Message + ex.StackTrace);
            }

            return result;
        }

        /// <summary>
        /// 清除离线数据源
        /// </summary>
        /// <returns></returns>
        public bool ClearOfflineData()
        {
            try
            {
                using (var connection = GetSqliteClient())
                {
                    string sql = @"delete from offline_data ";
                    connection.ExecuteSql(sql);
                }
                return true;
            }
            catch (Exception ex)
            {
                UploadErrorLog("ClearOfflineData", "", ex.Message + ex.StackTrace);
                logger.Error(ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 保存离线数据
        /// </summary>
        /// <param name="offlineData"></param>
        /// <returns></returns>
        public bool SaveOfflineData(string offlineData)
        {
            // Clearing first keeps offline_data at a single row, which matters because
            // QueryOfflineData reads only the first. The result of the clear is ignored.
            ClearOfflineData();

            try
            {
                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        string sql = String.Format($"insert into offline_data( value)values( @value);");
                        List<CustomDbParameter> lstParames = new List<CustomDbParameter>();

                        lstParames.Add(new CustomDbParameter("@value", offlineData));
                        connection.ExecuteSql(sql, lstParames);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                UploadErrorLog("SaveOfflineData", "", ex.Message + ex.StackTrace);
                logger.Error(ex.Message + ex.StackTrace);
                return false;
            }

        }

        /// <summary>
        /// 前台h5调后台执行sql语句
        /// </summary>
        /// <param name="executeList"></param>
        /// <returns></returns>
        public WebApiResult<Dictionary<string, dynamic>> H5ExceuteSqlModel(List<ExecuteCommonModel> executeList)
        {
            // Runs a batch of SQL sent from the H5 front end on one client under Locker. All
            // entries typed "execute" run first inside one UseTran call, then each "query" entry
            // runs on its own, and entries of any other type are skipped. Results share one
            // dictionary keyed by entry id: an affected-row count for each execute and a DataTable
            // for each query. An empty list returns the result object untouched.
            WebApiResult<Dictionary<string, dynamic>> result = new WebApiResult<Dictionary<string, dynamic>>() { };
            Dictionary<string, dynamic> dataResult = new Dictionary<string, dynamic>();
            if (executeList.Count > 0)
            {
                lock (Locker)
                {
                    using (var connection = GetSqliteClient())
                    {
                        //执行execute
                        if (executeList.Where(x => x.type == "execute").ToList().Count > 0)
                        {
                            // Everything inside this lambda is one UseTran call, and the IsSuccess
                            // and Message of its result are copied into the response. Because the
                            // queries run after this block, they see the writes made by the
                            // executes.
                            var res = connection.DbContext.Ado.UseTran(() =>
                            {
                                executeList.Where(x => x.type == "execute").ToList().ForEach((executeSql) =>
                                {
                                    int count = 0;
                                    // With parameter sets, the same SQL runs once per set and the
                                    // counts add up: three sets that each touch one row give 3.
                                    // Without sets it runs once. paramList must not be null.
                                    if (executeSql.paramList.Count > 0)
                                    {
                                        executeSql.paramList.ForEach((para) =>
                                        {
                                            count += connection.DbContext.Ado.ExecuteCommand(executeSql.sql, para);
                                        });
                                    }
                                    else
                                    {
                                        count += connection.DbContext.Ado.ExecuteCommand(executeSql.sql);
                                    }

                                    // Add throws on a repeated id, so ids must be unique across
                                    // the whole batch, executes and queries alike.
                                    dataResult.Add(executeSql.id, count);
                                });
                            });
                            result.Success = res.IsSuccess;
                            result.Message = res.Message;
                        }

                        //执行query
                        foreach (var executeSql in executeList.Where(x => x.type == "query").ToList())
                        {
                            try
                            {
                                // The results of every parameter set are merged into one table
                                // named "data". When the sets return the same columns, Merge
                                // appends their rows, so sets returning 2 and 3 rows give 5 rows.
                                var dt = new DataTable("data");
                                if (executeSql.paramList.Count > 0)
                                {
                                    executeSql.paramList.ForEach((para) =>
                                    {
                                        dt.Merge(connection.DbContext.Ado.GetDataTable(executeSql.sql, para));
                                    });
                                }
                                else
                                {
                                    dt.Merge(connection.DbContext.Ado.GetDataTable(executeSql.sql));
                                }
                                dataResult.Add(executeSql.id, dt);
                                // A successful query skips to the next one. A failed query sets
                                // Success to false and replaces Message, including any message
                                // from the executes, and the remaining queries still run. Later
                                // successes do not reset Success, so one failure marks the whole
                                // response.
                                continue;
                            }
                            catch (Exception ex)
                            {
                                result.Success = false;
                                result.Message = ex.Message;
                            }
                        }
                        // Set only for a non-empty batch. It includes every entry that finished,
                        // even when a later one failed.
                        result.InnerData = dataResult;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Starts as a success and switches to failure with the exception message if building the
        /// client or opening it throws. Messages from GetSqliteClient carry its restart and
        /// administrator hints.
        /// </summary>
        public WebApiResult<object> TestConnectDataSource()
        {
            WebApiResult<object> result = new WebApiResult<object>() { Success = true, Message = "连接成功" };

            try
            {
                using (var connection = GetSqliteClient())
                {
                    // Opening and closing at once checks that the file can be opened with
                    // ConnectionString, without running any statement.
                    connection.DbContext.Ado.Open();
                    connection.DbContext.Ado.Close();
                }
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = ex.Message;
            }
            return result;
        }
    }
}
