/*
 * Keeps a node's local SQLite database in step with a remote API. On construction it creates its
 * bookkeeping tables and caches each table's columns. It applies server-published schema versions
 * and baseline data, merges downloaded encrypted CSV change files into local tables by primary key
 * and update_time, and uploads local change files, failure rows, logs and backups. Every merge and
 * check path reads the dicTableColumns cache, which InitTableScheme must rebuild after any DDL.
 * Downloads resume from the 'maxVersion' row of localNodeDataVersion. SyncNodeDataChange runs one
 * channel producer and four consumers that fill insertData, then merges it per table, while
 * progress counters feed AsyncCalcProcess.
 */
using CsvHelper;
using Galvivel.DataAccess;
using Galvivel.DataAccess.Entities;
using Galvivel.DataAccess.Enum;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Broker.Models;
using Galvivel.Windows.Models.DbScheme;
using Galvivel.Windows.Broker.Models.DTO;
using Galvivel.Windows.Broker.Models.Entity;
using Galvivel.Windows.Broker.Util;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.Logger;
using Galvivel.Windows.NetRequest;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using BatchSqlCommandModel = Galvivel.Windows.Models.Database.BatchSqlCommandModel;
using SqlUtils = Galvivel.Windows.Broker.Util.SqlUtils;

namespace Galvivel.Windows.Broker
{
    /// <summary>
    /// One instance serves one database file. The public work methods are synchronous and block on
    /// HTTP and disk, and the Async variants near the end only wrap them in Task.Run.
    /// </summary>
    public class BrokerService : IBrokerService
    {
        /// <summary>
        /// Single client used for every query and statement in this class, built once in the
        /// constructor from the file path.
        /// </summary>
        private SqlClient sqlClient;
        private string dbFilePath;
        private Dictionary<string, List<TableColumnEntity>> dicTableColumns;
        /// <summary>
        /// Times the current window of OperateCount steps, so AsyncCalcProcess can derive an
        /// average cost per step.
        /// </summary>
        private readonly Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Token the channel consumers in DownloadCsvData wait on while reading.
        /// </summary>
        private readonly CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>
        /// Per-round buffer of downloaded rows keyed by normalised table name. DownloadCsvData
        /// consumers fill it concurrently, BulkExecuteData drains it, and SyncNodeDataChange clears
        /// it after each round. Its entry count is also added into the progress estimates as
        /// pending work.
        /// </summary>
        private readonly ConcurrentDictionary<string, DataTable> insertData = new ConcurrentDictionary<string, DataTable>();
        /// <summary>
        /// Server-reported number of change records still to download. Zero means not yet known,
        /// and several methods then fetch it from the server before using it.
        /// </summary>
        private long TotalDownloadNumber = 0;
        /// <summary>
        /// Count of processed steps shown as progress. Both CalcProcess and AsyncCalcProcess
        /// increment it.
        /// </summary>
        private long CurrentNumber = 0;
        /// <summary>
        /// Seconds this node has been offline as reported by the server, shown in the progress
        /// message.
        /// </summary>
        private int OffLineSecond = 0;
        /// <summary>
        /// Latest estimate of remaining seconds. AsyncCalcProcess only raises progress events while
        /// it is non-zero and below 3600.
        /// </summary>
        private long SpendTimeSecond;
        /// <summary>
        /// Steps counted since the stopwatch last started. Reaching 100 triggers a new time
        /// estimate and a reset to zero.
        /// </summary>
        private int OperateCount = 0;
        /// <summary>
        /// 上次进度推送的UTC时间
        /// </summary>
        private DateTime _lastProcessReportTime = DateTime.MinValue;

        /// <summary>
        /// 上次推送的进度百分比，用于判断是否有显著变化
        /// </summary>
        private decimal _lastProcessPercent = -1;
        #region 构造方法


        /// <summary>
        /// Order matters: the folder and file must exist before the connection string is used, and
        /// CreateBrokerDatabase must run before InitTableScheme so the bookkeeping tables appear in
        /// the column cache.
        /// </summary>
        public BrokerService(string dbFile)
        {
            dbFilePath = dbFile;
            // DirectoryName comes from the full path, so a bare file name resolves against the
            // current directory.
            FileInfo finfo = new FileInfo(dbFilePath);
            if (!Directory.Exists(finfo.DirectoryName))
            {
                Directory.CreateDirectory(finfo.DirectoryName);
            }
            if (!File.Exists(dbFilePath))
            {
                // CreateFile only writes an empty database file. The tables come from
                // CreateBrokerDatabase a few lines later.
                SQLiteConnection.CreateFile(dbFilePath);
            }
            // Version=3 selects the SQLite 3 file format. The password in this string must match
            // the one the file was created with, or every later query on this client fails.
            string connectStr = $"Data Source={dbFilePath}; Version=3;Password=YOUR_DB_PASSWORD;";
            sqlClient = new SqlClient(new ConnectionConfig { ConnectionString = connectStr, DbType = DatabaseType.Sqlite, IsAutoCloseConnection = true });
            // Runs on every construction, including against an existing file, so each statement in
            // SqlTables must tolerate tables that are already there.
            CreateBrokerDatabase();
            InitTableScheme();
        }
        #endregion

        #region 公共接口

        /// <summary>
        /// 获取SqlClient
        /// </summary>
        /// <returns></returns>
        public SqlClient GetSqlClient()
        {
            return sqlClient;
        }

        /// <summary>
        /// 创建Broker数据库
        /// </summary>
        private void CreateBrokerDatabase()
        {
            // Statements run one by one in this list order. The boolean result of each ExecuteSql
            // is not checked, so one failing statement does not stop the ones after it.
            List<string> sqls = new List<string>();
            sqls.Add(SqlTables.BrokerNode);
            sqls.Add(SqlTables.BrokerNodeDb);
            sqls.Add(SqlTables.BrokerDbVersion);
            sqls.Add(SqlTables.CreateBrokerNodeDbDataChangeInfo);
            sqls.Add(SqlTables.CreateBrokerDbDataReportFailure);
            sqls.Add(SqlTables.CreateBrokerExecuteMethodSql);
            sqls.Add(SqlTables.BusinessMsgRecord);
            sqls.Add(SqlTables.LocalNodeDbDataVersion);
            sqls.Add(SqlTables.BackupDatabaseRecordTable);
            foreach (var sql in sqls)
            {
                sqlClient.ExecuteSql(sql);
            }
        }

        /// <summary>
        /// 生成sid提交到his-api的请求头
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> CreateSidHeader()
        {
            // A fresh sid is generated on every call, so each request made by this class carries
            // its own identifier together with protocol-version 2.0.
            Dictionary<string, string> headers = new Dictionary<string, string>
            {
                { "sid", $"pc{LidGenerator.UUID()}" },
                { "protocol-version", "2.0" }
            };
            return headers;
        }

        /// <summary>
        /// Four steps run in order: retire old unreported backups, skip the new backup if one
        /// already exists today (unless the server asked), create and record a new encrypted
        /// backup, then upload and report every unreported backup. Exceptions are only logged, and
        /// the method returns Success = true in every case.
        /// </summary>
        public BrokerResult BackupDb(bool isServerCommand = false)
        {
            try
            {
                //检查并删除已经本地数据库文件备份记录小于5条记录
                var dbRecords = sqlClient.GetListBySql<Models.Entity.backup_database_record>("select id,create_time,update_time,report_type,zip_file_path,oss_file_path from backup_database_record where report_type=0 order by create_time desc");
                if (dbRecords.Count >= 5)
                {
                    // Indices 0 to 3 are kept and everything older is retired. For example, with 7
                    // rows, indices 4, 5 and 6 get report_type 2 and their zip files are deleted,
                    // which drops them from every later report_type=0 query.
                    for (int i = 4; i < dbRecords.Count; i++)
                    {
                        var record = dbRecords[i];
                        record.report_type = 2;
                        FileUtil.DeleteFile(record.zip_file_path);
                        sqlClient.Update(record);
                    }
                }
                //如果服务器没有下发备份指令，且当天已经备份过，就不再备份了。
                bool isNeedBackup = true;
                // A server-issued command always forces a new backup. Otherwise the newest row of
                // any report_type is checked against today's local date.
                if (isServerCommand == false)
                {
                    var lastRecord = sqlClient.GetListBySql<Models.Entity.backup_database_record>("select id,create_time,update_time,report_type,zip_file_path,oss_file_path from backup_database_record order by create_time desc").FirstOrDefault();
                    // A null create_time never equals today's date, so such a row does not block a
                    // new backup.
                    if (lastRecord != null && (lastRecord.create_time?.Date == DateTime.Now.Date))
                    {
                        //已经备份过，不再备份了
                        isNeedBackup = false;
                    }
                }
                if (isNeedBackup)
                {
                    //备份本地数据库到backup目录
                    (string zipFile, string msg) = BackupDatabase();
                    // BackupDatabase signals success with an empty message, and only then is a
                    // record inserted.
                    if (string.IsNullOrEmpty(msg))
                    {
                        // The new record has no oss_file_path, which is what the upload loop below
                        // looks for.
                        sqlClient.Insert(new Models.Entity.backup_database_record
                        {
                            id = Guid.NewGuid().ToString("n"),
                            create_time = DateTime.Now,
                            zip_file_path = zipFile
                        });
                    }
                    else
                    {
                        GalvivelLogger.WriteLineAsync("BackupDatabase:" + msg);
                    }
                }
                // The list is re-read so that a backup created just above can be uploaded in the
                // same call.
                dbRecords = sqlClient.GetListBySql<Models.Entity.backup_database_record>("select id,create_time,update_time,report_type,zip_file_path,oss_file_path from backup_database_record where report_type=0 order by create_time desc");
                if (dbRecords.Count > 0)
                {
                    dbRecords.ForEach(r =>
                    {
                        // Only records without an OSS path whose zip still exists on disk are
                        // uploaded. A record that already has an OSS path is skipped by this loop,
                        // whether or not it was reported.
                        if (string.IsNullOrEmpty(r.oss_file_path) && File.Exists(r.zip_file_path))
                        {
                            var uploadOssResult = OssUtil.DirectUploadOssFile(OssFileType.DbBackup, r.zip_file_path);
                            if (uploadOssResult != null && uploadOssResult.Success)
                            {
                                // The OSS URL is stored on the record before reporting, so the
                                // Update below persists it even when reporting fails.
                                r.oss_file_path = uploadOssResult.InnerData;
                                var reportResult = ReportNodeDbBackup(new ReportNodeDBBackUpInput
                                {
                                    nodeId = OptimizedBrokerManager.GetInstance().CurrentNodeId,
                                    nodeDbVersionId = GetCurrentDbVerison(),
                                    fileUrl = r.oss_file_path,
                                    backupTime = ConvertToUnixMillisecondTimestamp<long>(r.create_time.Value)
                                });
                                if (reportResult != null && reportResult.Success)
                                {
                                    // report_type 1 removes the record from the report_type=0
                                    // queries used for pruning and uploading.
                                    r.report_type = 1;
                                }
                                // Runs whether or not the report succeeded, so the uploaded URL is
                                // saved in both cases.
                                sqlClient.Update(r);
                            }
                        }
                    });
                }
            }
            catch (Exception e)
            {

                GalvivelLogger.WriteException(e);
            }

            return new BrokerResult { Success = true };
        }

        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <returns></returns>
        public (string, string) BackupDatabase()
        {
            // The live database is copied into a folder named after StaffCaOrganizeId, then
            // zipped, then encrypted into a zip named after CurrentNodeId, and finally moved into
            // a sibling "backup" folder. It returns (final path, "") on success, or ("", error
            // text) on failure.
            string filePath = string.Empty;
            string msg = string.Empty;
            try
            {
                FileInfo finfo = new FileInfo(dbFilePath);
                // The GUID keeps the temporary copy's name unique, because CopyTo throws when the
                // destination already exists.
                string newfile = Path.Combine(finfo.Directory.FullName, OptimizedBrokerManager.GetInstance().StaffCaOrganizeId, $"pc_{Guid.NewGuid():n}_{DateTime.Now:yyyyMMddHHmmss}.db");
                Directory.CreateDirectory(Path.GetDirectoryName(newfile));
                // A plain file copy of the database, taken while this class may still hold
                // connections to it.
                finfo.CopyTo(newfile);
                FileInfo newfinfo = new FileInfo(newfile);
                string zipfile = Path.Combine(finfo.Directory.FullName, OptimizedBrokerManager.GetInstance().StaffCaOrganizeId, $"pc_{Guid.NewGuid():n}_{DateTime.Now:yyyyMMddHHmmss}.zip");
                // This is the only name that survives into the backup folder. It combines the node
                // id with a timestamp to the second.
                string backupFile = Path.Combine(finfo.Directory.FullName, OptimizedBrokerManager.GetInstance().StaffCaOrganizeId, $"pc_{OptimizedBrokerManager.GetInstance().CurrentNodeId}_{DateTime.Now:yyyyMMddHHmmss}.zip");
                ZipUtil.ZipFile(newfinfo.FullName, zipfile);

                // The return value is used as an error message: an empty string means the
                // encrypted file was written.
                msg = EncriptUtil.AESEncryptBigFile(zipfile, "BACKUP_AES_KEY16", backupFile);
                //删除新文件
                FileUtil.DeleteFile(newfile);
                //删除压缩文件
                FileUtil.DeleteFile(zipfile);
                if (string.IsNullOrEmpty(msg))
                {
                    //如果备份文件夹中文件超过6个文件
                    string dbBackupFolder = Path.Combine(finfo.Directory.FullName, "backup");
                    if (!Directory.Exists(dbBackupFolder))
                    {
                        Directory.CreateDirectory(dbBackupFolder);
                    }
                    else
                    {
                        var files = Directory.GetFiles(dbBackupFolder);
                        // With more than 6 files, every file in the folder is deleted before the
                        // new one is moved in, so the folder holds between 1 and 7 files after
                        // each successful backup.
                        if (files.Length > 6)
                        {
                            foreach (var file in files)
                            {
                                FileUtil.DeleteFile(file);
                            }
                        }
                    }
                    FileInfo backfinfo = new FileInfo(backupFile);
                    // filePath is only set on this success path, so any failure returns an empty
                    // path.
                    filePath = Path.Combine(dbBackupFolder, backfinfo.Name);
                    backfinfo.MoveTo(filePath);
                }

            }
            catch (Exception e)
            {
                // Message and stack trace are returned together. BackupDb writes them to the log.
                msg = e.Message + e.StackTrace;
            }
            return (filePath, msg);
        }

        /// <summary>
        /// 上报数据备份记录
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private BrokerResult ReportNodeDbBackup(ReportNodeDBBackUpInput input)
        {
            // Each request gets its own sid headers. The reply is reduced to success, message and
            // error code, because the server returns no payload the caller uses.
            var headers = CreateSidHeader();
            var result = ApiRequester.ApiRequest<object, ReportNodeDBBackUpInput>(BrokerApiUrl.ReportNodeDBBackUpUrl, input, headers, "ReportNodeDbBackup", 60000);
            return new BrokerResult { Success = result.Success, Message = result.Message, ErrorCode = result.ErrorCode };
        }
        
        /// <summary>
        /// Converts to UTC first, so Local and Unspecified times are treated as local time. It then
        /// subtracts the tick count of the Unix epoch and divides by 10,000 ticks per millisecond.
        /// For example, one second after the epoch is 10,000,000 ticks, giving 1000.
        /// </summary>
        private T ConvertToUnixMillisecondTimestamp<T>(DateTime time)
        {
            DateTime utcTime = time.ToUniversalTime();
            var ticks = utcTime.Ticks;
            var result = (ticks - 621355968000000000L) / 10000;
            // ChangeType boxes the long result into the requested numeric type. The only caller
            // here asks for long.
            return (T)Convert.ChangeType(result, typeof(T));
        }

        /// <summary>
        /// Prefers the version id held by OptimizedBrokerManager and only queries the row flagged
        /// is_current_version=1 when that is empty. The result can still be null or empty when
        /// neither source has one.
        /// </summary>
        private string GetCurrentDbVerison()
        {
            string id = OptimizedBrokerManager.GetInstance().NodeDatabaseVersion;
            if (string.IsNullOrEmpty(id))
            {
                //从数据库重新查询版本
                string sql = "select * from vd_broker_node_db_version where is_current_version=1  ";
                var result = sqlClient.GetListBySql<vd_broker_node_db_version>(sql).FirstOrDefault();
                if (result != null)
                {
                    id = result.id;
                }
            }
            return id;
        }

        #endregion 公共接口

        #region 同步节点数据变动记录

        /// <summary>
        /// 检查是否还存在未捋平的诊间数据
        /// </summary>
        /// <returns></returns>
        public BrokerResult<bool> CheckExistUpReportData()
        {
            // InnerData is true when at least one live change row still waits for reporting:
            // report_flag 0 (new) or 3 (failed) with at most 3 retries, matching the filters used
            // by the upload queries. On an exception Success is false and InnerData stays false.
            var result = new BrokerResult<bool>();
            try
            {
                string sql = "select * from vd_broker_node_db_data_change_info where is_del=0 and report_flag in(0,3) and retry_times<=3 limit 1 ";
                vd_broker_node_db_data_change_info model = sqlClient.GetListBySql<vd_broker_node_db_data_change_info>(sql).FirstOrDefault();
                result.InnerData = model != null && !string.IsNullOrEmpty(model.id);
            }
            catch (Exception e)
            {
                result.Success = false;
                GalvivelLogger.WriteException(e);
            }
            return result;
        }

        /// <summary>
        /// 同步节点数据变动记录
        /// </summary>
        public BrokerResult DownloadNodeDataChange(bool isLoadingBaseVersionData = false)
        {
            // Pages through server change records until the server returns an empty page or a
            // request fails. Each page's records are downloaded, merged, announced and, on
            // failure, recorded, and then the local maxVersion is advanced so the next request
            // starts after them. It returns a BrokerResult with no fields set, whatever happened.
            BrokerResult result = new BrokerResult();
            while (true)
            {
                //1.获取下载的参数
                NodeDbDataChangeDownloadInput model = new NodeDbDataChangeDownloadInput
                {
                    nodeId = OptimizedBrokerManager.GetInstance().CurrentNodeId,
                    nodeDbVersionIds = GetAllDbVerison(),
                    lastDataVersion = QueryLocalMaxDataVersion()
                };

                //2.开始循环下载，直到全部down完成
                BrokerResult<NodeDbDataChangeDownloadOutput> downloadResult = QueryNodeDbDataChangeInfo(model);
                // int.MinValue acts as "nothing seen yet", so an empty page leaves the stored
                // version untouched.
                long maxDataVersion = int.MinValue;
                if (downloadResult == null || !downloadResult.Success)
                {
                    GalvivelLogger.WriteLineAsync("QueryNodeDbDataChangeInfo" + downloadResult.Message);
                    break;
                }

                foreach (var downloadModel in downloadResult.InnerData.downloads)
                {
                    //3.下载Oss文件，入库
                    string errorMessage = string.Empty;
                    // Up to three attempts are made, but only the download and parse is retried.
                    // Once a file parses, its merge result is final for this pass because of the
                    // break below.
                    for (int i = 0; i < 3; i++)
                    {
                        var insertResult = DownloadBusinessCsvDataFromOSS(downloadModel.changeDataInfoUrl).Result;
                        if (insertResult.Success)
                        {
                            errorMessage = string.Empty;
                            //检查是否需要语音提示
                            string needPlayVoiceFile = string.Empty;
                            // The sound check must run before the merge, because
                            // CheckNeedPlayVoice compares the incoming status with the row still
                            // stored locally, which the merge is about to overwrite.
                            if (downloadModel.tableName == "prescription" || downloadModel.tableName == "registration")
                            {
                                // Baseline loading skips sounds and notices, so the initial bulk
                                // load triggers no alerts.
                                if (isLoadingBaseVersionData == false)
                                {
                                    needPlayVoiceFile = CheckNeedPlayVoice(insertResult.InnerData, downloadModel.tableName);
                                }
                            }
                            // A merge failure does not stop the loop. It is recorded through
                            // errorMessage and saved as a failure row below.
                            var builResult = BuildInsertOrUpdate(downloadModel.tableName, insertResult.InnerData, downloadModel.changeDataInfoUrl);
                            if (!builResult.Success)
                            {
                                errorMessage = builResult.Message;
                            }
                            if (downloadModel.tableName == "prescription" || downloadModel.tableName == "registration")
                            {
                                if (isLoadingBaseVersionData == false)
                                {
                                    DataChangeNoticeModel dataChangeNoticeModel = new DataChangeNoticeModel
                                    {
                                        type = 1
                                    };
                                    // The notice is raised on both event helpers with type 1 and
                                    // the same sound path, which is empty when no sound applies.
                                    EventHelper.DataChangeNotice?.Invoke(dataChangeNoticeModel, needPlayVoiceFile);
                                    Galvivel.Windows.Models.Event.EventHelper.DataChangeNotice?.Invoke(new Galvivel.Windows.Models.CloudConsultingRoom.AppNoticeWeb.DataChangeNoticeModel { type = dataChangeNoticeModel.type }, needPlayVoiceFile);
                                }
                            }
                            break;
                        }
                        // Reached only after a failed download, so after three failures
                        // errorMessage holds the last download error.
                        errorMessage = insertResult.Message;
                    }
                    if (isLoadingBaseVersionData)
                    {
                        // Progress is only advanced per record during baseline loading.
                        CalcProcess();
                    }
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        downloadModel.errorMsg = errorMessage;
                        //入库失败，记录失败信息
                        var saveResult = SaveCustomFailData(downloadModel);
                        if (saveResult.Success)
                        {
                            EventHelper.NewSyncTask?.Invoke(BrokerSyncType.ReportFailureData);
                        }
                    }
                    // The high-water mark advances for failed records too, so they are not
                    // downloaded again. The saved failure row is their only record.
                    if (downloadModel.dataVersion > maxDataVersion)
                    {
                        maxDataVersion = downloadModel.dataVersion;
                    }
                }
                if (maxDataVersion > int.MinValue)
                {
                    UpdateLocalMaxDataVersion(maxDataVersion);
                }
                // An empty page ends the loop. A non-empty page loops again with the version just
                // saved as lastDataVersion.
                if (downloadResult.InnerData.downloads.Count == 0)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取所有库的数据库版本
        /// </summary>
        /// <returns></returns>
        private List<string> GetAllDbVerison()
        {
            List<string> versions = new List<string>();
            // Collects the ids of all non-deleted version rows. DBNull turns into an empty string
            // under ToString, so null ids are filtered out along with empty ones.
            string sql = "select id value from vd_broker_node_db_version where  is_del = 0 ";
            DataTable dt = sqlClient.GetDataTableWithSql(sql, null);
            versions.AddRange(dt.AsEnumerable().Where(obj => !string.IsNullOrEmpty(obj[0].ToString())).Select(obj => obj[0].ToString()));
            return versions;
        }

        /// <summary>
        /// 从本地数据库查询最大数据版本号
        /// </summary>
        public long QueryLocalMaxDataVersion()
        {
            // Because of max() the query returns exactly one row even when no 'maxVersion' row
            // exists, and IFNULL turns that into 0.
            string sql = "select IFNULL(max(dataVersion),0) value  from localNodeDataVersion where id='maxVersion' limit 1";
            DataTable dt = sqlClient.GetDataTableWithSql(sql, null);
            if (dt != null && dt.Rows.Count > 0)
            {
                return Convert.ToInt64(dt.Rows[0][0]);
            }
            return 0;
        }

        /// <summary>
        /// 从oss网络下载文件
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public async Task<BrokerResult<DataTable>> DownloadBusinessCsvDataFromOSS(string url)
        {
            // Downloads, decrypts and unzips into a temporary folder, reads the first file found
            // there as CSV, then deletes the folder. If the folder holds no file, the result keeps
            // its initial state with no table. A download failure carries the download message.
            var result = new BrokerResult<DataTable>();
            try
            {
                var ossDir = DownloadOssFile(url);
                if (ossDir.Success)
                {
                    DirectoryInfo di = new DirectoryInfo(ossDir.InnerData);
                    // Only one file is read. The order of GetFiles is not defined, so each archive
                    // is expected to hold a single CSV.
                    FileInfo fi = di.GetFiles().FirstOrDefault();
                    if (fi != null)
                    {
                        result = await ExcelUtil.ReadCsvFileToDataTable(fi.FullName);
                    }
                    di.Delete(true);
                }
                else
                {
                    result.Success = false;
                    result.Message = ossDir.Message;
                }
            }
            catch (Exception e)
            {
                result.Success = false;
                result.Message = e.Message;
                GalvivelLogger.WriteException(e);
            }
            return result;
        }
        /// <summary>
        /// 从oss网络下载Zip文件
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public BrokerResult<string> DownloadOssFile(string url)
        {
            // Builds three distinct temporary names under temp/yyyyMM: the encrypted download, the
            // decrypted zip and the unzip folder. Each gets its own fresh random name from
            // GetHeaderSid. Both files are deleted after unzipping, and the folder path is
            // returned for the caller to read and delete. Any exception becomes Success = false
            // with its message.
            try
            {
                Uri uri = new Uri(url);
                // The extension of the last URL path segment is reused for both temporary files.
                FileInfo finfo = new FileInfo(uri.Segments[uri.Segments.Length - 1].ToString());
                string tempZip = Path.Combine(CommonUtils.GetApplicationDirectory(),"temp", $"{DateTime.Today:yyyyMM}", $"Encript{GetHeaderSid()}{finfo.Extension}");
                // Blocks on the download task. A null task is treated the same as a failed
                // download.
                bool downloadresult = HttpUtils.DownloadFile(url, tempZip)?.Result ?? false;
                if (downloadresult == false)
                {
                    return new BrokerResult<string> { Success = false, Message = "文件下载失败！" };
                }
                else
                {
                    // The whole decrypted file is held in memory as one byte array before being
                    // written back to disk.
                    byte[] newFile = EncriptUtil.AESDecryptFile(tempZip);
                    string tempFile = Path.Combine(CommonUtils.GetApplicationDirectory(), "temp", $"{DateTime.Today:yyyyMM}", $"{GetHeaderSid()}{finfo.Extension}");
                    FileUtil.SaveFile(newFile, tempFile);
                    string tempDir = Path.Combine(CommonUtils.GetApplicationDirectory(), "temp", $"{DateTime.Today:yyyyMM}", $"{GetHeaderSid()}");
                    ZipUtil.UnZip(tempFile, tempDir);
                    File.Delete(tempZip);
                    File.Delete(tempFile);
                    return new BrokerResult<string> { Success = true, InnerData = tempDir };
                }
            }
            catch (Exception e)
            {
                return new BrokerResult<string> { Success = false, Message = e.Message };
            }
        }

        /// <summary>
        /// Returns a new "pc" plus GUID string on every call. In this class it only names temporary
        /// files and folders.
        /// </summary>
        private string GetHeaderSid()
        {
            return $"pc{Guid.NewGuid():n}";
        }
        /// <summary>
        /// 检查是否需要语音提示
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string CheckNeedPlayVoice(DataTable dt, string tableName)
        {
            string fileName = Path.Combine(CommonUtils.GetApplicationDirectory(), "ConfigFiles");
            if ((dt != null && dt.Rows.Count > 0) &&
                (dt.Columns.Contains("status") && dt.Columns.Contains("is_del") && dt.Columns.Contains("id")) &&
                (dt.Rows[0]["status"] != DBNull.Value && dt.Rows[0]["is_del"] != DBNull.Value))
            {
                string is_del = dt.Rows[0]["is_del"].ToString();
                if (is_del == "1")
                {
                    return string.Empty;
                }
                string id = dt.Rows[0]["id"].ToString();
                string status = dt.Rows[0]["status"].ToString();
                // An empty string here means the row is not stored locally yet, or its table has
                // no status column.
                string prescriptionStatus = CheckExistPrescription(id, tableName);
                if (tableName == "registration")
                {
                    DateTime registeredTime = Convert.ToDateTime(dt.Rows[0]["registered_date"]);

                    if (status == "0" && prescriptionStatus == "")
                    {
                        if (registeredTime.Date == DateTime.Now.Date)
                        {
                            fileName = Path.Combine(fileName, "reminderAudio.wav");
                        }
                    }
                }
                else
                if (status == "1" && prescriptionStatus == "0")
                {
                    fileName = Path.Combine(fileName, "prescription.wav");
                }
                else
                if (status == "2" && prescriptionStatus != "2")
                {
                    fileName = Path.Combine(fileName, "charge.wav");
                }
            }
            // fileName starts as the ConfigFiles folder, which has no extension, so only an
            // appended .wav name returns a path. In every other case the result is empty.
            return Path.GetExtension(fileName) == ".wav" ? fileName : string.Empty;
        }

        /// <summary>
        /// Returns the status text of the local row with this id, or "" when the row is missing or
        /// the table has no status column. The id is bound as a parameter, while the table name is
        /// placed into the SQL text.
        /// </summary>
        public string CheckExistPrescription(string id, string tableName)
        {
            string status = "";
            string sql = "select * from " + tableName + " where id=@id limit 1  ";

            List<CustomDbParameter> parameters = new List<CustomDbParameter>() {
                new CustomDbParameter("id", id)
            };
            DataTable dt = sqlClient.GetDataTableWithSql(sql, parameters);
            if (dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("status"))
            {
                status = dt.Rows[0]["status"].ToString();
            }
            return status;
        }

        /// <summary>
        /// Used by BulkExecuteData. Under the static _locker it loads every key and update_time of
        /// the table once, decides per row between insert, update or skip with CheckExists, and
        /// runs all chosen statements in one transaction. The table must be in dicTableColumns,
        /// otherwise the lookup throws and the catch returns a failure message that names the
        /// table.
        /// </summary>
        public BrokerResult BuildInsertOrUpdate(string tableName, DataTable dt)
        {
            bool result = true;
            string msg = "";
            lock (_locker)
            {
                try
                {
                    // Only columns present in both the file and the cached schema go into the SQL.
                    // The parameter dictionary below still carries every file column, and the
                    // extra ones are simply not referenced.
                    List<string> columns = dt.Columns.Cast<DataColumn>().Where(c => dicTableColumns[tableName].Exists(e => e.name == c.ColumnName)).Select(c => c.ColumnName).ToList();
                    List<string> keys = GetTableColumnEntities(tableName).Where(x => x.pk == 1).Select(x => x.name).ToList();
                    //批量插入SQL
                    string sqlInsert = SqlUtils.CreateInsertSql2(tableName, columns);
                    //批量更新SQL
                    string sqlUpdate = SqlUtils.CreateUpdateSql2(tableName, columns, keys);
                    //添加,更新，时间的判断
                    bool checkTime = columns.Contains("update_time");

                    List<CheckUpdateOrInsertModel> allIdDt = null;
                    if (checkTime)
                    {
                        // update_time 按文本读出，保留毫秒（读成时间再转文本会丢掉毫秒）
                        string allIdSql = "select " + keys[0] + " as id,cast(update_time as text) update_time  from " + tableName + " ";
                        allIdDt = sqlClient.GetListBySql<CheckUpdateOrInsertModel>(allIdSql);
                    }

                    List<BatchSqlCommandModel> batchSqlCommandModels = new List<BatchSqlCommandModel>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        //插入参数
                        string keyValue = dt.Rows[i][keys[0]].ToString();
                        // Rows without a key value are skipped and never reach the database.
                        if (string.IsNullOrEmpty(keyValue))
                        {
                            continue;
                        }
                        string updateTime = "";
                        if (checkTime)
                        {
                            updateTime = dt.Rows[i]["update_time"].ToString();
                        }

                        // Each lookup scans the preloaded list, so the cost grows with incoming
                        // rows times stored rows.
                        CheckUpdateOrInsertModel checkDt = allIdDt?.Find(x => x.id == keyValue);
                        Tuple<bool, bool> checkResult = CheckExists(checkDt, updateTime);
                        Dictionary<string, object> paras = new Dictionary<string, object>();
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            // DBNull values are passed as empty strings, so missing CSV values are
                            // stored as "" rather than NULL.
                            paras.Add(dt.Columns[j].ColumnName, dt.Rows[i][j] == DBNull.Value ? "" : dt.Rows[i][j]);
                        }
                        string sql = "";
                        // Item1 means the key is not stored locally. Item2 means the incoming row
                        // is newer. When neither holds, the row is left out of the batch.
                        if (checkResult.Item1)
                        {
                            sql = sqlInsert;
                            batchSqlCommandModels.Add(new BatchSqlCommandModel(sql, paras));
                        }
                        else
                        if (checkResult.Item2)
                        {
                            sql = sqlUpdate;
                            batchSqlCommandModels.Add(new BatchSqlCommandModel(sql, paras));
                        }

                    }
                    return BatchExecuetNoneQuery(batchSqlCommandModels);
                }
                catch (Exception e)
                {
                    result = false;
                    msg = "表[" + tableName + "]入库异常: " + e.Message;
                    GalvivelLogger.WriteException(e);
                }
                return new BrokerResult { Success = result, Message = msg };
            }
        }

        /// <summary>
        /// Used per file by DownloadNodeDataChange. It validates the table, strips backticks, and
        /// then queries the database once per row through CheckExists. Unlike the two-argument
        /// overload it takes no lock. Failures before the try include the file URL in the message.
        /// </summary>
        public BrokerResult BuildInsertOrUpdate(string tableName, DataTable dt, string fileUrl)
        {
            if (dt == null)
                return new BrokerResult { Success = false, Message = "文件：" + fileUrl + " 解析失败" };
            // Backticks are removed so a quoted name such as `prescription` matches the cache
            // keys.
            tableName = FormatTableName(tableName);
            if (!dicTableColumns.ContainsKey(tableName))
                return new BrokerResult { Success = false, Message = "文件：" + fileUrl + " 到不到对应表名" };
            var columns = dt.Columns.Cast<DataColumn>().Where(c => dicTableColumns[tableName].FirstOrDefault(e => e.name == c.ColumnName) != null).Select(c => c.ColumnName).ToList();
            // A file that shares no column with the local table is reported as a parse failure.
            if (columns.Count == 0)
                return new BrokerResult { Success = false, Message = "文件：" + fileUrl + " 解析失败" };
            bool result = true;
            string msg = "";
            try
            {
                List<string> keys = GetTableColumnEntities(tableName).Where(x => x.pk == 1).Select(x => x.name).ToList();
                if (keys.Count == 0)
                {
                    // Thrown only so the catch below turns it into a failed result carrying this
                    // message.
                    throw new SqlNullValueException(tableName + "表没有查到主键。");
                }
                //批量插入SQL
                string sqlInsert = SqlUtils.CreateInsertSql2(tableName, columns);
                //批量更新SQL
                string sqlUpdate = SqlUtils.CreateUpdateSql2(tableName, columns, keys);
                //添加,更新，时间的判断
                bool checkTime = columns.Contains("update_time");
                List<BatchSqlCommandModel> batchSqlCommandModels = new List<BatchSqlCommandModel>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //插入参数
                    string keyValue = dt.Rows[i][keys[0]].ToString();
                    string updateTime = "";
                    if (checkTime)
                    {
                        updateTime = dt.Rows[i]["update_time"].ToString();
                    }
                    Tuple<bool, bool> checkResult = CheckExists(tableName, keys[0], keyValue, updateTime);
                    Dictionary<string, object> paras = new Dictionary<string, object>();
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        paras.Add(dt.Columns[j].ColumnName, dt.Rows[i][j] == DBNull.Value ? "" : dt.Rows[i][j]);
                    }
                    string sql = "";
                    if (checkResult.Item1)
                    {
                        sql = sqlInsert;
                        batchSqlCommandModels.Add(new BatchSqlCommandModel(sql, paras));
                    }
                    else
                    if (checkResult.Item2)
                    {
                        sql = sqlUpdate;
                        batchSqlCommandModels.Add(new BatchSqlCommandModel(sql, paras));
                    }
                }
                // Only the success flag of the batch is kept, so a failed batch returns an empty
                // message from this method.
                result = BatchExecuetNoneQuery(batchSqlCommandModels).Success;
            }
            catch (Exception e)
            {
                result = false;
                msg = e.Message;
                GalvivelLogger.WriteException(e);
            }
            return new BrokerResult { Success = result, Message = msg };
        }

        /// <summary>
        /// Runs every statement inside one UseTran transaction. Each model's dictionary is rebuilt
        /// into "@"-prefixed parameters just before its statement. Failures come back as Success =
        /// false with the transaction message, or with the exception message when UseTran itself
        /// throws.
        /// </summary>
        public BrokerResult BatchExecuetNoneQuery(List<BatchSqlCommandModel> models)
        {
            string msg = string.Empty;
            bool result = true;
            try
            {
                var actionResult = sqlClient.DbContext.Ado.UseTran(() =>
                {
                    List<CustomDbParameter> paras = new List<CustomDbParameter>();
                    foreach (var m in models)
                    {
                        if (m.Parameters != null)
                        {
                            paras.Clear();
                            foreach (var mp in m.Parameters)
                            {
                                paras.Add(new CustomDbParameter("@" + mp.Key, mp.Value));
                            }
                        }
                        // The boolean returned by ExecuteSql is not checked here. Success depends
                        // only on the outcome UseTran reports.
                        sqlClient.ExecuteSql(m.Sql, paras);
                    }
                });
                if (!actionResult.IsSuccess)
                {
                    result = false;
                    msg += actionResult.Message + ";";
                    GalvivelLogger.WriteLineAsync("[BatchExecuetNoneQuery] 批量执行失败: " + actionResult.Message);
                }
            }
            catch (Exception e)
            {
                result = false;
                msg = e.Message;
                GalvivelLogger.WriteException(e);
            }
            return new BrokerResult { Success = result, Message = msg };
        }

        /// <summary>
        /// Only backticks are removed. Case and surrounding spaces are left as they are.
        /// </summary>
        private string FormatTableName(string tableName)
        {
            return tableName.Replace("`", "");
        }

        /// <summary>
        /// 统计耗时
        /// </summary>
        private void CalcProcess()
        {
            // Fetches the total from the server only while it is still unknown, so the first
            // baseline record pays for that request.
            if (TotalDownloadNumber == 0)
            {
                var result = QueryNodeDbDataChangeInfoTotalNumForHttp();
                if (result != null && result.InnerData != null)
                {
                    TotalDownloadNumber = result.InnerData.totalNum;
                }
            }
            // CurrentNumber is raised here and raised again inside AsyncCalcProcess.
            CurrentNumber++;
            AsyncCalcProcess();
        }

        #region 查询所需同步数，数据

        /// <summary>
        /// 计算需要下载的数据数量
        /// </summary>
        /// <returns></returns>
        public BrokerResult<DbDataChangeInfoTotalNumOutput> QueryNodeDbDataChangeInfoTotalNumForHttp()
        {
            // Uses QueryLastDataVersion as the starting point, so the server counts only the
            // records after the local high-water mark.
            NodeDbDataChangeDownloadParam model = new NodeDbDataChangeDownloadParam
            {
                nodeId = OptimizedBrokerManager.GetInstance().CurrentNodeId,
                nodeDbVersionIds = GetAllDbVerison(),
                lastDataVersion = QueryLastDataVersion()
            };
            var headers = CreateSidHeader();
            var result = ApiRequester.ApiRequest<DbDataChangeInfoTotalNumOutput, NodeDbDataChangeDownloadParam>(BrokerApiUrl.QueryNodeDbDataChangeInfoTotalNumForHttpUrl, model, headers, "QueryNodeDbDataChangeInfoTotalNumForHttp", 60000);
            return new BrokerResult<DbDataChangeInfoTotalNumOutput>
            {
                Success = result.Success,
                Message = result.Message,
                ErrorCode = result.ErrorCode,
                InnerData = result.InnerData
            };
        }

        /// <summary>
        /// 从本地数据库查询最大数据版本号
        /// </summary>
        public long QueryLastDataVersion()
        {
            long lastVersion = 0;
            // Without max() no row comes back when 'maxVersion' is missing. The null scalar then
            // leaves lastVersion at 0.
            string sql = "select IFNULL(dataVersion,0) value from localNodeDataVersion where id='maxVersion'";
            var r = sqlClient.GetScalar(sql, null);
            if (r != null)
            {
                lastVersion = Convert.ToInt64(r);
            }
            return lastVersion;
        }

        /// <summary>
        /// 保存入库失败信息，状态为未上报
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public BrokerResult SaveCustomFailData(NodeDbDataChangeDownloadDetails model)
        {
            // A fresh id is assigned on every call, so saving the same record twice creates two
            // failure rows. Writable public properties become parameters named after themselves,
            // so the SQL's @id, @tableName, @nodeDbVersion, @changeDataInfoUrl, @remark,
            // @dataVersion, @changeType and @errorMsg must match property names of the model.
            model.id = Guid.NewGuid().ToString("n");
            List<CustomDbParameter> parameters = new List<CustomDbParameter>();
            var type = model.GetType();
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var property in properties)
            {
                if (property.CanWrite)
                {
                    string name = property.Name;
                    // The exact full-name match covers only non-nullable DateTime. An unset value
                    // (MinValue) is replaced by the current time.
                    if (property.PropertyType.FullName == "System.DateTime")
                    {
                        DateTime v = Convert.ToDateTime(type.GetProperty(name).GetValue(model, null));
                        parameters.Add(new CustomDbParameter(name, (v == DateTime.MinValue ? DateTime.Now : v)));
                    }
                    else
                    {
                        parameters.Add(new CustomDbParameter(name, type.GetProperty(name).GetValue(model, null)));
                    }
                }
            }
            // The text timestamp with second precision fills execution_time, create_time and
            // update_time.
            parameters.Add(new CustomDbParameter("now", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            parameters.Add(new CustomDbParameter("node", OptimizedBrokerManager.GetInstance().CurrentNodeId));
            // The row starts with report_flag 0, report_type 0, retry_times 0 and is_del 0, the
            // values QueryReportFailureData selects on.
            string sql = "insert into vd_broker_node_db_data_report_failure(id,execution_time,table_name,node_db_version,node,create_time,change_data_info,is_del,remark,update_time,report_flag,data_version,change_type,retry_times,error_msg,report_type) values(@id,@now,@tableName,@nodeDbVersion,@node,@now,@changeDataInfoUrl,0,@remark,@now,0,@dataVersion,@changeType,0,@errorMsg,0)";
            bool result = sqlClient.ExecuteSql(sql, parameters);
            return new BrokerResult
            {
                Success = result
            };
        }

        /// <summary>
        /// 到远程服务器查询需要下载的数据
        /// </summary>
        /// <returns></returns>
        public BrokerResult<NodeDbDataChangeDownloadOutput> QueryNodeDbDataChangeInfo(NodeDbDataChangeDownloadInput model)
        {
            // Returns one page of change records after model.lastDataVersion. Each entry carries a
            // table name, a file URL and a data version.
            var headers = CreateSidHeader();
            var result = ApiRequester.ApiRequest<NodeDbDataChangeDownloadOutput, NodeDbDataChangeDownloadInput>(BrokerApiUrl.QueryNodeDbDataChangeInfoUrl, model, headers, "QueryNodeDbDataChangeInfo", 60000);
            return new BrokerResult<NodeDbDataChangeDownloadOutput>
            {
                Success = result.Success,
                Message = result.Message,
                ErrorCode = result.ErrorCode,
                InnerData = result.InnerData
            };
        }

        #endregion 查询所需同步数，数据

        /// <summary>
        /// 更新本地数据库最大数据版本
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public BrokerResult UpdateLocalMaxDataVersion(long version)
        {
            // Uses the same static lock as BuildInsertOrUpdate and UpdateNodeId, so the high-water
            // mark is not written while a locked merge or node update is running.
            lock (_locker)
            {
                try
                {
                    // REPLACE writes the single 'maxVersion' row. The value is a long formatted
                    // into the SQL text, so it needs no quoting.
                    string sql = $"replace into localNodeDataVersion(id,dataVersion) values('maxVersion',{version})";
                    var success = sqlClient.ExecuteSql(sql);
                    if (!success)
                    {
                        GalvivelLogger.WriteLineAsync($"[UpdateLocalMaxDataVersion] SQL执行失败，version={version}");
                    }
                    return new BrokerResult { Success = success };
                }
                catch (Exception e)
                {
                    GalvivelLogger.WriteException(e);
                    return new BrokerResult { Success = false, Message = "更新本地数据最大版本号异常: " + e.Message };
                }
            }
        }

        #endregion 同步节点数据变动记录

        #region 初始化数据库

        /// <summary>
        /// 通过缓存的方式加载表结构
        /// </summary>
        public void InitTableScheme()
        {
            dicTableColumns = new Dictionary<string, List<TableColumnEntity>>();
            var tables = QueryDatabaseTables().Select(table => new
            {
                table,
                columns = QueryTableColumns(table.name)
            }).Select(a => (a.table, a.columns));

            foreach (var (table, columns) in tables)
            {
                this.dicTableColumns.Add(table.name, columns);
            }
        }

        public List<TableColumnEntity> GetTableColumnEntities(string tableName)
        {
            if (dicTableColumns.ContainsKey(tableName))
            {
                return dicTableColumns[tableName];
            }
            return QueryTableColumns(tableName);
        }


        /// <summary>
        /// 查询表字段
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public List<TableColumnEntity> QueryTableColumns(string tableName)
        {
            List<TableColumnEntity> cols = new List<TableColumnEntity>();
            try
            {
                string sql = "PRAGMA  table_info(" + tableName + ")";
                cols = sqlClient.GetListBySql<TableColumnEntity>(sql);
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
            }
            return cols;
        }

        /// <summary>
        /// 查询本地数据库字典表
        /// </summary>
        /// <returns></returns>
        public List<TableNameEntity> QueryDatabaseTables()
        {
            List<TableNameEntity> cols = new List<TableNameEntity>();
            try
            {
                // Only objects of type 'table' are listed. Views and indexes are excluded, while
                // internal tables such as sqlite_sequence are included when present.
                string sql = "select type,name,tbl_name,rootpage from sqlite_master where type='table'";
                cols = sqlClient.GetListBySql<TableNameEntity>(sql);
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
            }
            return cols;
        }

        #region checkExist

        /// <summary>
        /// Returns (isInsert, isUpdate). With no stored row it returns (true, true) and callers
        /// insert. With a stored row it returns false for insert and compares timestamps. Identical
        /// texts mean no update. If either text is empty but they differ, it updates without
        /// parsing. Otherwise the parsed times decide, and an unparsable time throws to the caller.
        /// </summary>
        protected Tuple<bool, bool> CheckExists(CheckUpdateOrInsertModel data, string updateTime)
        {
            bool isInsert = true;
            bool isUpdate = true;
            if (data != null)
            {
                isInsert = false;
                isUpdate = string.Compare(updateTime, data.update_time, StringComparison.OrdinalIgnoreCase) != 0;
                if (!string.IsNullOrEmpty(updateTime) && !string.IsNullOrEmpty(data.update_time) && isUpdate)
                {
                    DateTime dt1 = Convert.ToDateTime(updateTime);
                    DateTime dt2 = Convert.ToDateTime(data.update_time);

                    // Both times fall in the same second field and lie less than a second apart,
                    // so the fraction decides. For example, 12:00:05.250 against 12:00:05.120
                    // compares 250 with 120 and updates.
                    if (dt1.Second == dt2.Second)
                    {
                        if (Math.Abs((dt1 - dt2).TotalSeconds) < 1)
                        {
                            // Without a dot, LastIndexOf returns -1, so the whole string is
                            // parsed. That fails and counts as 0, so two such values never trigger
                            // an update here.
                            int pos1 = updateTime.LastIndexOf(".") + 1;
                            string s1 = updateTime.Substring(pos1, updateTime.Length - pos1);

                            int pos2 = data.update_time.LastIndexOf(".") + 1;
                            string s2 = data.update_time.Substring(pos2, data.update_time.Length - pos2);

                            isUpdate = (int.TryParse(s1, out var n1) ? n1 : 0) > (int.TryParse(s2, out var n2) ? n2 : 0);
                            return new Tuple<bool, bool>(isInsert, isUpdate);
                        }
                    }
                    // Times in different seconds, or a full second or more apart, are compared as
                    // plain DateTime values, and the newer incoming time updates.
                    isUpdate = dt1 > dt2;
                }
            }
            return new Tuple<bool, bool>(isInsert, isUpdate);
        }

        /// <summary>
        /// 检查需要插入或更新
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="keyName"></param>
        /// <param name="keyID"></param>
        /// <param name="updateTime"></param>
        /// <returns></returns>
        protected Tuple<bool, bool> CheckExists(string tableName, string keyName, string keyID, string updateTime)
        {
            bool isInsert = true;
            bool isUpdate = true;
            // update_time 按文本读出，保留毫秒（读成时间再转文本会丢掉毫秒）
            string sqlCheck = "select " + keyName + ",cast(update_time as text) update_time  from " + tableName + " where " + keyName + "= @keyID";
            List<CustomDbParameter> parameters = new List<CustomDbParameter>
            {
                new CustomDbParameter("@keyID", keyID)
            };
            CheckUpdateOrInsertModel result = sqlClient.GetListBySql<CheckUpdateOrInsertModel>(sqlCheck, parameters).FirstOrDefault();
            if (result != null)
            {
                isInsert = false;
                isUpdate = string.Compare(updateTime, result.update_time, StringComparison.OrdinalIgnoreCase) != 0;
                if (!string.IsNullOrEmpty(updateTime) && !string.IsNullOrEmpty(result.update_time) && isUpdate)
                {
                    DateTime dt1 = Convert.ToDateTime(updateTime);
                    DateTime dt2 = Convert.ToDateTime(result.update_time);

                    if (dt1.Second == dt2.Second)
                    {
                        if (Math.Abs((dt1 - dt2).TotalSeconds) < 1)
                        {
                            int pos1 = updateTime.LastIndexOf(".") + 1;
                            string s1 = updateTime.Substring(pos1, updateTime.Length - pos1);

                            int pos2 = result.update_time.LastIndexOf(".") + 1;
                            string s2 = result.update_time.Substring(pos2, result.update_time.Length - pos2);
                            isUpdate = (int.TryParse(s1, out var n1) ? n1 : 0) > (int.TryParse(s2, out var n2) ? n2 : 0);
                            return new Tuple<bool, bool>(isInsert, isUpdate);
                        }
                    }
                    isUpdate = dt1 > dt2;
                }
            }
            return new Tuple<bool, bool>(isInsert, isUpdate);
        }

        #endregion checkExist

        #endregion 初始化数据库

        #region 检查数据库

        /// <summary>
        /// UpdateNodeId
        /// </summary>
        /// <returns></returns>
        public BrokerResult<string> GetNodeId(string staffCaOrganizeId, string organizeDeviceId)
        {
            // A node id already stored for this device is returned at once. Otherwise the server
            // is asked, and its answer is saved before returning. A failed or null server reply
            // returns Success = false with the server message, if any.
            var nodeId = QueryLocalNodeId(organizeDeviceId);
            if (string.IsNullOrEmpty(nodeId))
            {
                //向服务器查询NodeId
                GetNodeIdInput nodeInput = new GetNodeIdInput
                {
                    deviceUniqueId = organizeDeviceId,
                    dataOwnerOrg = staffCaOrganizeId,
                };
                var r = QueryNodeIdByDeviceUniqueIdAndDataOwnerOrg(nodeInput);
                if (r != null && r.Success)
                {
                    nodeId = r.InnerData.id;
                    // SaveNodeId stores the device id held by OptimizedBrokerManager, not the
                    // organizeDeviceId passed to this method.
                    SaveNodeId(r.InnerData.id);
                }
                else
                {
                    return new BrokerResult<string>
                    {
                        Success = false,
                        Message = r?.Message
                    };
                }
            }
            return new BrokerResult<string>
            {
                Success = true,
                InnerData = nodeId
            };
        }
        /// <summary>
        /// Returns "" when no node row matches the device or when the query throws.
        /// </summary>
        public string QueryLocalNodeId(string organizeDeviceId)
        {
            try
            {
                string sqlCheck = "select * from vd_broker_node where device_unique_id=@deviceId";
                CustomDbParameter paramInput = new CustomDbParameter("deviceId", organizeDeviceId);
                vd_broker_node check = sqlClient.GetListBySql<vd_broker_node>(sqlCheck, new List<CustomDbParameter> { paramInput })
                    .FirstOrDefault();
                if (check != null)
                {
                    return check.id;
                }
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
            }
            return string.Empty;
        }

        public BrokerResult<NodeIdOutputModel> QueryNodeIdByDeviceUniqueIdAndDataOwnerOrg(GetNodeIdInput model)
        {
            var headers = CreateSidHeader();
            var result = ApiRequester.ApiRequest<NodeIdOutputModel, GetNodeIdInput>(BrokerApiUrl.QueryNodeIdByDeviceUniqueIdAndDataOwnerOrg, model, headers, "QueryNodeIdByDeviceUniqueIdAndDataOwnerOrg", 60000);
            return new BrokerResult<NodeIdOutputModel>
            {
                Success = result.Success,
                Message = result.Message,
                ErrorCode = result.ErrorCode,
                InnerData = result.InnerData
            };
        }

        public bool SaveNodeId(string id)
        {
            try
            {
                // REPLACE upserts by id and writes only id and device_unique_id, so the other
                // columns of a replaced row are reset to their defaults.
                string sqlNode = "replace into vd_broker_node(id,device_unique_id) values(@id,@device_unique_id)";
                List<CustomDbParameter> paramsNode = new List<CustomDbParameter>();
                paramsNode.Add(new CustomDbParameter("id", id));
                paramsNode.Add(new CustomDbParameter("device_unique_id", OptimizedBrokerManager.GetInstance().OrganizeDeviceId));
                return sqlClient.ExecuteSql(sqlNode, paramsNode);
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
                return false;
            }
        }

        /// <summary>
        /// 远程登陆
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public BrokerResult<CcLoginResultOutput> Login(CcLoginParamInput model)
        {
            // Posts the login model and passes the server's reply through unchanged apart from the
            // wrapper type.
            var headers = CreateSidHeader();
            var result = ApiRequester.ApiRequest<CcLoginResultOutput, CcLoginParamInput>(BrokerApiUrl.LoginUrl, model, headers, "Login", 60000);
            return new BrokerResult<CcLoginResultOutput>
            {
                Success = result.Success,
                Message = result.Message,
                ErrorCode = result.ErrorCode,
                InnerData = result.InnerData
            };
        }


        #region 更新当前数据库

        /// <summary>
        /// Brings the schema up to date. It pulls newer version rows from the server, picks the
        /// upgrade range (from the highest new baseline onward, otherwise everything after the
        /// current version), runs the DDL, vacuums, reloads the column cache, checks the structure
        /// against the server, and finally loads baseline data. If any exception is thrown, the
        /// version rows above the starting version are deleted again.
        /// </summary>
        public BrokerResult QueryNodeDbVersionAndUpdateLocal()
        {
            //查询离线时间，用于计算同步进度
            var r = QueryOffLineTime();
            if (r != null && r.Success)
            {
                if (!string.IsNullOrEmpty(r.InnerData?.offLineTime))
                {
                    // offLineTime arrives as text and is read as whole seconds.
                    OffLineSecond = Convert.ToInt32(r.InnerData.offLineTime);
                }
            }
            // Shows an early progress message. With nothing downloaded yet, CurrentNumber becomes
            // 1 and the remaining count is 0 - 1 = -1, which is under 300, so SpendTimeSecond = (0
            // + 0 - 1) × 2 = -2. That is non-zero and below 3600, so the message is raised.
            AsyncCalcProcess(false);
            NodeDbVersionParamInput model = QueryNodeDbVersion();
            //保存最大数据库版本号
            long curVersionSort = 0;
            if (model != null && model.items.Count > 0)
            {
                // Only the first returned node database is considered. Its highest successfully
                // applied version_sort becomes the starting point.
                curVersionSort = model.items[0].versionSort;

            }
            else
            {
                // With no successfully applied version, the org's node database is used at
                // versionSort 0. Its items stay null when no such database row exists.
                model = QueryNodeDbId(OptimizedBrokerManager.GetInstance().StaffCaOrganizeId);
            }
            try
            {
                //从服务器返回版本历史
                var result = GetDbVersionWithoutTS(curVersionSort, model);
                if (!result.Success)
                {
                    return new BrokerResult { Success = false, Message = result.Message };
                }

                //如果已经是最新版本不需要更新
                if (result.InnerData == true)
                {
                    //1.根据当前本地数据版本号，获取所有的升级脚本
                    List<vd_broker_node_db_version> afterBaselineVersions;
                    // Finds the highest baseline version above the current one. Versions below it
                    // are not applied.
                    var maxBaseVersion = QueryMaxBaseVersion(curVersionSort);
                    if (maxBaseVersion != null)
                    {
                        afterBaselineVersions = QueryNewNodeVersionList(maxBaseVersion.version_sort);
                        if (afterBaselineVersions != null)
                        {
                            // QueryNewNodeVersionList is strictly greater-than, so the baseline
                            // itself is put in front. For example, current 3, baselines 5 and 8,
                            // versions up to 10 give [8, 9, 10].
                            afterBaselineVersions.Insert(0, maxBaseVersion);
                        }
                        else
                        {
                            afterBaselineVersions = new List<vd_broker_node_db_version>
                            {
                                maxBaseVersion
                            };
                        }
                    }
                    else
                    {
                        afterBaselineVersions = QueryNewNodeVersionList(curVersionSort);
                    }


                    if (afterBaselineVersions != null && afterBaselineVersions.Count > 0)
                    {
                        //2.获取在线的数据库更新脚本
                        var queryResult = UpdateDBStructure(afterBaselineVersions, curVersionSort, model);
                        if (!queryResult.Success)
                        {
                            return new BrokerResult { Success = false, Message = queryResult.Message };
                        }
                        //3.重新查询NodeDb数据版本
                        VacuumDb();
                        InitTableScheme();
                        string checkMessage = CheckDbStructure();
                        if (!string.IsNullOrEmpty(checkMessage))
                        {
                            return new BrokerResult { Success = false, Message = "数据库结构校验失败" + checkMessage };
                        }
                        //执行数据库脚本后，会清空诊间数据，下载基线之后的诊间数据
                        return UpdateAndDownloadVersionData(queryResult.InnerData);
                    }
                }
                // Reached when no newer version was found or no version rows lie above the start,
                // leaving the database untouched.
                return new BrokerResult();
            }
            catch (Exception e)
            {
                //删除失败的数据
                ClearDBVersionData(curVersionSort);
                return new BrokerResult { Success = false, Message = "更新失败：" + e.Message };
            }
        }
        /// <summary>
        /// 到远程服务器查询需要下载的数据
        /// </summary>
        /// <returns></returns>
        public BrokerResult<OffLineDateOutput> QueryOffLineTime()
        {
            // Asks the server how long this node has been offline, identified by CurrentNodeId.
            var offLineDateInput = new OffLineDateInput
            {
                nodeId = OptimizedBrokerManager.GetInstance().CurrentNodeId
            };
            var headers = CreateSidHeader();
            var result = ApiRequester.ApiRequest<OffLineDateOutput, OffLineDateInput>(BrokerApiUrl.QueryOffLineTimeByNodeIdUrl, offLineDateInput, headers, "QueryOffLineTime", 60000);
            return new BrokerResult<OffLineDateOutput>
            {
                Success = result.Success,
                Message = result.Message,
                ErrorCode = result.ErrorCode,
                InnerData = result.InnerData
            };
        }
        /// <summary>
        /// 批量查询当前节点所有库的版本信息
        /// </summary>
        /// <returns></returns>
        public NodeDbVersionParamInput QueryNodeDbVersion()
        {
            NodeDbVersionParamInput model = new NodeDbVersionParamInput();
            // Counts only versions with is_update_success=1, so versions that were downloaded but
            // not yet applied do not raise the starting point.
            string sqlAllDb = "SELECT a.id nodeDbId, IFNULL(MAX(b.version_sort),0) versionSort \r\n            FROM vd_broker_node_db AS a LEFT JOIN vd_broker_node_db_version AS b  ON b.node_db = a.id where b.is_update_success=1 group by a.id;";
            model.items = sqlClient.GetListBySql<NodeDbVersionParamItem>(sqlAllDb);
            return model;
        }

        public NodeDbVersionParamInput QueryNodeDbId(string orgID)
        {
            NodeDbVersionParamInput model = new NodeDbVersionParamInput();
            // Takes the first node database of the org and starts it at versionSort 0. items stays
            // unset when none is found.
            string sqlAllDb = "SELECT * FROM vd_broker_node_db where data_owner_org=@orgID";
            List<CustomDbParameter> parameters = new List<CustomDbParameter>
            {
                new CustomDbParameter("@orgID", orgID)
            };
            var v = sqlClient.GetListBySql<Models.Entity.vd_broker_node_db>(sqlAllDb, parameters).FirstOrDefault();
            if (v != null)
            {
                model.items = new List<NodeDbVersionParamItem>
                {
                    new NodeDbVersionParamItem { nodeDbId = v.id, versionSort = 0 }
                };
            }
            return model;
        }

        /// <summary>
        /// 从本地数据库找版本
        /// </summary>
        public List<vd_broker_node_db_version> QueryNewNodeVersionList(long curVersionSort)
        {
            try
            {
                // Strictly greater than the given sort and in ascending order, which is the order
                // the DDL must be applied in.
                string sql = "select * from vd_broker_node_db_version where version_sort > @versionSort order by version_sort asc";
                List<CustomDbParameter> paramters = new List<CustomDbParameter>();
                paramters.Add(new CustomDbParameter("versionSort", curVersionSort));
                return sqlClient.GetListBySql<vd_broker_node_db_version>(sql, paramters);
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
                return new List<vd_broker_node_db_version>();
            }
        }

        public vd_broker_node_db_version QueryMaxBaseVersion(long curVersionSort)
        {
            try
            {
                // Descending order plus FirstOrDefault returns the highest baseline above the
                // given sort. The result is null when there is none or when the query throws.
                string sql = "select * from vd_broker_node_db_version where is_base_version=1 and  version_sort > @versionSort order by version_sort desc";
                List<CustomDbParameter> paramters = new List<CustomDbParameter>() {
                    new CustomDbParameter("@versionSort", curVersionSort)
                };
                return sqlClient.GetListBySql<vd_broker_node_db_version>(sql, paramters).FirstOrDefault();
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
                return null;
            }
        }

        /// <summary>
        /// 优化数据库
        /// </summary>
        public void VacuumDb()
        {
            try
            {
                // VACUUM rebuilds the whole file and cannot run inside an open transaction.
                // Failures are only logged.
                sqlClient.ExecuteSql("VACUUM;");
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
            }
        }

        /// <summary>
        /// 校验本地数据库结构与服务器版本结构是否一致
        /// </summary>
        /// <returns></returns>
        private string CheckDbStructure()
        {
            // Collects one message for each server-listed table or column missing from the column
            // cache. An empty string means everything matched, and it is also returned when the
            // server request fails, so no check runs in that case.
            string msg = string.Empty;
            try
            {
                var result = QueryNodeDbVersionStructureById();
                if (result != null && result.Success)
                {
                    result.InnerData.ForEach(x =>
                    {
                        string message = IsExist(x.tableName, x.columnName);
                        if (!string.IsNullOrEmpty(message))
                        {
                            msg += message;
                        }
                    });
                }
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
                return e.Message;
            }
            return msg;
        }

        /// <summary>
        /// 检查表和列是否存在
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public string IsExist(string tableName, string columnName)
        {
            // Checks against the cache only, so it reflects the state at the last InitTableScheme
            // call.
            if (!dicTableColumns.ContainsKey(tableName))
            {
                return "表" + tableName + "不存在；";
            }
            if (!dicTableColumns[tableName].Exists(x => x.name == columnName))
            {
                return "表" + tableName + "中，列" + columnName + "不存在；";
            }
            return string.Empty;
        }

        /// <summary>
        /// 到远程服务器查询当前数据库版本的表结构
        /// </summary>
        /// <returns></returns>
        public BrokerResult<List<NodeDbVersionStructureOutput>> QueryNodeDbVersionStructureById()
        {
            // Asks for the column list of the version returned by GetCurrentDbVerison.
            var headers = CreateSidHeader();
            var input = new NodeDbVersionStructureInput
            {
                nodeDbVersionId = GetCurrentDbVerison()
            };
            var result = ApiRequester.ApiRequest<List<NodeDbVersionStructureOutput>, NodeDbVersionStructureInput>(BrokerApiUrl.QueryNodeDbVersionStructureById, input, headers, "QueryNodeDbVersionStructureById", 60000);
            return new BrokerResult<List<NodeDbVersionStructureOutput>>
            {
                Success = result.Success,
                Message = result.Message,
                ErrorCode = result.ErrorCode,
                InnerData = result.InnerData
            };
        }


        /// <summary>
        /// 从服务器找版本
        /// </summary>
        /// <param name="curVersionSort"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        private BrokerResult<bool> GetDbVersionWithoutTS(long curVersionSort, NodeDbVersionParamInput model)
        {
            // Pages through the server's version history using model.items[0].versionSort as the
            // cursor. Each page is sorted and saved, and the cursor moves to the page's highest
            // sort until an empty page arrives. For example, cursor 3 with a page holding 4 and 5
            // saves both and moves to 5, and then an empty page ends the loop. InnerData is true
            // once any page was saved.
            bool result = false;
            string msg = string.Empty;
            while (true)
            {
                var headers = CreateSidHeader();
                var get = ApiRequester.ApiRequest<List<NodeDbVersionDTO>, NodeDbVersionParamInput>(BrokerApiUrl.QueryNodeDbVersionListUrl, model, headers, "QueryNodeDbVersionListUrl", 60000);
                if (get != null && get.Success)
                {
                    //按版本排序
                    var all = get.InnerData?.OrderBy(e => e.versionSort).ToList();
                    if (all != null && all.Count > 0)
                    {
                        var r = UpdateLocalDbVersion(all);
                        if (r.Success)
                        {
                            //更新版本查询条件
                            model.items[0].versionSort = all[all.Count - 1].versionSort;
                            result = true;
                        }
                        else
                        {
                            msg = r.Message ?? "保存数据库版本信息失败，请重新打开App";
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    //删除失败的数据
                    ClearDBVersionData(curVersionSort);
                    msg = get?.Message ?? "未获取到数据库版本信息，请重新打开App";
                    break;
                }
            }
            return new BrokerResult<bool>
            {
                Success = string.IsNullOrEmpty(msg),
                InnerData = result,
                Message = msg
            };
        }

        /// <summary>
        /// Makes the last row of the sorted batch the current version. All other rows are cleared
        /// first, then each row is inserted or updated with is_current_version set only on that
        /// last one. Every row is stored with is_update_success 0, so QueryNodeDbVersion ignores it
        /// until its DDL has run. It stops at the first failed write, and earlier rows stay
        /// written.
        /// </summary>
        public BrokerResult UpdateLocalDbVersion(List<NodeDbVersionDTO> models)
        {
            if (models.Count > 0)
            {
                string id = models[models.Count - 1].id;
                string sql = "update vd_broker_node_db_version set is_current_version=0 where id<>@id";
                List<CustomDbParameter> parameters = new List<CustomDbParameter>
                {
                    new CustomDbParameter("@id", id)
                };
                // The configured version id is set before any database write, so it already points
                // to the new version if the writes below fail.
                AppBaseConfig.Instance.NodeDatabaseVersion = id;
                //更新数据版本信息
                if (sqlClient.ExecuteSql(sql, parameters))
                {
                    for (int i = 0; i < models.Count; i++)
                    {
                        var item = models[i];
                        var dbModel = sqlClient.GetEntity<vd_broker_node_db_version>(item.id);
                        vd_broker_node_db_version info = new vd_broker_node_db_version
                        {
                            id = item.id,
                            create_time = item.createTime,
                            update_time = item.updateTime,
                            is_del = item.isDel,
                            node_db = item.nodeDb,
                            version_no = item.versionNo,
                            version_sort = item.versionSort,
                            is_current_version = i == models.Count - 1 ? 1 : 0,
                            is_need_application_update = item.isNeedApplicationUpdate,
                            remark = item.remark,
                            is_update_success = 0,
                            is_base_version = item.isBaseVersion,
                            base_version_datalist = null,
                            structure_dtos = null,
                            updateinfo_dtos = null
                        };
                        // Insert when the id is not stored yet, update otherwise. Insert counts as
                        // success when it reports at least one row.
                        bool success = dbModel == null ? sqlClient.Insert(info) > 0 : sqlClient.Update(info);
                        if (!success)
                        {
                            return new BrokerResult
                            {
                                Success = false,
                                Message = "数据库版本信息更新失败：id=" + item.id + ";version_no=" + item.versionNo
                            };
                        }
                    }
                }
            }
            return new BrokerResult();
        }

        /// <summary>
        /// With isDbVersion, every 100 steps the estimate becomes remaining × seconds per step + 2
        /// s per pending table. For example, 600 remaining, 100 steps in 50 s and 3 pending tables
        /// give 600 × 0.5 + 6 = 306 s. Without it, fewer than 300 remaining count 2 s each, and
        /// otherwise remaining / 30.
        /// </summary>
        private void AsyncCalcProcess(bool isDbVersion = true)
        {
            Interlocked.Increment(ref CurrentNumber);
            Interlocked.Increment(ref OperateCount);
            if (isDbVersion)
            {
                if (OperateCount == 1)
                {
                    //开始计算
                    stopwatch.Start();
                }
                else
                if (OperateCount >= 100)
                {
                    //每一百次计算计算预计时间
                    SpendTimeSecond = (long)(((TotalDownloadNumber - CurrentNumber) * (stopwatch.Elapsed.TotalSeconds / OperateCount))) + insertData.Count * 2;
                    // Resets the window so the next estimate averages only the next 100 steps.
                    Interlocked.Exchange(ref OperateCount, 0);
                    stopwatch.Restart();
                }
            }
            else
            {
                if ((TotalDownloadNumber - CurrentNumber) < 300)
                {
                    //剩余的小于300条，按每条2秒计算
                    SpendTimeSecond = (TotalDownloadNumber + insertData.Count - CurrentNumber) * 2;
                }
                else
                {
                    //每执行30次减1秒
                    SpendTimeSecond = (TotalDownloadNumber - CurrentNumber) / 30;
                }
            }
            string message;
            decimal p;
            if (TotalDownloadNumber != 0)
            {
                // Pending tables are added to the divisor, and the value is capped at 100. For
                // example, 250 done of 1000 with nothing pending shows 25.00%.
                var percent = Convert.ToDecimal(CurrentNumber) * 100 / (TotalDownloadNumber + insertData.Count);
                percent = percent > 100 ? 100 : percent;
                p = percent;
                message = string.Format("{0:F2}%\n本终端{1}未在线，为保障数据的准确性，必须先行验证数据。\n检测到待同步数据{2}条，预计同步时间{3}。", percent, GetSpendTime(OffLineSecond, "一段时间"), TotalDownloadNumber, GetSpendTime(SpendTimeSecond, "0秒"));
            }
            else
            {
                p = 100;
                message = "本终端" + GetSpendTime(OffLineSecond, "一段时间") + "未在线，为保障数据的准确性，必须先行验证数据。\n正在计算同步时间...";
            }

            // Events are throttled: only while the estimate is non-zero and under an hour, and
            // only at least 300 ms apart or after a change of one percentage point or more.
            if (SpendTimeSecond != 0 && SpendTimeSecond < 3600)
            {
                DateTime now = DateTime.UtcNow;
                bool timeOk = (now - _lastProcessReportTime).TotalMilliseconds >= 300;        // 间隔 ≥ 300 ms
                bool percentChanged = Math.Abs(p - _lastProcessPercent) >= 1;                 // 进度涨幅 ≥ 1%

                if (timeOk || percentChanged)
                {
                    EventHelper.ProcessChanged?.Invoke(message);
                    _lastProcessReportTime = now;
                    _lastProcessPercent = p;
                }
            }
        }

        /// <summary>
        /// Splits seconds into days, hours, minutes and seconds and leaves out zero parts. For
        /// example, 3725 gives 1时2分5秒. Zero or negative input returns defStr, because no part is
        /// then above zero.
        /// </summary>
        private string GetSpendTime(long second, string defStr)
        {
            var day = second / 3600 / 24;
            var hour = second % 86400 / 3600;
            var minute = second % 3600 / 60;
            var ss = second % 60;
            StringBuilder sb = new StringBuilder();
            if (day > 0)
            {
                sb.Append($"{day}天");
            }
            if (hour > 0)
            {
                sb.Append($"{hour}时");
            }
            if (minute > 0)
            {
                sb.Append($"{minute}分");
            }
            if (ss > 0)
            {
                sb.Append($"{ss}秒");
            }
            if (sb.ToString().Length == 0)
            {
                return defStr;
            }
            return sb.ToString();
        }

        public bool ClearDBVersionData(long curVersionSort)
        {
            // Both statements run in one call: version rows above the given sort are deleted, and
            // the row at that sort is flagged current again. If no row has that sort, no row ends
            // up flagged.
            string sql = "delete from vd_broker_node_db_version where version_sort > @versionSort; "
                         + "update vd_broker_node_db_version set is_current_version=1 where version_sort=@versionSort;";
            List<CustomDbParameter> paramters = new List<CustomDbParameter>();
            paramters.Add(new CustomDbParameter("versionSort", curVersionSort));
            return sqlClient.ExecuteSql(sql, paramters);
        }

        #region 更新当前节点数据库

        /// <summary>
        /// 更新当前节点数据库
        /// </summary>
        /// <param name="afterBaselineVersions"></param>
        /// <param name="curVersionSort"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        private BrokerResult<List<NodeDbVersionDTO>> UpdateDBStructure(List<vd_broker_node_db_version> afterBaselineVersions, long curVersionSort, NodeDbVersionParamInput model)
        {
            //查询新版本的数据库脚本
            NodeDbVersionByIDParamItem item = new NodeDbVersionByIDParamItem
            {
                versionIds = afterBaselineVersions.Select(x => x.id).ToList(),
                nodeDbId = model.items[0].nodeDbId,
                versionSort = curVersionSort
            };
            var headers = CreateSidHeader();
            var get = ApiRequester.ApiRequest<List<NodeDbVersionDTO>, NodeDbVersionByIDParamItem>(BrokerApiUrl.QueryNodeDbVersionUrl, item, headers, "QueryNodeDbVersionUrl", 60000);
            if (get != null && get.Success)
            {
                var result = get.InnerData?.OrderBy(e => e.versionSort).ToList();
                if (result != null && result.Count > 0)
                {
                    //操作数据库
                    foreach (NodeDbVersionDTO dto in result)
                    {
                        var list = dto.updateInfoDTOS;
                        if (list != null)
                        {
                            // DDLUtils turns the version's update entries into a single SQL string
                            // that runs as one ExecuteSql call.
                            string pipeSql = DDLUtils.CreateSqlFromUpdateInfoModel(list);
                            if (!sqlClient.ExecuteSql(pipeSql))
                            {
                                //更新失败，清理数据库版本
                                ClearDBVersionData(curVersionSort);
                                return new BrokerResult<List<NodeDbVersionDTO>>
                                {
                                    Success = false,
                                    Message = "sql执行失败：" + pipeSql
                                };
                            }
                            else
                            {
                                //更新成功，认为是可以使用的数据库版本
                                string updateSql = "update vd_broker_node_db_version set is_update_success=1 where id=@id ";
                                List<CustomDbParameter> parameters = new List<CustomDbParameter>
                                {
                                    new CustomDbParameter("@id", dto.id)
                                };
                                // A failure to mark the version returns an error without removing
                                // any version rows.
                                if (!sqlClient.ExecuteSql(updateSql, parameters))
                                {
                                    return new BrokerResult<List<NodeDbVersionDTO>>
                                    {
                                        Success = false,
                                        Message = "sql执行失败：" + updateSql
                                    };
                                }
                            }
                        }
                    }
                }
                //返回结果
                return new BrokerResult<List<NodeDbVersionDTO>>
                {
                    Success = true,
                    InnerData = result ?? new List<NodeDbVersionDTO>()
                };
            }
            else
            {
                //更新失败，清理数据库版本
                ClearDBVersionData(curVersionSort);
                return new BrokerResult<List<NodeDbVersionDTO>>
                {
                    Success = false,
                    Message = get?.Message ?? "由于网络原因，未获取到数据库版本信息，请重试"
                };
            }
        }
        /// <summary>
        /// 通过对接注入料的库接口，及基线数据，由于基线之后的数据都会清空，所以不能异步。因为界面上会马上访问诊间数据。
        /// </summary>
        /// <param name="nodeDbDataList"></param>
        /// <returns></returns>
        private BrokerResult UpdateAndDownloadVersionData(List<NodeDbVersionDTO> nodeDbDataList)
        {
            // Loads the first baseline version that carries a data list, in ascending dataVersion
            // order, and then refreshes TotalDownloadNumber for changes made after the baseline.
            // An exception becomes a failed result with its message, and an empty list simply
            // succeeds.
            try
            {
                //找到基线数据
                if (nodeDbDataList.Count > 0)
                {
                    var baseLine = nodeDbDataList.Find(e => e.isBaseVersion == 1);
                    if (baseLine != null && baseLine.baseVersionDataList != null)
                    {
                        //客户端以前缓存的数据库会和服务器不一致，这回导致同步不成功,以服务器端为准生成数据库
                        //如果根据各个客户端本地的数据库再同步一次服务器数据很慢，而且导致升级失败。
                        //客户端已经缓存的话，暂时还是以客户端为准。
                        //1.下载基线数据
                        DownloadBaselineDataThenLoadMore(baseLine.baseVersionDataList.OrderBy(x => x.dataVersion).ToList());
                        //2.查询基线后需要下载的数据数量
                        var r = QueryNodeDbDataChangeInfoTotalNumForHttp();
                        if (r != null && r.Success && r.InnerData != null)
                        {
                            TotalDownloadNumber = r.InnerData.totalNum;
                        }
                    }
                }
                return new BrokerResult();
            }
            catch (Exception e)
            {
                return new BrokerResult { Success = false, Message = "同步基线数据失败:" + e.Message };
            }
        }
        /// <summary>
        /// 加载基线数据，返回
        /// </summary>
        /// <param name="models"></param>
        private void DownloadBaselineDataThenLoadMore(List<NodeDbVersionBaseVersionData> models)
        {
            // Files are processed in the given ascending order. The first failed download or
            // insert stops the loop, and the last file loaded is saved as maxVersion. For example,
            // files at versions 10, 20 and 30 where 30 fails save 20, so change downloads resume
            // after 20.
            long maxVersion = int.MinValue;
            foreach (NodeDbVersionBaseVersionData model in models)
            {
                var result = DownloadBusinessCsvDataFromOSS(model.dataFileUrl).Result;
                if (result.Success)
                {
                    // No retry is made here, unlike the three attempts in the change download
                    // loops.
                    if (!BuildInsert(model, result.InnerData))
                    {
                        break;
                    }
                    maxVersion = model.dataVersion;
                }
                else
                {
                    GalvivelLogger.WriteLineAsync("csv文件下载失败：data:" + model.dataFileUrl + ";message:" + result.Message);
                    break;
                }
            }
            if (maxVersion > int.MinValue)
            {
                UpdateLocalMaxDataVersion(maxVersion);
            }
        }

        /// <summary>
        /// Sends every CSV row as a plain INSERT inside one transaction, with no existence or
        /// update_time check. Columns come from QueryImportTableColumns in CSV order. Returns the
        /// transaction outcome, false on an exception, and true without inserting anything when no
        /// column matches.
        /// </summary>
        public bool BuildInsert(NodeDbVersionBaseVersionData model, DataTable dtSource)
        {
            model.tableName = FormatTableName(model.tableName);
            // 获取表结构
            List<TableColumnEntity> columns = QueryImportTableColumns(model.tableName, dtSource);
            // 生成插入SQL语句
            string columnNames = string.Join(",", columns.Select(x => x.name));
            var paramNames = "@" + string.Join(",@", columns.Select(x => x.name));
            string sql = $"insert into {model.tableName} ({columnNames})" +
                                    $" values({paramNames})";
            // The SQL built above is only executed when at least one column matched, so an empty
            // column list never reaches the database.
            if (columns.Count > 0)
            {
                try
                {
                    var result = sqlClient.DbContext.Ado.UseTran(() =>
                    {
                        List<CustomDbParameter> paramters = new List<CustomDbParameter>();
                        foreach (var dataRow in dtSource.Rows)
                        {
                            paramters.Clear();
                            foreach (TableColumnEntity t in columns)
                            {
                                // NULLs in NOT NULL columns become empty strings. Nullable columns
                                // keep DBNull.
                                if (((DataRow)dataRow)[t.name] == DBNull.Value && t.notnull == 1)
                                {
                                    paramters.Add(new CustomDbParameter($"@{t.name}", ""));
                                }
                                else
                                {
                                    paramters.Add(new CustomDbParameter($"@{t.name}", ((DataRow)dataRow)[t.name]));
                                }
                            }
                            sqlClient.ExecuteSql(sql, paramters);
                        }
                    });
                    if (!result.IsSuccess)
                    {
                        GalvivelLogger.WriteLineAsync(result.Message);
                    }
                    return result.IsSuccess;
                }
                catch (Exception e)
                {
                    GalvivelLogger.WriteException(e);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 通过dtSource返回一个表结构
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dtSource"></param>
        /// <returns></returns>
        private List<TableColumnEntity> QueryImportTableColumns(string tableName, DataTable dtSource)
        {
            // Keeps the CSV's column order and drops columns unknown to the cached schema. An
            // unknown table or a null source gives an empty list.
            List<TableColumnEntity> columns = new List<TableColumnEntity>();
            if (dtSource != null)
            {
                if (dicTableColumns.ContainsKey(tableName))
                {
                    foreach (DataColumn dc in dtSource.Columns)
                    {
                        var first = dicTableColumns[tableName].Find(e => e.name == dc.ColumnName);
                        if (first != null)
                        {
                            columns.Add(first);
                        }
                    }
                }
            }
            return columns;
        }

        #endregion 更新当前节点数据库

        #endregion

        #endregion 检查数据库

        #region 行为日志上报

        /// <summary>
        /// 检查行为日志是否有未上报的记录，有则进行上报；
        /// 如果遇到异常继续检查其他的；
        /// 返回异常时有一个为true，即认为还需要继续处理；
        /// </summary>
        /// <returns></returns>
        public BrokerResult ReportBusinessMsgRecord()
        {
            // Sends at most 100 unsent log rows per call and marks exactly those ids flag=1 after
            // a successful reply. With nothing to send, it returns an empty result.
            BrokerResult result = new BrokerResult();
            //查询未上报的日志
            var models = QueryUnReportBusinessMessage();
            if (models != null && models.Count > 0)
            {
                result = SaveBusinessMsgRecord(models);
                if (result != null && result.Success)
                {
                    //更新上报标识
                    string ids = CreateInParameter(models.Select(e => e.id).ToList());
                    string sql = "update business_msg_record set flag=1 where id in(" + ids + ")";
                    sqlClient.ExecuteSql(sql);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a quoted list for SQL IN: single quotes are doubled, "-- " is removed, blank ids
        /// are skipped and the trailing comma is trimmed. An empty input gives "", which makes the
        /// statement read in().
        /// </summary>
        public static string CreateInParameter(IEnumerable<string> ids)
        {
            string columns = string.Empty;
            foreach (var id in ids)
            {
                if (!string.IsNullOrEmpty(id.Trim()))
                {
                    columns += "'" + id.Replace("'", "''").Replace("-- ", "") + "',";
                }
            }
            return columns.TrimEnd(',');
        }

        public BrokerResult SaveBusinessMsgRecord(List<BusinessMessageRecordDetails> models)
        {
            BusinessMessageRecordInput input = new BusinessMessageRecordInput
            {
                records = models
            };
            var headers = CreateSidHeader();
            var result = ApiRequester.ApiRequest<object, BusinessMessageRecordInput>(BrokerApiUrl.SaveBusinessMsgRecord, input, headers, "SaveBusinessMsgRecord", 60000);
            return new BrokerResult { Success = result.Success, Message = result.Message, ErrorCode = result.ErrorCode };
        }

        public List<BusinessMessageRecordDetails> QueryUnReportBusinessMessage()
        {
            // flag=0 marks logs not yet sent. The limit keeps each request at 100 records.
            string sql = " select id,create_time, remark,business_msg_record_type,business_data_id,msg,ca_organize_id from business_msg_record where flag=0 limit 100";
            return sqlClient.GetListBySql<BusinessMessageRecordDetails>(sql);
        }

        #endregion 行为日志上报

        #region 上报数据

        /// <summary>
        /// 同步数据给hisapi,返回true时，需要先去同步一次变化的数据表
        /// </summary>
        /// <returns></returns>
        public BrokerResult ReportDataChangeInfo()
        {
            // Uploads pending zip files first, then reports what has an OSS URL. Rows belonging to
            // a transaction are reported as whole groups, and rows without a transaction id are
            // reported together. It fails only when rows existed and none could be uploaded, and
            // otherwise returns a plain result.
            List<string> ts = QuerySyncTransactionData();
            List<NodeDbDataChangeInfo> models = QuerySyncData();
            var uploadResult = UploadSyncData(models);
            if (!uploadResult.Success)
            {
                //同步出现异常
                if (models != null && models.Count > 0 && uploadResult.InnerData.Count == 0)
                {
                    //没有一条数据上报成功，就认为是上报失败，否则会出现死循环。
                    return new BrokerResult
                    {
                        Success = false,
                        Message = "上报变动数据失败，请重试！"
                    };
                }
            }
            if (uploadResult.InnerData.Count > 0)
            {
                //上报只关联了事务id的数据，需要另外处理
                ts.ForEach(id =>
                {
                    // Each group holds all live rows of the transaction, including ones reported
                    // earlier, so the whole transaction is sent together.
                    List<NodeDbDataChangeInfo> reportModels = QueryReportDataByTransId(id);
                    if (reportModels != null && reportModels.Count > 0)
                    {
                        // A group with any row still lacking its OSS URL is held back and tried
                        // again on a later call.
                        if (!reportModels.Exists(x => string.IsNullOrEmpty(x.change_data_info)))
                        {
                            ReportDataChangeInfo(reportModels);
                        }
                    }
                });
                // Only rows that were uploaded or already carried a URL in this call are reported
                // here.
                var tempList = uploadResult.InnerData.Where(x => string.IsNullOrEmpty(x.transaction_id)).ToList();
                if (tempList.Count > 0)
                {
                    ReportDataChangeInfo(tempList);
                }

            }

            return new BrokerResult();
        }

        /// <summary>
        /// 上报变动的数据
        /// </summary>
        /// <returns></returns>
        private BrokerResult ReportDataChangeInfo(List<NodeDbDataChangeInfo> reportDataList)
        {
            // After the request, every listed row is marked: report_flag 1 on success, or 3 with
            // retry_times raised by one on failure. Rows with retry_times above 3 are no longer
            // selected. For example, a row at 0 retries is excluded after its fourth failed
            // report.
            ReportDataChangeInfoParamInput model = new ReportDataChangeInfoParamInput
            {
                changeInfos = reportDataList,
                nodeId = OptimizedBrokerManager.GetInstance().CurrentNodeId
            };
            var headers = CreateSidHeader();
            var result = ApiRequester.ApiRequest<List<ReportDataChangeInfoParamOutput>, ReportDataChangeInfoParamInput>(BrokerApiUrl.ReportDataChangeInfoUrl, model, headers, "ReportDataChangeInfoUrl", 60000);
            //标记上报结果：成功为1；失败为3并累计重试次数，超过3次不再上报
            sqlClient.ExecuteSql($"update vd_broker_node_db_data_change_info set {(result.Success ? "report_flag=1" : "report_flag=3,retry_times=IFNULL(retry_times,0)+1")} where id in({CreateInParameter(reportDataList.Select(e => e.id))})");
            return new BrokerResult { Success = result.Success, Message = result.Message, ErrorCode = result.ErrorCode };
        }

        public List<string> QuerySyncTransactionData()
        {
            List<string> result = new List<string>();
            // zip_file_path != '' also excludes NULL paths, since comparing NULL in SQL never
            // yields true.
            string sql = $"select DISTINCT transaction_id  from vd_broker_node_db_data_change_info where is_del=0 and report_flag in(0,3)  and retry_times<=3 and  zip_file_path !='' order by create_time asc limit 1000";
            DataTable dt = sqlClient.GetDataTableWithSql(sql);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dataRow in dt.Rows)
                {
                    result.Add(dataRow[0].ToString());
                }
            }
            return result;
        }

        public List<NodeDbDataChangeInfo> QueryReportDataByTransId(string transId)
        {
            // The single parameter makes the IN list hold one value, so this matches one
            // transaction id.
            var sql = "select * FROM vd_broker_node_db_data_change_info WHERE transaction_id in (@transId) and is_del = 0";
            List<CustomDbParameter> parameters = new List<CustomDbParameter>
            {
                new CustomDbParameter("@transId", transId)
            };
            return sqlClient.GetListBySql<NodeDbDataChangeInfo>(sql, parameters);
        }

        /// <summary>
        /// 查询需要上报的数据
        /// </summary>
        /// <returns></returns>
        public List<NodeDbDataChangeInfo> QuerySyncData()
        {
            // Same filters as the transaction query, oldest first and at most 1000 rows per call.
            string sql2 = "select * from vd_broker_node_db_data_change_info where is_del=0 and report_flag in(0,3)  and retry_times<=3 and  zip_file_path !='' order by create_time asc limit 1000";
            return sqlClient.GetListBySql<NodeDbDataChangeInfo>(sql2);
        }

        /// <summary>
        /// 上报失败信息
        /// </summary>
        /// <returns></returns>
        public BrokerResult<bool> ReportNodeConsumeFailure()
        {
            //上报消费失败信息
            var headers = CreateSidHeader();
            // Sends up to 100 unsent failure rows in one request and marks them report_flag=1
            // after a successful reply. With none to send, it returns an empty result.
            List<BrokerNodeDbDataReportFailureEntity> models = QueryReportFailureData();
            if (models.Count > 0)
            {
                FailureEntityListModel list = new FailureEntityListModel
                {
                    list = models
                };
                var result = ApiRequester.ApiRequest<object, FailureEntityListModel>(BrokerApiUrl.ReportNodeConsumeFailureUrl, list, headers, "ReportNodeConsumeFailure", 60000);
                if (result.Success)
                {
                    sqlClient.ExecuteSql($"update vd_broker_node_db_data_report_failure set report_flag=1 where id in({CreateInParameter(models.Select(e => e.id))})");
                }
                return new BrokerResult<bool> { Success = result.Success, Message = result.Message, ErrorCode = result.ErrorCode };
            }
            return new BrokerResult<bool>();
        }

        /// <summary>
        /// 从本地数据库查询入库失败的数据，用于上报
        /// </summary>
        /// <returns></returns>
        public List<BrokerNodeDbDataReportFailureEntity> QueryReportFailureData()
        {
            var sql = "select * from vd_broker_node_db_data_report_failure where is_del=0 and report_flag=0 and report_type=0 limit 100";
            return sqlClient.GetListBySql<BrokerNodeDbDataReportFailureEntity>(sql);
        }

        #endregion 上报数据

        #region 下载数据

        /// <summary>
        /// 同步节点数据变动记录
        /// </summary>
        public BrokerResult SyncNodeDataChange()
        {
            // Runs Total / 50 + 1 rounds. For example, 120 records give 3 rounds and 0 records
            // still give 1. Each round fetches one page of at most 50 records, four consumers
            // download them in parallel into insertData, and BulkExecuteData merges the buffer per
            // table after all tasks finish.
            if (TotalDownloadNumber == 0)
            {
                var r = QueryNodeDbDataChangeInfoTotalNumForHttp();
                if (r != null && r.InnerData != null)
                {
                    TotalDownloadNumber = r.InnerData.totalNum;
                }
            }
            long len = TotalDownloadNumber / 50 + 1;
            for (int n = 0; n < len; n++)
            {
                var dataChangeChannel = Channel.CreateUnbounded<NodeDbDataChangeDownloadDetails>();
                // The writer is completed in ContinueWith, so it closes even when the producer
                // fails, and the consumers' read loops can then end.
                var producerTask = QueyrNodeDataChangeList(dataChangeChannel.Writer).ContinueWith(_ =>
                {
                    dataChangeChannel.Writer.Complete();
                });
                Task[] tasks = {
                    producerTask,
                DownloadCsvData(dataChangeChannel.Reader),
                DownloadCsvData(dataChangeChannel.Reader),
                DownloadCsvData(dataChangeChannel.Reader),
                DownloadCsvData(dataChangeChannel.Reader)
                 };
                Console.WriteLine("开始等待前置任务完成...");
                // Blocks the calling thread until the producer and all four consumers have
                // finished.
                Task.WhenAll(tasks).Wait();
                Console.WriteLine("前置任务完成，开始执行 BulkExecuteData...");

                BulkExecuteData();

                Console.WriteLine("BulkExecuteData 完成");
                // The buffer is emptied so the next round merges only its own page. The producer
                // has already saved the new high-water mark before BulkExecuteData ran.
                insertData.Clear();
                dataChangeChannel = null;
            }
            return new BrokerResult();
        }

        /// <summary>
        /// Fetches one page after the local high-water mark and writes each record into the
        /// channel. It then saves the highest dataVersion of the page. An empty page returns
        /// without writing anything, and exceptions are only logged.
        /// </summary>
        private async Task QueyrNodeDataChangeList(ChannelWriter<NodeDbDataChangeDownloadDetails> writer)
        {
            try
            {
                long lastDataVersion = QueryLocalMaxDataVersion();
                //1.获取下载的参数，包含所有库的数据库版本
                NodeDbDataChangeDownloadInput model = new NodeDbDataChangeDownloadInput
                {
                    nodeId = OptimizedBrokerManager.GetInstance().CurrentNodeId,
                    nodeDbVersionIds = GetAllDbVerison(),
                    lastDataVersion = lastDataVersion,
                    requestNum = 50
                };
                model.lastDataVersion = lastDataVersion;
                //2.开始循环下载，直到全部down完成
                BrokerResult<NodeDbDataChangeDownloadOutput> download = await Task.Run(() => QueryNodeDbDataChangeInfo(model));
                if (download != null && download.Success)
                {
                    if (download.InnerData.downloads.Count == 0)
                    {
                        return;
                    }
                    else
                    {
                        foreach (var e in download.InnerData.downloads)
                        {
                            await writer.WriteAsync(e);
                        }
                        long d = download.InnerData.downloads.Select(x => x.dataVersion).Max();
                        if (d > lastDataVersion)
                        {
                            lastDataVersion = d;
                        }
                    }
                }
                //3.保存下载进度
                if (lastDataVersion > int.MinValue)
                {
                    UpdateLocalMaxDataVersion(lastDataVersion);
                }
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
            }
        }

        /// <summary>
        /// 到远程服务器查询需要下载的数据
        /// </summary>
        /// <returns></returns>
        public async Task<BrokerResult<NodeDbDataChangeDownloadOutput>> QueryNodeDbDataChangeInfoAsync(NodeDbDataChangeDownloadInput model)
        {
            // Same request as QueryNodeDbDataChangeInfo, run on a thread-pool task with headers
            // built before it starts.
            var headers = CreateSidHeader();
            var result = await Task.Factory.StartNew(() =>
            {
                return ApiRequester.ApiRequest<NodeDbDataChangeDownloadOutput, NodeDbDataChangeDownloadInput>(BrokerApiUrl.QueryNodeDbDataChangeInfoUrl, model, headers, "QueryNodeDbDataChangeInfo", 60000);
            });
            return new BrokerResult<NodeDbDataChangeDownloadOutput>
            {
                Success = result.Success,
                Message = result.Message,
                ErrorCode = result.ErrorCode,
                InnerData = result.InnerData
            };
        }

        #endregion 下载数据

        #region 异步版本

        /// <summary>
        /// 同步节点数据变动记录
        /// </summary>
        public Task<BrokerResult> DownloadNodeDataChangeAsync(bool isLoadingBaseVersionData = false)
        {
            // Each of these wrappers runs its synchronous method on the thread pool. Exceptions
            // the method does not catch surface through the returned task.
            return Task.Run(() => DownloadNodeDataChange(isLoadingBaseVersionData));
        }

        /// <summary>
        /// 报告数据更新信息
        /// </summary>
        /// <returns></returns>
        public Task<BrokerResult> ReportDataChangeInfoAsync()
        {
            return Task.Run(() => ReportDataChangeInfo());
        }

        /// <summary>
        /// 检查是否还存在未捋平的诊间数据
        /// </summary>
        /// <returns></returns>
        public Task<BrokerResult<bool>> CheckExistUpReportDataAsync()
        {
            return Task.Run(() => CheckExistUpReportData());
        }

        /// <summary>
        /// 节点离线之后补偿
        /// </summary>
        /// <returns></returns>
        public Task<BrokerResult<bool>> UploadZipFileOssWhenOnlineAsync()
        {
            return Task.Run(() => UploadZipFileOssWhenOnline());
        }

        /// <summary>
        /// 上报失败信息
        /// </summary>
        /// <returns></returns>
        public Task<BrokerResult<bool>> ReportNodeConsumeFailureAsync()
        {
            return Task.Run(() => ReportNodeConsumeFailure());
        }

        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <returns></returns>
        public Task<BrokerResult> BackupDbAsync(bool isServerCommand = false)
        {
            return Task.Run(() => BackupDb(isServerCommand));
        }

        /// <summary>
        /// Reads records until the channel is completed and drained. Each download is tried up to
        /// three times, and the file's table is checked. The first table for a name is stored as
        /// is. Later ones are combined with it under a lock on insertData, keeping the table with
        /// more columns and copying the other's rows into it by column name. Failures are logged
        /// and saved as failure rows.
        /// </summary>
        private async Task DownloadCsvData(ChannelReader<NodeDbDataChangeDownloadDetails> reader)
        {
            while (await reader.WaitToReadAsync(cts.Token))
            {
                try
                {
                    NodeDbDataChangeDownloadDetails m = await reader.ReadAsync(cts.Token);
                    string errorMessage = string.Empty;
                    for (int i = 0; i < 3; i++)
                    {
                        var insertResult = await DownloadBusinessCsvDataFromOSS(m.changeDataInfoUrl);
                        if (insertResult.Success)
                        {
                            if (insertResult.InnerData?.Rows.Count > 0)
                            {
                                var result = CheckCsvData(m.tableName, insertResult.InnerData, m.changeDataInfoUrl);
                                if (result.Success == false)
                                {
                                    errorMessage = result.Message;
                                    break;
                                }
                                // TryAdd fails when the table name is already buffered, and the
                                // two tables are then merged under the lock.
                                if (!insertData.TryAdd(result.InnerData, insertResult.InnerData))
                                {
                                    lock (insertData)
                                    {
                                        // For example, a buffered 5-column table and a new
                                        // 7-column one: the 5-column rows are copied into the new
                                        // table, which replaces the buffered entry. A column name
                                        // missing from the wider table throws, and the outer catch
                                        // logs it.
                                        if (insertResult.InnerData.Columns.Count > insertData[result.InnerData].Columns.Count)
                                        {
                                            foreach (DataRow r in insertData[result.InnerData].Rows)
                                            {
                                                var n = insertResult.InnerData.NewRow();
                                                for (int c = 0; c < insertData[result.InnerData].Columns.Count; c++)
                                                {
                                                    var cName = insertData[result.InnerData].Columns[c].ColumnName;
                                                    n[cName] = r[cName];
                                                }
                                                insertResult.InnerData.Rows.Add(n);
                                            }
                                            insertData[result.InnerData] = insertResult.InnerData;
                                        }
                                        else
                                        {
                                            foreach (DataRow r in insertResult.InnerData.Rows)
                                            {
                                                var n = insertData[result.InnerData].NewRow();
                                                for (int c = 0; c < insertResult.InnerData.Columns.Count; c++)
                                                {
                                                    var cName = insertResult.InnerData.Columns[c].ColumnName;
                                                    n[cName] = r[cName];
                                                }
                                                insertData[result.InnerData].Rows.Add(n);
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        }
                        errorMessage = insertResult.Message;
                    }
                    // Progress advances once per record, whether it succeeded or not.
                    AsyncCalcProcess();
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        m.errorMsg = errorMessage;
                        GalvivelLogger.WriteLineAsync(errorMessage);
                        // The failure is stored for ReportNodeConsumeFailure. No sync task is
                        // requested from here.
                        SaveCustomFailData(m);
                    }
                }
                catch (Exception e)
                {
                    GalvivelLogger.WriteException(e);
                }
            }
        }

        /// <summary>
        /// Applies the same checks as the three-argument BuildInsertOrUpdate: a parsed table, a
        /// known table name, shared columns and a primary key. On success it returns the normalised
        /// table name used as the insertData key.
        /// </summary>
        public BrokerResult<string> CheckCsvData(string tableName, DataTable dt, string fileUrl)
        {
            if (dt == null)
                return new BrokerResult<string> { Success = false, Message = "文件：" + fileUrl + " 解析失败" };
            tableName = FormatTableName(tableName);
            if (!dicTableColumns.ContainsKey(tableName))
                return new BrokerResult<string> { Success = false, Message = "文件：" + fileUrl + " 到不到对应表名" };
            var columns = dt.Columns.Cast<DataColumn>().Where(c => dicTableColumns[tableName].FirstOrDefault(e => e.name == c.ColumnName) != null).Select(c => c.ColumnName).ToList();
            if (columns.Count == 0)
                return new BrokerResult<string> { Success = false, Message = "文件：" + fileUrl + " 解析失败" };
            List<string> keys = GetTableColumnEntities(tableName).Where(x => x.pk == 1).Select(x => x.name).ToList();
            if (keys.Count == 0)
            {
                return new BrokerResult<string> { Success = false, Message = tableName + "表没有查到主键。" };
            }
            return new BrokerResult<string> { Success = true, InnerData = tableName };
        }

        /// <summary>
        /// 批量入库
        /// </summary>
        private void BulkExecuteData()
        {
            // For each buffered table with rows and a primary key, the rows are reduced to one per
            // first key column, keeping the newest update_time as ordered by UpdateTimeCompare.
            // The result is merged with the two-argument BuildInsertOrUpdate. A failure in one
            // table is logged and does not stop the others.
            try
            {
                foreach (var keyValuePair in insertData)
                {
                    var data = keyValuePair.Value;
                    if (data.Rows.Count > 0)
                    {
                        List<TableColumnEntity> columns = GetTableColumnEntities(keyValuePair.Key);
                        List<string> keys = columns.Where(x => x.pk == 1).Select(x => x.name).ToList();
                        if (keys.Count > 0)
                        {
                            try
                            {
                                // Field<string> requires the key and update_time columns to exist
                                // as string columns. A table without update_time throws here, and
                                // the inner catch logs it.
                                var dtFinalSort = data.AsEnumerable()
                                    .GroupBy(row =>
                                        row.Field<string>(keys[0])) // 按 id 分组
                                    .Select(group =>
                                        group.OrderByDescending(row =>
                                                row.Field<string>("update_time"), new UpdateTimeCompare()) // 按 update_time 降序排序
                                            .FirstOrDefault())
                                    .ToList();
                                // Clone copies only the schema. The chosen rows are added as value
                                // arrays.
                                var dtFinal = data.Clone();
                                foreach (var r in dtFinalSort)
                                {
                                    dtFinal.Rows.Add(r.ItemArray);
                                }

                                var r1 = BuildInsertOrUpdate(keyValuePair.Key, dtFinal);
                                if (!r1.Success)
                                {
                                    GalvivelLogger.WriteLineAsync("BulkExecuteData失败: " + r1.Message);
                                }
                            }
                            catch (Exception e)
                            {
                                GalvivelLogger.WriteException(e);
                            }
                        }
                    }

                    // Progress advances once per buffered table, including tables that were
                    // skipped.
                    AsyncCalcProcess();
                }
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
            }
        }

        #endregion 异步版本

        #region 更新节点
        /// <summary>
        /// 到远程服务器查询节点基础信息
        /// </summary>
        /// <returns></returns>
        public BrokerResult<NodeBaseInfoOutput> UpdateNodeDetail(string nodeId)
        {
            // The node's device id is replaced with the local OrganizeDeviceId before saving. The
            // result of UpdateNodeId is not checked, so success reflects only the server query.
            var model = new NodeBaseInfoInput
            {
                nodeId = nodeId
            };
            //查询节点最新信息
            var result = QueryNodeBaseInfo(model);
            if (result != null && result.Success)
            {
                result.InnerData.deviceUniqueId = OptimizedBrokerManager.GetInstance().OrganizeDeviceId;
                //保存节点信息
                UpdateNodeId(result.InnerData);
                return new BrokerResult<NodeBaseInfoOutput>
                {
                    Success = true,
                    InnerData = result.InnerData
                };
            }
            return new BrokerResult<NodeBaseInfoOutput>
            {
                Success = false,
                Message = result?.Message
            };
        }

        /// <summary>
        /// Under the static lock, REPLACE writes the node row and then each of its node databases
        /// inside one transaction. It returns false only when an exception reaches the catch.
        /// </summary>
        public bool UpdateNodeId(NodeBaseInfoOutput model)
        {
            try
            {
                //更新节点基本信息表
                string sqlNode = @"replace into vd_broker_node(id,is_del,node_no,node_name,node_cc_account,node_cc_pwd,remark,is_center,device_unique_id) 
                            values(@id,@isDel,@nodeNo,@nodeName,@nodeCcAccount,@nodeCcPwd,@remark,@isCenter,@deviceUniqueId)";
                lock (_locker)
                {
                    sqlClient.DbContext.Ado.UseTran(() =>
                    {
                        List<CustomDbParameter> paramsNode = new List<CustomDbParameter>
                        {
                            new CustomDbParameter("@id", model.id),
                            new CustomDbParameter("@isDel", model.isDel),
                            new CustomDbParameter("@nodeNo", model.nodeNo),
                            new CustomDbParameter("@nodeName", model.nodeName),
                            new CustomDbParameter("@nodeCcAccount", model.nodeCcAccount),
                            new CustomDbParameter("@nodeCcPwd", model.nodeCcPwd),
                            new CustomDbParameter("@remark", model.remark),
                            new CustomDbParameter("@isCenter", model.isCenter),
                            new CustomDbParameter("@deviceUniqueId", model.deviceUniqueId),
                        };
                        sqlClient.ExecuteSql(sqlNode, paramsNode);

                        //更新节点库表
                        string sqlDb = "replace into vd_broker_node_db(id,is_del,data_owner_org,remark,name) values(@id,@isDel,@dataOwnerOrg,@remark,@name)";
                        // Every node database listed by the server is upserted by id.
                        foreach (NodeDbDTO n in model.nodeDbDTOS)
                        {
                            paramsNode.Clear();
                            paramsNode = new List<CustomDbParameter>
                            {
                                new CustomDbParameter("@id", n.id),
                                new CustomDbParameter("@isDel", n.isDel),
                                new CustomDbParameter("@dataOwnerOrg", n.dataOwnerOrg),
                                new CustomDbParameter("@name", n.name),
                                new CustomDbParameter("@remark", n.remark),
                            };
                            sqlClient.ExecuteSql(sqlDb, paramsNode);
                        }
                    });

                }
                return true;
            }
            catch (Exception e)
            {
                GalvivelLogger.WriteException(e);
                return false;
            }
        }

        /// <summary>
        /// 到远程服务器查询节点基础信息
        /// </summary>
        /// <returns></returns>
        public BrokerResult<NodeBaseInfoOutput> QueryNodeBaseInfo(NodeBaseInfoInput model)
        {
            // Asks the server for the node's current details, including its node database list.
            var headers = CreateSidHeader();
            var result = ApiRequester.ApiRequest<NodeBaseInfoOutput, NodeBaseInfoInput>(BrokerApiUrl.QueryNodeBaseInfoUrl, model, headers, "QueryNodeBaseInfo", 60000);
            return new BrokerResult<NodeBaseInfoOutput>
            {
                Success = result.Success,
                Message = result.Message,
                ErrorCode = result.ErrorCode,
                InnerData = result.InnerData
            };
        }
        #endregion

        #region oss文件

        /// <summary>
        /// Walks the pending rows. A row that already has a URL is returned as is. A row whose zip
        /// exists is uploaded, its URL recorded and its local zip deleted. A row whose zip is
        /// missing is soft-deleted. Upload errors are concatenated into the message. The returned
        /// list holds only rows that now have an OSS URL.
        /// </summary>
        public BrokerResult<List<NodeDbDataChangeInfo>> UploadSyncData(List<NodeDbDataChangeInfo> models)
        {
            List<NodeDbDataChangeInfo> responses = new List<NodeDbDataChangeInfo>();
            string errorMessage = string.Empty;

            foreach (NodeDbDataChangeInfo model in models)
            {
                if (string.IsNullOrEmpty(model.change_data_info))
                {
                    //检查记录的ziPFile文件是否存在

                    if (File.Exists(model.zip_file_path))
                    {
                        var ossResult = OssUtil.UploadOssFile(OssFileType.SyncData, model.table_name, model.zip_file_path);
                        if (ossResult.Success)
                        {
                            model.change_data_info = ossResult.InnerData;
                            //更新Oss地址
                            var uploadResult = UpdateReportOssFile(model.id, model.change_data_info, model.zip_file_path);
                            if (uploadResult.Success)
                            {
                                try
                                {
                                    File.Delete(model.zip_file_path);
                                }
                                catch (Exception e)
                                {
                                    GalvivelLogger.WriteException(e);
                                }
                                responses.Add(model);
                            }
                        }
                        else
                        {
                            errorMessage += ossResult.Message;
                        }
                    }
                    else
                    {
                        CancelReportOssFile(model.id);
                    }
                }
                else
                {
                    responses.Add(model);
                }
            }
            bool success = string.IsNullOrEmpty(errorMessage);
            return new BrokerResult<List<NodeDbDataChangeInfo>>
            {
                Success = success,
                InnerData = responses,
                Message = errorMessage
            };
        }

        /// <summary>
        /// 变更节点Oss上传状态，防止重新计算
        /// </summary>
        /// <returns></returns>
        public void CancelReportOssFile(string mId)
        {
            // is_del=1 removes the row from every query here that filters on is_del=0, so it is
            // never uploaded or reported again.
            string sql = $"update vd_broker_node_db_data_change_info set is_del=1 where id=@id";
            List<CustomDbParameter> paramters = new List<CustomDbParameter>
            {
                new CustomDbParameter("@id", mId)
            };
            sqlClient.ExecuteSql(sql, paramters);
        }

        /// <summary>
        /// 更新Oss文件名称，用于事物的文件或
        /// </summary>
        /// <returns></returns>
        public BrokerResult UpdateReportOssFile(string mId, string ossFileUrl, string zipFile)
        {
            // Records the OSS URL, and the zip path is written back unchanged, so the row keeps
            // its non-empty path for the reporting queries.
            string sql = $"update vd_broker_node_db_data_change_info set change_data_info=@change_data_info,zip_file_path=@zipFile where id=@id";
            List<CustomDbParameter> paramters = new List<CustomDbParameter>
            {
                new CustomDbParameter("@id", mId),
                new CustomDbParameter("@change_data_info", ossFileUrl),
                new CustomDbParameter("@zipFile", zipFile)
            };
            bool result = sqlClient.ExecuteSql(sql, paramters);
            return new BrokerResult
            {
                Success = result
            };
        }

        /// <summary>
        /// Retries rows whose OSS URL is still NULL. Missing zips are soft-deleted, and the others
        /// are uploaded and their URL stored, with the zip kept on disk. Whenever such rows
        /// existed, the ReportBusinessData task is requested. InnerData is true when rows existed
        /// but none uploaded, and Success is true when no upload reported an error.
        /// </summary>
        public BrokerResult<bool> UploadZipFileOssWhenOnline()
        {
            var models = QueryReportOssFailedData();
            int successCount = 0;
            string errorMessage = string.Empty;
            bool result = false;
            foreach (var p in models)
            {
                if (!File.Exists(p.zip_file_path))
                {
                    CancelReportOssFile(p.id);
                }
                else
                {
                    var ossResult = OssUtil.DirectUploadOssFile(OssFileType.SyncData, p.zip_file_path);
                    if (ossResult != null && ossResult.Success)
                    {
                        UpdateReportOssFile(p.id, ossResult.InnerData, p.zip_file_path);
                        successCount++;
                    }
                    else
                    {
                        errorMessage += ossResult?.Message;
                    }
                }
            }
            if (models.Count > 0)
            {
                if (successCount == 0)
                {
                    result = true;
                }
                EventHelper.NewSyncTask?.Invoke(BrokerSyncType.ReportBusinessData);
            }
            return new BrokerResult<bool>
            {
                Success = string.IsNullOrEmpty(errorMessage),
                InnerData = result,
                Message = errorMessage
            };
        }

        public List<Models.Entity.vd_broker_node_db_data_change_info> QueryReportOssFailedData()
        {
            // IS NULL does not match empty-string URLs, which UploadSyncData treats as missing as
            // well.
            var sql = "select * from vd_broker_node_db_data_change_info where is_del=0 and report_flag in(0,3) and "
                            + " change_data_info is null order by create_time asc";
            return sqlClient.GetListBySql<Models.Entity.vd_broker_node_db_data_change_info>(sql);
        }

        #endregion oss文件

        /// <summary>
        /// Static, so the methods that lock on it are serialized across every BrokerService
        /// instance, even instances working on different database files.
        /// </summary>
        protected static readonly object _locker = new object();
    }
}
