/*
 * Integration tests drive a cloud-database broker node against a shared gateway test double and
 * SQLite files. One process-wide manager is started once through the startup dialog after a login.
 * Other tests build extra BrokerService instances on fresh database files under a temporary root,
 * reusing the manager's organisation and device id. Assertions read local tables directly through
 * SqlClient and read what the gateway double recorded in its state directory. Tests that pause,
 * stop or subscribe to the manager restore it afterwards, because later tests share the same
 * static manager and expect a running node.
 */
using Galvivel.DataAccess;
using Galvivel.DataAccess.Enum;
using Galvivel.Windows.Broker;
using Galvivel.Windows.Broker.TcpService;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.NetRequest;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.UICommon.UIFrames.Forms;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 云数据库节点（001）：对网关替身（共用，端口18181，长连接18182）与 SQLite 文件；程序里的节点由 CZbrowser 启动初始化
    /// </summary>
    public class BrokerTests
    {
        /// <summary>
        /// Organisation code used for every node lookup, stub publish and the manager's database
        /// path; the gateway double must know this organisation for node lookups to succeed.
        /// </summary>
        private const string Org = "org001";
        /// <summary>
        /// Per-process root for test node databases; the GUID keeps separate test runs from sharing
        /// files.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "broker-" + Guid.NewGuid().ToString("n"));
        /// <summary>
        /// Database file written by the running manager for Org under the application directory;
        /// tests that use Manager() query this file rather than a NewNode file.
        /// </summary>
        private static readonly string ManagerDb = Path.Combine(CommonUtils.GetApplicationDirectory(), "DbFiles", Org, "org_institution_org001_enc.db");
        /// <summary>
        /// Created lazily by Manager() and shared by every test in the process; it is static
        /// because xUnit creates a new class instance for each test.
        /// </summary>
        private static OptimizedBrokerManager manager;

        /// <summary>本机在本机构的节点设备标识（启动界面按设备号与机构生成）</summary>
        private static string Device => Manager().OrganizeDeviceId;

        #region 辅助
        /// <summary>
        /// 程序的 CZbrowser 启动：王医生（org001）登录后，启动界面经登录后配置取当前机构，按机构初始化并启动节点；整个测试进程一次
        /// </summary>
        internal static OptimizedBrokerManager Manager()
        {
            // Services() returns the shared config object, which is changed below and must be
            // restored in the finally block.
            var config = TestConfig.Services();
            if (manager == null)
            {
                // The client type and the current synchronization context are saved first so the
                // finally block can put both back even if login or startup fails.
                var clientType = config.ClientType;
                var context = SynchronizationContext.Current;
                config.ClientType = AppClientType.CZbrowser;
                // 程序启动时已初始化 IM（登录后的配置随即登录 IM）
                if (NativeTIm.TIMGetLoginStatus() != 1) Assert.Equal(0, TImSdkService.GetInstance.InitTImSdk(1400000001).Code);
                try
                {
                    // The returned id and token are stored in LoginInfo before the startup form
                    // runs, so the form sees a logged-in configuration.
                    var login = CommonApi.SmsDoLogin(config.ClientType, "13800000001", "Galvivel@123", "", 1);
                    config.LoginInfo = new LoginInfoModel { id = login.InnerData.id, token = login.InnerData.token };
                    var result = DialogResult.None;
                    // The dialog result is captured through the closure. Any result other than OK
                    // fails the assert while manager is still null, so the next call to Manager()
                    // repeats the whole login and startup.
                    FormHelper.Dialogs(() => result = new FrmStartup(AppClientType.CZbrowser).ShowDialog());
                    Assert.Equal(DialogResult.OK, result);
                }
                finally
                {
                    // 模态框在本线程装上的 WinForms 同步上下文不留给之后的测试（节点的同步等待会卡在它上面）
                    SynchronizationContext.SetSynchronizationContext(context);
                    // The IM SDK is uninitialised after startup whether or not startup succeeded.
                    TImSdkService.GetInstance.UnInitTImSdk();
                    config.ClientType = clientType;
                }
                // Only reached when startup returned OK; GetInstance returns the manager that the
                // startup form initialised and started.
                manager = OptimizedBrokerManager.GetInstance();
            }
            return manager;
        }

        /// <summary>
        /// 同一节点的另一个库文件：取节点号、节点信息
        /// </summary>
        private static BrokerService NewNode(out string db)
        {
            // Manager() must run first, because Device reads the manager's device id and the
            // gateway must already know the node.
            Manager();
            // Each call gets its own GUID subdirectory, so no two service instances share a
            // database file.
            db = Path.Combine(Root, Guid.NewGuid().ToString("n"), "node.db");
            var service = new BrokerService(db);
            // The node id is looked up for Org and the manager's device and then saved as node
            // detail. The new service therefore acts as another database file of the same node.
            Assert.True(service.UpdateNodeDetail(service.GetNodeId(Org, Device).InnerData).Success);
            return service;
        }

        /// <summary>
        /// Opens a new SQLite connection for each call and returns dynamic rows, so tests read
        /// columns as properties; integer columns are cast to long in the asserts.
        /// </summary>
        private static List<dynamic> Query(string db, string sql)
        {
            using (var client = new SqlClient(new ConnectionConfig { ConnectionString = $"Data Source={db}", DbType = DatabaseType.Sqlite }))
            {
                return client.GetListBySql<dynamic>(sql);
            }
        }

        /// <summary>
        /// Runs a statement that returns no rows; tests build the SQL by string interpolation with
        /// their own generated ids.
        /// </summary>
        private static void Execute(string db, string sql)
        {
            using (var client = new SqlClient(new ConnectionConfig { ConnectionString = $"Data Source={db}", DbType = DatabaseType.Sqlite }))
            {
                client.ExecuteSql(sql);
            }
        }

        /// <summary>网关替身上的测试入口（/stub/broker/*）</summary>
        private static JToken Stub(string action, object demand)
        {
            // Posts the demand to /stub/broker/{action} on the gateway double. Any failure fails
            // the test with the gateway's message, so callers receive InnerData only on success.
            var result = ApiRequester.ApiRequest<JToken, object>(GatewayHost.Shared.Url + "/stub/broker/" + action, demand);
            Assert.True(result.Success, result.Message);
            return result.InnerData;
        }

        /// <summary>数据中心发布一行处方或挂号的变更（推送给本机构的节点）</summary>
        private static JObject Publish(string table, string id, string status, string updateTime = null, string isDel = "0")
        {
            // By default the update time is now with milliseconds, so each publish normally beats
            // earlier rows; IncrementalDownload passes explicit times to test ordering.
            var time = updateTime ?? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            var row = new JObject { ["id"] = id, ["create_time"] = time, ["update_time"] = time, ["is_del"] = isDel, ["patient_name"] = "钱七", ["status"] = status };
            // Registration rows get a registered_date of today at 09:00, which counts as a new
            // registration for today; other tables get an amount.
            row[table == "registration" ? "registered_date" : "amount"] = table == "registration" ? DateTime.Today.ToString("yyyy-MM-dd") + " 09:00:00" : "10.00";
            // The reply object carries fields the tests read, such as pushed and dataVersion.
            return (JObject)Stub("change", new { dataOwnerOrg = Org, tableName = table, rows = new[] { row } });
        }

        private static string NewId(string prefix) => prefix + Guid.NewGuid().ToString("n");

        /// <summary>网关替身记下的节点上报（state/broker.json）</summary>
        private static JArray Received(string list)
        {
            // The whole state file is reread on each call, so the list reflects every report made
            // so far in the process, including reports from other tests.
            return (JArray)JObject.Parse(File.ReadAllText(Path.Combine(GatewayHost.Shared.StateDir, "broker.json")))[list];
        }

        private static string GatewayLog()
        {
            // The gateway log is used to count lookup requests and to detect tcp login and close
            // lines.
            return File.ReadAllText(Path.Combine(GatewayHost.Shared.StateDir, "gateway.log"));
        }

        private static void WaitFor(Func<bool> condition, string what)
        {
            // Polls up to 150 times with a 100 ms sleep, about 15 seconds, then checks once more
            // so that a condition that became true during the last sleep still passes.
            for (int i = 0; i < 150 && !condition(); i++) Thread.Sleep(100);
            Assert.True(condition(), what);
        }

        #endregion

        #region 各项功能
        [Fact]
        public void CZbrowserStart_RegistersTheNodeOfTheDoctorsOrganisation_AndLoadsItsBaseline()
        {
            var m = Manager();
            // The organisation device id is the MD5 string of the application device id followed
            // by the organisation code.
            Assert.Equal(EncriptUtil.GetMD5String(AppBaseConfig.Instance.DeviceId + Org), Device);
            Assert.Contains(Received("Nodes"), n => (string)n["id"] == m.CurrentNodeId && (string)n["org"] == Org && (string)n["deviceUniqueId"] == Device);
            Assert.Equal(Device, (string)Query(ManagerDb, "select device_unique_id from vd_broker_node").Single().device_unique_id);
            // A non-empty prescription table in the manager database shows that the baseline was
            // loaded during startup.
            Assert.NotEmpty(Query(ManagerDb, "select id from prescription"));
            WaitFor(() => GatewayLog().Contains("BROKER tcp login node=" + m.CurrentNodeId), "长连接未登录");
            Assert.True(m.GetSchedulerStatus().IsRunning);
        }

        [Fact]
        public async Task Manager_PauseResumeTriggerStop()
        {
            var m = Manager();
            // The score is measured against the local gateway double and must exceed 5.
            Assert.True(await m.GetNetworkQualityScoreAsync() > 5);

            await m.PauseSyncAsync();
            Assert.True(m.GetSchedulerStatus().IsPaused);
            // While paused, a trigger returns this message instead of syncing.
            Assert.Equal("同步已暂停", (await m.TriggerSyncAsync()).Message);
            await m.ResumeSyncAsync();
            var trigger = await m.TriggerSyncAsync();
            Assert.True(trigger.Success, trigger.Message);
            var status = await m.GetSyncStatusAsync();
            Assert.False(status.IsPaused);
            Assert.NotNull(status.LastSyncTime);

            // Stopping closes the long connection; the TCP client is restarted before StartAsync
            // so that later tests again find a running, connected node.
            await m.StopAsync();
            Assert.False(m.GetSchedulerStatus().IsRunning);
            WaitFor(() => GatewayLog().Contains("BROKER tcp closed node=" + m.CurrentNodeId), "长连接未断开");
            // 恢复运行，供其他测试使用
            TcpClientService.Instance.Start();
            Assert.True((await m.StartAsync()).Success);
        }

        [Fact]
        public void SchemaUpgrade_AppliesTheServerVersions()
        {
            var service = NewNode(out var db);
            // Pulls the server schema versions and applies each one to the local file.
            var result = service.QueryNodeDbVersionAndUpdateLocal();
            Assert.True(result.Success, result.Message);

            Assert.Contains(Query(db, "PRAGMA table_info(prescription)"), c => (string)c.name == "doctor_name");
            Assert.Single(Query(db, "select name from sqlite_master where type='index' and name='idx_registration_date'"));
            Assert.Single(Query(db, "select name from sqlite_master where type='view' and name='v_today_registration'"));
            // Both versions are listed in version_sort order, both are marked successful, and only
            // the later one is current.
            var versions = Query(db, "select id,is_current_version,is_update_success from vd_broker_node_db_version order by version_sort");
            Assert.Equal(new[] { "ndv-20240101001", "ndv-20240301001" }, versions.Select(v => (string)v.id));
            Assert.All(versions, v => Assert.Equal(1L, (long)v.is_update_success));
            Assert.Equal(new[] { 0L, 1L }, versions.Select(v => (long)v.is_current_version));
        }

        [Fact]
        public void BaselineThenCatchUp_KeepsTheNewestRow()
        {
            var service = NewNode(out var db);
            Assert.True(service.QueryNodeDbVersionAndUpdateLocal().Success);
            // The baseline load gives exactly p1 to p3, and the maximum data version becomes that
            // of the baseline package.
            Assert.Equal(new[] { "p1", "p2", "p3" }, Query(db, "select id from prescription order by id").Select(r => (string)r.id));
            Assert.Equal(20240101002L, service.QueryLocalMaxDataVersion());

            // Catch-up applies the change packages that come after the baseline version.
            Assert.True(service.SyncNodeDataChange().Success);
            // p2：20240302001 包（状态1）比之后的 20240302002 包（状态0）更新，保留前者
            var p2 = Query(db, "select status,doctor_name from prescription where id='p2'").Single();
            Assert.Equal("1", p2.status.ToString());
            Assert.Equal("王医生", (string)p2.doctor_name);
            Assert.Single(Query(db, "select id from prescription where id='p4'"));
            Assert.Single(Query(db, "select id from registration where id='r3'"));
            // At least the last catch-up version; changes published by other tests can raise it
            // further.
            Assert.True(service.QueryLocalMaxDataVersion() >= 20240302003L);

            // 本地缓存的处方表与服务器不一致（多一个必填列）：处方入库失败，基线数据版本不算已加载，其他表的变更照常入库
            var cached = NewNode(out var cachedDb);
            // The table is created before the schema sync with an extra NOT NULL checker column,
            // so incoming rows that lack that column cannot be inserted.
            Execute(cachedDb, "create table prescription (id varchar(64) not null, create_time datetime, update_time datetime, is_del int default 0, patient_name varchar(64), status int default 0, amount decimal(18,2), checker varchar(32) not null, primary key (id))");
            Assert.True(cached.QueryNodeDbVersionAndUpdateLocal().Success);
            Assert.Equal(0L, cached.QueryLocalMaxDataVersion());
            Assert.True(cached.SyncNodeDataChange().Success);
            Assert.Empty(Query(cachedDb, "select id from prescription"));
            Assert.Single(Query(cachedDb, "select id from registration where id='r3'"));
        }

        [Fact]
        public void PushedChange_IsDownloadedByTheRunningNode()
        {
            var m = Manager();
            var id = NewId("push");
            // pushed of at least 1 means the gateway delivered the change to a connected node.
            var change = Publish("prescription", id, "0");
            Assert.True((int)change["pushed"] >= 1);
            // No download is called here; the running manager must store the pushed row in its own
            // database by itself.
            WaitFor(() => Query(ManagerDb, $"select id from prescription where id='{id}'").Count == 1, "推送的变更未入库");
        }

        [Fact]
        public void LocalChangesAndFailures_AreUploadedReportedAndMarked()
        {
            var service = NewNode(out var db);
            var id = Guid.NewGuid().ToString("n");
            // A three-byte file stands in for a change package next to the node database;
            // report_flag 0 marks both inserted rows as unreported.
            var zip = Path.Combine(Path.GetDirectoryName(db), id + ".zip");
            File.WriteAllBytes(zip, new byte[] { 1, 2, 3 });
            Execute(db, $"insert into vd_broker_node_db_data_change_info(id,table_name,is_del,report_flag,data_version,change_type,zip_file_path) values('{id}','prescription',0,0,1,1,'{zip}')");
            Execute(db, $"insert into vd_broker_node_db_data_report_failure(id,table_name,is_del,report_flag,report_type,error_msg) values('f{id}','prescription',0,0,0,'入库失败')");

            // Reporting uploads the package, stores its remote URL in change_data_info, sets
            // report_flag to 1 and deletes the local zip, which the next asserts check.
            Assert.True(service.ReportDataChangeInfo().Success);
            var row = Query(db, $"select report_flag,change_data_info from vd_broker_node_db_data_change_info where id='{id}'").Single();
            Assert.Equal(1L, (long)row.report_flag);
            Assert.Contains("/files/oss/clouddb/SyncData/prescription/", (string)row.change_data_info);
            Assert.False(File.Exists(zip));
            Assert.True(service.ReportNodeConsumeFailure().Success);
            Assert.Equal(1L, (long)Query(db, $"select report_flag from vd_broker_node_db_data_report_failure where id='f{id}'").Single().report_flag);
            Assert.Single(Received("ReportedChanges"), r => (string)r["id"] == id);
            Assert.Single(Received("Failures"), r => (string)r["id"] == "f" + id);

            // 已上报的不再上报
            Assert.False(service.CheckExistUpReportData().InnerData);
            Assert.True(service.ReportDataChangeInfo().Success);
            Assert.True(service.ReportNodeConsumeFailure().Success);
            // Single shows that the second round sent no duplicate to the gateway.
            Assert.Single(Received("ReportedChanges"), r => (string)r["id"] == id);
            Assert.Single(Received("Failures"), r => (string)r["id"] == "f" + id);
        }

        [Fact]
        public void BusinessMessageRecords_AreReportedOnce()
        {
            var service = NewNode(out var db);
            var id = Guid.NewGuid().ToString("n");
            // flag 0 marks the record as unreported.
            Execute(db, $"insert into business_msg_record(id,business_msg_record_type,business_data_id,msg,flag,ca_organize_id) values('{id}','prescription','p1','处方已审核',0,'{Org}')");

            Assert.True(service.ReportBusinessMsgRecord().Success);
            Assert.Equal(1L, (long)Query(db, $"select flag from business_msg_record where id='{id}'").Single().flag);
            Assert.Equal("p1", (string)Received("BusinessRecords").Single(r => (string)r["id"] == id)["businessDataId"]);
            // After a successful report the unreported query is empty, so the record is sent only
            // once.
            Assert.Empty(service.QueryUnReportBusinessMessage());
        }

        [Fact]
        public void ServerBackupCommand_BacksUpAndReports()
        {
            var m = Manager();
            // Rows with report_type 1 are counted before the command, so backups made earlier in
            // the process are ignored.
            const string reported = "select oss_file_path from backup_database_record where report_type=1 order by create_time";
            int before = Query(ManagerDb, reported).Count;
            Assert.True((int)Stub("backup", new { nodeId = m.CurrentNodeId }) >= 1);
            WaitFor(() => Query(ManagerDb, reported).Count > before, "未备份或未上报");
            // The gateway's backup record is matched by the file URL of the newest reported local
            // backup.
            var backup = Received("Backups").Single(b => (string)b["fileUrl"] == (string)Query(ManagerDb, reported).Last().oss_file_path);
            Assert.Equal(m.CurrentNodeId, (string)backup["nodeId"]);
            // Matches the current schema version from SchemaUpgrade_AppliesTheServerVersions.
            Assert.Equal("ndv-20240301001", (string)backup["nodeDbVersionId"]);
            Assert.Contains("/files/oss/clouddb/DbBackup/", (string)backup["fileUrl"]);
        }

        [Fact]
        public async Task DataChangeNotice_ReachesBothHubsWithItsVoiceFile()
        {
            // 运行中的节点也会收到推送并发出通知：先暂停它，等它手上的同步做完
            var m = Manager();
            await m.PauseSyncAsync();
            // Pausing alone is not enough; the test waits until no operation is in progress, so
            // the manager cannot consume the changes or raise notices meanwhile.
            WaitFor(() => m.GetSyncStatusAsync().Result.CurrentOperation == null, "节点同步未停下");
            var service = NewNode(out var db);
            Assert.True(service.QueryNodeDbVersionAndUpdateLocal().Success);
            // The new node is brought up to date before publishing, so only the following packages
            // matter.
            Assert.True(service.SyncNodeDataChange().Success);
            // 本地已有：已审核的A、待审核的B、已审核的C
            string a = NewId("pa"), b = NewId("pb"), c = NewId("pc");
            Publish("prescription", a, "1");
            Publish("prescription", b, "0");
            Publish("prescription", c, "1");
            // The first download stores A, B and C with these statuses before any handler is
            // attached, so their notices are not recorded.
            Assert.True(service.DownloadNodeDataChange().Success);
            var brokerVoices = new List<string>();
            var pageVoices = new List<string>();
            // The two hubs use different model types; the broker handler keeps the full voice path
            // and the page handler keeps only the file name.
            Action<Broker.Models.DataChangeNoticeModel, string> onBroker = (n, voice) => brokerVoices.Add(voice);
            Action<Models.CloudConsultingRoom.AppNoticeWeb.DataChangeNoticeModel, string> onPage = (n, voice) => pageVoices.Add(Path.GetFileName(voice));
            EventHelper.DataChangeNotice += onBroker;
            Models.Event.EventHelper.DataChangeNotice += onPage;
            try
            {
                Publish("prescription", a, "2");                      // 已审核 -> 已收费
                Publish("prescription", c, "1");                      // 状态未变：无提示
                Publish("registration", NewId("r"), "0");             // 今日新挂号
                Publish("prescription", NewId("pd"), "1", isDel: "1"); // 已删除：无提示
                Publish("prescription", b, "1");                      // 待审核 -> 已审核
                Assert.True(service.DownloadNodeDataChange().Success);
            }
            finally
            {
                // Handlers are detached and the manager resumed even if the download fails, so
                // later tests see neither stray handlers nor a paused node.
                EventHelper.DataChangeNotice -= onBroker;
                Models.Event.EventHelper.DataChangeNotice -= onPage;
                await m.ResumeSyncAsync();
            }
            // One entry per published change, in publish order; the unchanged row and the deleted
            // row still raise a notice, but with an empty voice.
            var expected = new[] { "charge.wav", "", "reminderAudio.wav", "", "prescription.wav" };
            Assert.Equal(expected, brokerVoices.Select(Path.GetFileName));
            Assert.Equal(expected, pageVoices);
            // 提示音随程序发布在 ConfigFiles 下
            Assert.All(brokerVoices.Where(v => v != ""), v => Assert.True(File.Exists(v), v));
        }
        #endregion

        #region 规则与错误分支
        [Fact]
        public void NodeId_UnknownOrganisationFails_KnownDeviceIsFoundLocally()
        {
            var service = NewNode(out _);
            // The gateway double does not know org002, so the lookup fails with the not-enabled
            // message.
            var unknown = service.GetNodeId("org002", "device-of-org002");
            Assert.False(unknown.Success);
            Assert.Equal("该机构未开通云数据库", unknown.Message);

            // Lookup requests are counted before and after. An equal count shows that the known
            // device was answered from the node detail NewNode saved, without asking the gateway.
            int asked = GatewayLog().Split('\n').Count(l => l.Contains("queryNodeIdByDeviceUniqueIdAndDataOwnerOrg"));
            Assert.Equal(Manager().CurrentNodeId, service.GetNodeId(Org, Device).InnerData);
            Assert.Equal(asked, GatewayLog().Split('\n').Count(l => l.Contains("queryNodeIdByDeviceUniqueIdAndDataOwnerOrg")));
        }

        [Fact]
        public void SchemaUpgrade_VersionThatCannotBeSaved_FailsInsteadOfLooping()
        {
            var service = NewNode(out var db);
            // RAISE(IGNORE) silently skips every insert into the version table, so the save
            // reports no SQL error but the row never appears.
            Execute(db, "create trigger refuse_version before insert on vd_broker_node_db_version begin select raise(ignore); end");
            // Run as a task with a 30-second limit, so an endless retry loop fails the test
            // instead of hanging it.
            var result = Task.Run(() => service.QueryNodeDbVersionAndUpdateLocal());
            Assert.True(result.Wait(30000), "保存版本失败后仍在循环");
            Assert.False(result.Result.Success);
            Assert.Contains("数据库版本信息更新失败", result.Result.Message);
        }

        [Fact]
        public void RejectedReport_IsRetriedAtMostThreeTimes()
        {
            var service = NewNode(out var db);
            var id = Guid.NewGuid().ToString("n");
            // 数据包地址在OSS中不存在：数据中心拒收
            Execute(db, $"insert into vd_broker_node_db_data_change_info(id,table_name,is_del,report_flag,data_version,change_type,zip_file_path,change_data_info) values('{id}','prescription',0,0,1,1,'gone.zip','{GatewayHost.Shared.Url}/files/oss/clouddb/missing.zip')");
            // Four attempts in all: the first plus three retries. Before each attempt the row
            // still counts as pending. After each one report_flag is 3 and retry_times equals the
            // attempt number, and after the fourth the row is no longer pending.
            for (int i = 1; i <= 4; i++)
            {
                Assert.True(service.CheckExistUpReportData().InnerData);
                service.ReportDataChangeInfo();
                var row = Query(db, $"select report_flag,retry_times from vd_broker_node_db_data_change_info where id='{id}'").Single();
                Assert.Equal(3L, (long)row.report_flag);
                Assert.Equal((long)i, (long)row.retry_times);
            }
            Assert.False(service.CheckExistUpReportData().InnerData);
            Assert.DoesNotContain(Received("ReportedChanges"), r => (string)r["id"] == id);
        }

        [Fact]
        public void DownloadErrors_CarryTheirTextAndBecomeReportedFailures()
        {
            var service = NewNode(out var db);
            // A missing remote file produces the download failure text.
            Assert.Equal("文件下载失败！", service.DownloadBusinessCsvDataFromOSS(GatewayHost.Shared.Url + "/files/oss/clouddb/missing.zip").Result.Message);
            // 未加密的zip：解密失败的说明在 Message 中
            var plain = service.DownloadBusinessCsvDataFromOSS(GatewayHost.Shared.Url + "/files/h5/chat/1.0.0.zip").Result;
            Assert.False(plain.Success);
            Assert.False(string.IsNullOrEmpty(plain.Message));

            Assert.True(service.QueryNodeDbVersionAndUpdateLocal().Success);
            Assert.True(service.SyncNodeDataChange().Success);
            // A change for a table the node does not have becomes a failure row keyed by its data
            // version.
            var change = Publish("unknown_table", NewId("x"), "0");
            Assert.True(service.DownloadNodeDataChange().Success);
            var failure = Query(db, $"select report_flag,error_msg from vd_broker_node_db_data_report_failure where data_version={(long)change["dataVersion"]}").Single();
            Assert.Contains("到不到对应表名", (string)failure.error_msg);
            Assert.True(service.ReportNodeConsumeFailure().Success);
            Assert.Contains(Received("Failures"), f => (long)f["dataVersion"] == (long)change["dataVersion"]);

            // 变更包三次都下载不到：记下失败信息
            var lost = Publish("prescription", NewId("p"), "0");
            // Deleting the gateway's stored package for that data version makes every download
            // attempt fail.
            File.Delete(Path.Combine(GatewayHost.Shared.StateDir, "files", "oss", "clouddb", "broker", "changes", $"{(long)lost["dataVersion"]}-prescription.zip"));
            Assert.True(service.DownloadNodeDataChange().Success);
            Assert.Equal("文件下载失败！", (string)Query(db, $"select error_msg from vd_broker_node_db_data_report_failure where data_version={(long)lost["dataVersion"]}").Single().error_msg);
        }

        [Fact]
        public void IncrementalDownload_IgnoresOlderRows()
        {
            var service = NewNode(out var db);
            Assert.True(service.QueryNodeDbVersionAndUpdateLocal().Success);
            var id = NewId("p");
            // Status is read as a string, so the comparison works whether the column comes back as
            // text or as a number.
            string Status() => Query(db, $"select status from prescription where id='{id}'").Single().status.ToString();
            // The .500 row is applied first; the later publish with the earlier .200 time must not
            // overwrite it.
            Publish("prescription", id, "1", "2024-06-01 10:00:00.500");
            Assert.True(service.DownloadNodeDataChange().Success);
            Publish("prescription", id, "0", "2024-06-01 10:00:00.200");
            Assert.True(service.DownloadNodeDataChange().Success);
            Assert.Equal("1", Status());
            // A later whole second wins over the stored .500 time.
            Publish("prescription", id, "2", "2024-06-01 10:00:01");
            Assert.True(service.DownloadNodeDataChange().Success);
            Assert.Equal("2", Status());
            // 同一秒内、已有的一行没有毫秒：带毫秒的更新
            Publish("prescription", id, "1", "2024-06-01 10:00:01.300");
            Assert.True(service.DownloadNodeDataChange().Success);
            Assert.Equal("1", Status());
        }

        [Fact]
        public void Backup_OncePerDayUnlessTheServerOrdersIt()
        {
            var service = NewNode(out var db);
            // Two calls without force leave one record, because a backup is made at most once per
            // day.
            service.BackupDb();
            service.BackupDb();
            Assert.Single(Query(db, "select id from backup_database_record"));
            Thread.Sleep(1100); // 备份文件名精确到秒
            // A forced backup adds a second record despite the daily one; both end with
            // report_type 1, the value ServerBackupCommand counts as reported, and both zip files
            // exist.
            service.BackupDb(true);
            var records = Query(db, "select report_type,zip_file_path from backup_database_record");
            Assert.Equal(2, records.Count);
            Assert.All(records, r => Assert.Equal(1L, (long)r.report_type));
            Assert.All(records, r => Assert.True(File.Exists((string)r.zip_file_path)));
        }
        #endregion
    }
}
