/*
 * These tests drive the non-IM bridge commands through a BridgePage. Call returns the reply read
 * back from the page, Result unwraps args.data and Inner goes further, into
 * serviceResult.InnerData. The tests share process-wide state: the AppBaseConfig from
 * TestConfig.Services, GatewayHost.Shared, the local database behind DbService, and static hooks
 * on EventHelper and AppEvent. Tests that set hooks or config values reset them in finally blocks
 * so that later tests do not see them. Some tests also need a MariaDB server at RemoteDb, or the
 * one-time setup shared with InsuranceTests and BrokerTests.
 */
using Galvivel.DataAccess;
using Galvivel.DataAccess.Enum;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.Models.Broadcast;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.NetRequest;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.Service.Network;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// H5 桥接命令（003，IM 之外）：页面经 GalvivelJsApi.webCallAppV2 调用，应答从 appCallWebV2 读出
    /// </summary>
    public class BridgeTests : IDisposable
    {
        /// <summary>
        /// Used both as the remote data source registered in conn_item and as the dbStr passed to
        /// testConnectDataSource.
        /// </summary>
        private const string RemoteDb = "data source=127.0.0.1;port=3306;user id=galvivel;password=galvivel;initial catalog=galvivel_bridge_test;charset=utf8;sslmode=none;";
        /// <summary>
        /// The field initialiser runs before the constructor body, so services are configured
        /// before the gateway is touched and the page is created.
        /// </summary>
        private readonly AppBaseConfig config = TestConfig.Services();
        private readonly BridgePage page;

        public BridgeTests()
        {
            // Read only for the side effects of getting the shared host, before any test needs its
            // Url.
            _ = GatewayHost.Shared;
            page = new BridgePage();
            // CEF 在自己的线程上调用 GalvivelJsApi：测试线程不留窗体装上的 WinForms 同步上下文
            SynchronizationContext.SetSynchronizationContext(null);
        }

        public void Dispose()
        {
            // Clearing LoginInfo keeps a token set by Login or a QR login from leaking into the
            // next test.
            page.Dispose();
            config.LoginInfo = null;
        }

        #region 辅助
        /// <summary>
        /// Command-level result under args.data, holding opFlag, errorMsg and serviceResult.
        /// </summary>
        private static JObject Result(JObject reply) => (JObject)reply["args"]["data"];

        private static JToken Inner(JObject reply) => reply["args"]["data"]["serviceResult"]["InnerData"];

        /// <summary>
        /// The property names form the page's SQL model: id keys this statement's result in
        /// InnerData. As used below, type 1 inserts one row per paramList item, 5 returns rows, 4
        /// and 3 run statements, and 6 is refused.
        /// </summary>
        private static object Sql(string id, int sqlType, string sqlTemplate, params object[] paramList) => new { id, sqlType, sqlTemplate, paramList };

        private JObject ExecuteSql(string dataSourceType, params object[] sqlModelList)
        {
            // All statements go in one call against the named source, and their results come back
            // together in one reply.
            return page.Call("executeSQL", new { dataSourceType, sqlModelList });
        }

        private void Login()
        {
            // Signs in against the gateway with a fixed test account, then stores its id and token
            // in config.LoginInfo, where proxy requests pick up the token.
            var login = CommonApi.SmsDoLogin(AppClientType.CloudConsultingRoom, "13800000001", "Galvivel@123", "", 1);
            config.LoginInfo = new LoginInfoModel { id = login.InnerData.id, token = login.InnerData.token };
        }

        /// <summary>页面的代理请求（getAppProxyData / cmdGetLocalRequest 的参数）</summary>
        private static object Request(string method, string url, object parameters = null) => new { dataType = "JSON", method, url, parameters = parameters ?? new { } };

        /// <summary>
        /// 远程数据源：MariaDB 上的库，页面把它登记为 conn_item（is_remote=1）
        /// </summary>
        private void UseRemoteSource()
        {
            // The catalog is stripped so the connection works before the test database exists.
            using (var client = new SqlClient(new ConnectionConfig { ConnectionString = RemoteDb.Replace("initial catalog=galvivel_bridge_test;", ""), DbType = DatabaseType.MySql }))
            {
                client.ExecuteSql("create database if not exists galvivel_bridge_test");
            }
            // Deletes every conn_item row and then registers one under id "remote", so
            // dataSourceType "remote" resolves to RemoteDb.
            var registered = ExecuteSql("local",
                Sql("clear", 4, "delete from conn_item"),
                Sql("conn", 1, "insert into conn_item(id,client_id,is_remote,db_connstr,db_provider) values (#{id},#{client},1,#{connstr},#{provider})",
                    new { id = "remote", client = "bridge-test", connstr = RemoteDb, provider = "MySql" }));
            // The insert reports its affected row count, 1, under its own id.
            Assert.Equal(1, (int)Inner(registered)["conn"]);
        }

        private static void WaitFor(Func<bool> condition, string what)
        {
            // Up to 100 tries 100 ms apart, about 10 seconds; the final assert checks the
            // condition once more, so a late success still passes.
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(100);
            Assert.True(condition(), what);
        }
        #endregion

        #region 缓存与产品
        [Fact]
        public void Cache_SetGetClear_AndClearCacheDataDeletesTheSavedUser()
        {
            // remain is false here and true for k2 below; both keys are read back alike.
            Assert.True((bool)Result(page.Call("setCache", new { key = "bridge-k1", value = "v1", remain = false }))["opFlag"]);
            page.Call("setCache", new { key = "bridge-k2", value = "v2", remain = true });
            // An empty key is refused with an error message and nothing is stored.
            var refused = Result(page.Call("setCache", new { key = "", value = "v" }));
            Assert.False((bool)refused["opFlag"]);
            Assert.Equal("缓存参数不能为空", (string)refused["errorMsg"]);

            var both = Inner(page.Call("getCache", new { keys = new[] { "bridge-k1", "bridge-k2" } }));
            Assert.Equal("v1", (string)both["bridge-k1"]);
            Assert.Equal("v2", (string)both["bridge-k2"]);
            page.Call("clearCache", new { keys = new[] { "bridge-k1" } });
            // An empty key array returns every cached entry, which is how the cleared key is shown
            // to be gone.
            var all = (JObject)Inner(page.Call("getCache", new { keys = new string[0] }));
            Assert.False(all.ContainsKey("bridge-k1"));
            Assert.Equal("v2", (string)all["bridge-k2"]);

            // 程序保存的登录用户（CommonUtils.SaveConfig，启动时 ReadConfig 读回）
            CommonUtils.SaveConfig("userInfo.json", new UserInfoModel { id = "biz-001", name = "王医生" });
            // Deletes the saved user file, so ReadConfig returns null afterwards.
            Assert.True((bool)Result(page.Call("clearCacheData"))["opFlag"]);
            Assert.Null(CommonUtils.ReadConfig<UserInfoModel>("userInfo.json"));
        }

        [Fact]
        public void Products_InstallListReorderAndUninstall_RefusedWhileOpen()
        {
            // An empty product list so that only the products installed here are in play.
            config.ProductList = new List<ProtalProductViewModel>();
            page.Call("installProduct", new { id = "bridge-p1", appClientCode = "mall", productName = "商城" });
            page.Call("installProduct", new { id = "bridge-p2", appClientCode = "clinic", productName = "诊所" });
            Assert.Equal(new[] { "bridge-p1", "bridge-p2" }, Inner(page.Call("getLocalProducts")).Select(p => (string)p["id"]));

            // orderNo decides the order: p2 with 1 comes before p1 with 2, whatever order the list
            // is sent in.
            page.Call("updateProductOrder", new { list = new[] { new { id = "bridge-p2", appClientCode = "clinic", orderNo = 1 }, new { id = "bridge-p1", appClientCode = "mall", orderNo = 2 } } });
            // Filtered by the "bridge-" prefix because the local database can hold other products.
            Assert.Equal(new[] { "bridge-p2", "bridge-p1" }, DbService.GetInstance().GetLocalProducts().Where(p => p.id.StartsWith("bridge-")).Select(p => p.id));
            Assert.Equal(new[] { "bridge-p2", "bridge-p1" }, Inner(page.Call("getLocalProducts")).Select(p => (string)p["id"]));

            // 打开着的产品不能卸载
            config.ProductManager["clinic"] = new PortalProduct("诊所");
            // The open product is keyed by appClientCode, not by id; the finally removes it even
            // if an assert fails, so later uninstalls are not refused.
            try
            {
                var refused = Result(page.Call("uninstallProduct", new { id = "bridge-p2", appClientCode = "clinic" }));
                Assert.False((bool)refused["opFlag"]);
                Assert.Equal("卸载前，请关闭打开的产品", (string)refused["errorMsg"]);
                Assert.Contains(DbService.GetInstance().GetLocalProducts(), p => p.id == "bridge-p2");
            }
            finally
            {
                config.ProductManager.Remove("clinic");
            }
            // Once no product with that client code is open, the same uninstall succeeds.
            Assert.True((bool)Result(page.Call("uninstallProduct", new { id = "bridge-p2", appClientCode = "clinic" }))["opFlag"]);
            Assert.DoesNotContain(DbService.GetInstance().GetLocalProducts(), p => p.id == "bridge-p2");
            Assert.Equal(new[] { "bridge-p1" }, Inner(page.Call("getLocalProducts")).Select(p => (string)p["id"]));
            // Cleanup only; its result is not checked.
            page.Call("uninstallProduct", new { id = "bridge-p1", appClientCode = "mall" });
        }
        #endregion

        #region SQL
        [Fact]
        public void ExecuteSql_Local_BulkInsertAndQuery_AndItsErrorBranches()
        {
            // 页面的 executeQuerySQL：应答成功（其自身不查数据）
            Assert.True((bool)Result(page.Call("executeQuerySQL", new { sql = "select 1" }))["opFlag"]);
            // Create, clear, insert and query run in one batch. Three param objects give an insert
            // count of 3, d2 has no price so it reads back null, and the ids array expands inside
            // in(...), so d1 and d2 come back ordered by id.
            var done = ExecuteSql("local",
                Sql("create", 4, "create table if not exists bridge_drug(id text primary key, name text, price real)"),
                Sql("clear", 4, "delete from bridge_drug"),
                Sql("insert", 1, "insert into bridge_drug(id,name,price) values (#{id},#{name},#{price})",
                    new { id = "d1", name = "阿莫西林", price = 12.5 }, new { id = "d2", name = "布洛芬" }, new { id = "d3", name = "维生素C", price = 3 }),
                Sql("query", 5, "select id,name,price from bridge_drug where id in (#{ids}) order by id", new { ids = new[] { "d1", "d2" } }));
            var data = Inner(done);
            Assert.Equal(3, (int)data["insert"]);
            var rows = (JArray)data["query"];
            Assert.Equal(new[] { "d1", "d2" }, rows.Select(r => (string)r["id"]));
            Assert.Equal(12.5, (double)rows[0]["price"]);
            Assert.Equal(JTokenType.Null, rows[1]["price"].Type);

            // 模板不能转换时：应答失败并带失败原因，InnerData 为转换的结果
            foreach (var (sqls, message) in new[]
            {
                (new[] { Sql("bad", 6, "select 1") }, "执行SQL的类型错误，无法识别！"),
                (new object[0], "执行的SQL集合为空！"),
                (new[] { Sql("bad", 1, "insert into bridge_drug select #{id}", new { id = "d9" }) }, "处理insert bulksql模板失败：insert into bridge_drug select #{id}；")
            })
            {
                // On a template failure the outer serviceResult fails with the message, and
                // InnerData is itself a failed result.
                var refused = (JObject)Result(ExecuteSql("local", sqls))["serviceResult"];
                Assert.False((bool)refused["Success"]);
                Assert.Equal(message, (string)refused["Message"]);
                Assert.False((bool)refused["InnerData"]["Success"]);
            }

            // A statement that converts but fails when run gets the prefixed message followed by
            // the database's own error text.
            var failed = (JObject)Result(ExecuteSql("local", Sql("bad", 3, "update no_such_table set a=1")))["serviceResult"];
            Assert.False((bool)failed["Success"]);
            Assert.StartsWith("sql执行失败：", (string)failed["Message"]);
            Assert.Contains("no such table", (string)failed["Message"]);
        }

        [Fact]
        public void ExecuteSql_RemoteMariaDbThroughConnItem_AndTestConnectDataSource()
        {
            UseRemoteSource();
            // now() is evaluated by the remote server; the query selects only r2 by name.
            var done = ExecuteSql("remote",
                Sql("create", 4, "create table if not exists drug(id varchar(32) primary key, name varchar(50), update_time datetime)"),
                Sql("clear", 4, "delete from drug"),
                Sql("insert", 1, "insert into drug(id,name,update_time) values (#{id},#{name},now())", new { id = "r1", name = "头孢" }, new { id = "r2", name = "甘草片" }),
                Sql("query", 5, "select id,name from drug where name = #{name}", new { name = "甘草片" }));
            // The whole reply is the failure message, so a broken connection shows its cause.
            Assert.True((bool)Result(done)["serviceResult"]["Success"], done.ToString());
            Assert.Equal(2, (int)Inner(done)["insert"]);
            Assert.Equal("r2", (string)Inner(done)["query"].Single()["id"]);

            // The local source needs no connection string.
            var local = Result(page.Call("testConnectDataSource", new { dataSourceType = "local" }))["serviceResult"];
            Assert.True((bool)local["Success"]);
            var remote = Result(page.Call("testConnectDataSource", new { dataSourceType = "remote", dbStr = RemoteDb, dbProvider = "MySql" }))["serviceResult"];
            Assert.Equal("连接成功", (string)remote["Message"]);
            // Port 1 is not expected to accept connections, so the test expects a failure with a
            // non-empty message.
            var bad = Result(page.Call("testConnectDataSource", new { dataSourceType = "remote", dbStr = RemoteDb.Replace("port=3306", "port=1"), dbProvider = "MySql" }))["serviceResult"];
            Assert.False((bool)bad["Success"]);
            Assert.False(string.IsNullOrEmpty((string)bad["Message"]));
        }

        [Fact]
        public void TimerAction_QueryStartStop_SyncsRemoteRowsIntoLocal()
        {
            UseRemoteSource();
            // Two remote rows, both stamped with the current server time.
            ExecuteSql("remote",
                Sql("create", 4, "create table if not exists drug(id varchar(32) primary key, name varchar(50), update_time datetime)"),
                Sql("clear", 4, "delete from drug"),
                Sql("insert", 1, "insert into drug(id,name,update_time) values (#{id},#{name},now())", new { id = "s1", name = "板蓝根" }, new { id = "s2", name = "连花清瘟" }));
            // Clears sync_item and sys_log so that Single below sees only this run's log. The
            // sync_time far in the past puts both remote rows after @sync_time; pre_sql reads the
            // remote drug table and update_sql writes each row into local_drug through @id and
            // @name.
            var prepared = ExecuteSql("local",
                Sql("create", 4, "create table if not exists local_drug(id text primary key, name text)"),
                Sql("clear", 4, "delete from local_drug; delete from sync_item; delete from sys_log"),
                Sql("item", 1, "insert into sync_item(id,name,sync_time,sync_direction,is_enable,interval,pre_sql,update_sql,children_string) values (#{id},#{name},#{time},'down',1,60,#{pre},#{update},'[]')",
                    new { id = "drug", name = "药品同步", time = "2000-01-01 00:00:00", pre = "select id,name from drug where update_time > @sync_time", update = "replace into local_drug(id,name) values(@id,@name)" }));
            Assert.True((bool)Result(prepared)["serviceResult"]["Success"], prepared.ToString());

            // Runs one local query and returns its rows, keyed "q".
            JToken Query(string sql) => Inner(ExecuteSql("local", Sql("q", 5, sql)))["q"];
            bool IsStart() => (bool)Inner(page.Call("timerAction", new { action = "query" }))["isStart"];
            // The timer must start out stopped, which also shows that the previous test stopped
            // it.
            Assert.False(IsStart());
            // Started outside the try, but the finally stops it even if an assert fails.
            page.Call("timerAction", new { action = "start" });
            try
            {
                Assert.True(IsStart());
                // Waits up to about 10 seconds for the first run to log anything.
                WaitFor(() => Query("select message from sys_log").Any(), "同步未执行");
                Assert.Equal("同步完成：药品同步，共 2 条", (string)Query("select message from sys_log").Single()["message"]);
                Assert.Equal(new[] { "s1", "s2" }, Query("select id from local_drug order by id").Select(r => (string)r["id"]));
                // A completed sync moves sync_time forward from the seed value.
                Assert.NotEqual("2000-01-01 00:00:00", (string)Query("select sync_time from sync_item").Single()["sync_time"]);
            }
            finally
            {
                page.Call("timerAction", new { action = "stop" });
            }
            Assert.False(IsStart());
        }

        [Fact]
        public void ExecuteSql_InsuranceAndBrokerSources()
        {
            // 医保库与节点库：与 InsuranceTests、BrokerTests 共用进程内的一次初始化
            _ = new InsuranceTests();
            // The insurance source reads a person row prepared by the InsuranceTests setup.
            var insurance = ExecuteSql("insurance", Sql("person", 5, "select acc_no,prac_psn_name from medical_person where acc_no = #{acc}", new { acc = "yb001" }));
            Assert.Equal("李药师", (string)Inner(insurance)["person"].Single()["prac_psn_name"]);

            // Prepares the broker source before its prescription table is queried.
            BrokerTests.Manager();
            // The ids array expands into the in list, so p1 and p3 come back in id order.
            var broker = ExecuteSql("broker", Sql("prescription", 5, "select id from prescription where id in (#{ids}) order by id", new { ids = new[] { "p1", "p3" } }));
            Assert.True((bool)Result(broker)["serviceResult"]["Success"], broker.ToString());
            Assert.Equal(new[] { "p1", "p3" }, Inner(broker)["prescription"].Select(r => (string)r["id"]));
        }
        #endregion

        #region 应用与会话
        [Fact]
        public void AppInfoLoginHumanVoiceAndNetStatus()
        {
            var resource = new UserWebAppUpdateSettingModel { clientInfo = new UserAppClientInfo { appID = "bridge-app" } };
            // Without a current product, getAppInfo returns config.AppResourceInfo.
            config.AppResourceInfo = resource;
            try
            {
                Assert.Equal("bridge-app", (string)Inner(page.Call("getAppInfo"))["clientInfo"]["appID"]);
                // 当前产品有自己的资源信息时取产品的
                config.ProductManager["bridge-product"] = new PortalProduct("诊所") { AppResourceInfo = new UserWebAppUpdateSettingModel { clientInfo = new UserAppClientInfo { appID = "product-app" } } };
                // Selecting a product with its own resource info makes getAppInfo return the
                // product's instead.
                config.CurrentProductID = "bridge-product";
                Assert.Equal("product-app", (string)Inner(page.Call("getAppInfo"))["clientInfo"]["appID"]);
            }
            finally
            {
                // Resets all three values so getAppInfo in later tests sees the plain config
                // again.
                config.AppResourceInfo = null;
                config.CurrentProductID = null;
                config.ProductManager.Remove("bridge-product");
            }

            // Only caHumanId and staffCaOrganizeId are read back below.
            config.DoctorInfo = new BaseModel.Models.LoginUserDoctorInfo { caHumanId = "h001", staffCaOrganizeId = "org001", userType = 2 };
            var human = Inner(page.Call("getCurrentLoginHuman"));
            Assert.Equal("h001", (string)human["caHumanId"]);
            Assert.Equal("org001", (string)human["staffCaOrganizeId"]);

            // open 1 sets PlayAudioVoice and open 0 clears it; the reply reports result true.
            Assert.True((bool)Inner(page.Call("noticeVoiceStatus", new { open = 1 }))["result"]);
            Assert.True(config.PlayAudioVoice);
            page.Call("noticeVoiceStatus", new { open = 0 });
            Assert.False(config.PlayAudioVoice);

            // The expected value comes from the live service, so the test holds whether or not the
            // machine is online.
            Assert.Equal(NetStatusService.GetInstance().IsConnected ? 1 : 0, (int)Inner(page.Call("queryNetStatus"))["status"]);
        }

        [Fact]
        public void ReportBehaviorAndCustomSettings_AreSaved()
        {
            // The stored entry's args contain the evt value, which is how it is found again.
            page.Call("reportBehavior", new { operation = "click", url = "http://galvivel.app/workbench/1.0.0/index.html", evt = "bridge-evt", target = "btnSave" });
            // Behaviour is queried by today's date as a yyyyMMdd integer.
            Assert.Contains(DbService.GetInstance().QueryH5Behavior(int.Parse(DateTime.Now.ToString("yyyyMMdd"))), b => b.args.Contains("bridge-evt"));

            // Custom settings are stored per key, so bridgeFontSize reads back on its own.
            Assert.True((bool)Result(page.Call("cmdSetCustomSettings", new { customSettings = new { bridgeFontSize = "16" } }))["opFlag"]);
            Assert.Equal("16", (string)DbService.GetInstance().QueryCustomSettings()["bridgeFontSize"]);
        }

        [Fact]
        public void LogoutAndReopen_RaiseTheAppEvents()
        {
            var raised = new List<string>();
            // Hooks record the order of calls; cmdAppLogout passes restart as true.
            AppEvent.AppLogout = restart => raised.Add("logout " + restart);
            AppEvent.AppRestart = () => raised.Add("restart");
            try
            {
                Assert.True((bool)Result(page.Call("cmdAppLogout"))["opFlag"]);
                Assert.True((bool)Result(page.Call("cmdReOpenApp"))["opFlag"]);
            }
            finally
            {
                AppEvent.AppLogout = null;
                AppEvent.AppRestart = null;
            }
            // Logout fires before restart, and each fires once.
            Assert.Equal(new[] { "logout True", "restart" }, raised);
        }

        [Fact]
        public void BaseDataChanged_IsPushedToEveryPage()
        {
            // Counts base-data pushes that have arrived at one page.
            int Pushed(BridgePage p) => p.Messages().Count(m => (string)m["command"] == "appNoticeBaseDataChanged");
            // A second open page with a different URL, to show the push reaches more than the
            // caller.
            var other = new BridgePage("http://galvivel.app/chat/1.0.0/index.html");
            // The caller gets its own "Result" reply and the push too, so each page counts 1.
            Assert.Equal("h5NoticeBaseDataChangedResult", (string)page.Call("h5NoticeBaseDataChanged", new { type = "drug" })["command"]);
            Assert.Equal(1, Pushed(page));
            Assert.Equal(1, Pushed(other));
            // 关闭的页面不再收到
            other.Dispose();
            // Sent with no data; the caller still gets a push.
            page.Call("h5NoticeBaseDataChanged");
            Assert.Equal(2, Pushed(page));
            // The closed page's count stays at 1.
            Assert.Equal(1, Pushed(other));
        }

        [Fact]
        public void UnknownCommandAndUnparsableCall_AreAnsweredWithTheirErrors()
        {
            // An unknown command still gets a "Result" reply, with opFlag false and an error
            // message.
            var unknown = page.Call("noSuchCommand");
            Assert.Equal("noSuchCommandResult", (string)unknown["command"]);
            Assert.False((bool)Result(unknown)["opFlag"]);
            Assert.Equal("未实现该接口", (string)Result(unknown)["errorMsg"]);

            // The argument is truncated JSON serialised as a JS string literal and run on the page
            // directly, so there is no sn to wait on; the reply is found by its errorMsg.
            page.Browser.RunPageCall("GalvivelJsApi.webCallAppV2(" + JsonConvert.SerializeObject("{\"command\":\"getCache\",") + ")");
            var error = Result(page.WaitFor(m => (string)m["args"]["data"]["errorMsg"] == "请求参数错误"));
            Assert.False((bool)error["opFlag"]);
            // Only the end of the error code is fixed by the test.
            Assert.EndsWith("0003000001", (string)error["errorCode"]);
        }
        #endregion

        #region 设备、扫码登录、人机验证
        [Fact]
        public void DeviceFlags_QrLogin_AndVerifyHuman()
        {
            // Device status comes back as a JSON object; its fields are not checked.
            Assert.Equal(JTokenType.Object, Inner(page.Call("cmdGetDeviceStatus")).Type);
            page.Call("cmdIDCardReaderOpen");
            Assert.True(config.IsEnableIdReader);
            page.Call("cmdIDCardReaderClose");
            Assert.False(config.IsEnableIdReader);

            var logins = new List<ApiResult<LoginInfoModel>>();
            var verified = new List<string>();
            // Static hooks record what the commands raise; they are cleared in finally.
            EventHelper.QrLogin = r => logins.Add(r);
            EventHelper.NoticeVerifyHumanResult = (form, code, token) => verified.Add(form + "|" + code + "|" + token);
            try
            {
                // cmdAppQrLogin replies with the token, stores it in config.LoginInfo and also
                // raises QrLogin.
                var app = page.Call("cmdAppQrLogin", new { qrCodeState = "2", qrCode = "qr-1", token = "qr-token" });
                Assert.Equal("qr-token", (string)Inner(app)["token"]);
                Assert.Equal("qr-token", config.LoginInfo.token);

                // 扫码登录页的结果：只通知登录窗体，不回页面
                var sn = page.Send("cmdQrLogin", new { result = new { opFlag = true, serviceResult = new { success = true, innerData = new { id = "u1", token = "qr-token-2" } } } });
                // Checked right after Send: no message with this sn is in the log, while the
                // QrLogin hook still fires for it, as the assert further on shows.
                Assert.DoesNotContain(page.Messages(), m => (string)m["sn"] == sn);

                page.Call("cmdH5VerifyHumanResult", new { code = "0", form = "FrmLogin", requestId = "r1", token = "captcha-token" });
            }
            finally
            {
                EventHelper.QrLogin = null;
                EventHelper.NoticeVerifyHumanResult = null;
            }
            // Both logins arrive in order: the app QR login first, then the login page's result.
            Assert.Equal(new[] { "qr-token", "qr-token-2" }, logins.Select(l => l.ServiceResult.InnerData.token));
            Assert.Equal("u1", logins[1].ServiceResult.InnerData.id);
            // The hook receives form, code and token; requestId is not passed on.
            Assert.Equal(new[] { "FrmLogin|0|captcha-token" }, verified);
        }
        #endregion

        #region 代理请求
        [Fact]
        public void ProxyData_PostJsonToTheGatewayWithTheLoginToken_LocalVersionsFile_AndLocalRequest()
        {
            // The gateway call below needs the login token in config.
            Login();
            // The sid in the request parameters is echoed on the result; the extra object supplies
            // the request headers.
            var human = page.Call("getAppProxyData", Request("POST", GatewayHost.Shared.Url + "/mserver/human/selectHumanByToken", new { demand = new { }, sid = "bridge-sid" }), new { headers = new { } });
            Assert.Equal("getAppProxyDataResult", (string)human["command"]);
            Assert.Equal("bridge-sid", (string)Result(human)["sid"]);
            Assert.Equal("王医生", (string)Inner(human)["name"]);

            // H5 包内的文件从本地 Versions 目录读取
            var file = Path.Combine(CommonUtils.GetApplicationDirectory(), "Versions", "workbench", "1.0.0", "bridge-config.json");
            FileUtil.SaveFile(file, new { title = "工作台" });
            try
            {
                // A request to AppHostUrl is answered from the local Versions file, not over the
                // network.
                var local = page.Call("getAppProxyData", Request("GET", config.AppHostUrl + "/workbench/1.0.0/bridge-config.json"), new { headers = new { } });
                Assert.Equal("工作台", (string)Result(local)["title"]);
            }
            finally
            {
                // Deleted even if the assert fails, so the file does not outlive the test.
                File.Delete(file);
            }

            using (var server = new TestHttpServer())
            {
                // Every request to this server gets status 200 and this body.
                server.Handler = r => (200, "{\"ok\":1}");
                var plain = page.Call("cmdGetLocalRequest", Request("POST", server.Url + "/print", new { copies = 2 }), new { headers = new { printer = "P1" } });
                // For cmdGetLocalRequest, InnerData is the raw response body string.
                Assert.Equal("{\"ok\":1}", (string)Inner(plain));
                // The recorded request shows the path, the JSON body and the header passed
                // through.
                var request = server.Next();
                Assert.Equal("/print", request.Path);
                Assert.Equal(2, (int)JObject.Parse(request.Body)["copies"]);
                Assert.Equal("P1", request.Headers["printer"]);
            }
            // Port 1 is expected to refuse, giving opFlag false.
            var unreachable = page.Call("cmdGetLocalRequest", Request("GET", "http://127.0.0.1:1/none"), new { headers = new { } });
            Assert.False((bool)Result(unreachable)["opFlag"]);
        }

        [Fact]
        public void ProxyData_Version3GoesOverTheWebsocket_AndAnExpiredTokenIsLatchedForThePage()
        {
            Login();
            // With websockets on, the request below carries gateway type websocket and version
            // "3.0".
            config.UseWebsocket = true;
            config.WebSocketUrl = GatewayHost.Shared.Url.Replace("http://", "ws://") + "/ws";
            WebSocketService.Instance.CreateWebSocket();
            try
            {
                // Waits up to about 10 seconds for the socket to connect.
                WaitFor(() => WebSocketService.Instance.IsConnected, "websocket 未连接");
                var url = GatewayHost.Shared.Url + "/mserver/human/selectHumanByToken";
                var gateway = new { type = "websocket" };
                page.Send("getAppProxyData", Request("POST", url, new { demand = new { }, sid = "ws-sid-1" }), new { headers = new { }, gateway }, "3.0");
                // Over the websocket the reply's sn is the request's sid, not the sn from Send.
                var human = page.WaitFor(m => (string)m["sn"] == "ws-sid-1");
                Assert.Equal("3.0", (string)human["version"]);
                Assert.Equal("getAppProxyDataResult", (string)human["command"]);
                Assert.Equal("王医生", (string)Inner(human)["name"]);

                // 网关回 token 已过期后，该页面的代理请求都得到这个应答
                var token = config.LoginInfo.token;
                // An invalid token makes the gateway answer with a token-expired error.
                config.LoginInfo.token = "expired-token";
                page.Send("getAppProxyData", Request("POST", url, new { demand = new { }, sid = "ws-sid-2" }), new { headers = new { }, gateway }, "3.0");
                Assert.Contains("token已经过期", (string)Result(page.WaitFor(m => (string)m["sn"] == "ws-sid-2"))["errorMsg"]);
                config.LoginInfo.token = token;
                // The token is restored, yet this page's next proxy request, even over plain HTTP,
                // still gets the expired answer.
                var latched = page.Call("getAppProxyData", Request("POST", url, new { demand = new { }, sid = "http-sid" }), new { headers = new { } });
                Assert.Contains("token已经过期", (string)Result(latched)["errorMsg"]);
                // A new page does not share the latch and gets real data.
                using (var other = new BridgePage())
                {
                    Assert.Equal("王医生", (string)Inner(other.Call("getAppProxyData", Request("POST", url, new { demand = new { }, sid = "other-sid" }), new { headers = new { } }))["name"]);
                }
            }
            finally
            {
                // Closes the socket and turns websockets off even if an assert fails.
                WebSocketService.Instance.CloseWebSocket();
                config.UseWebsocket = false;
            }
        }
        #endregion

        #region 直播命令
        [Fact]
        public void BroadcastCommands_RaiseTheirEvents_AndDevicesComeFromTheRoom()
        {
            var got = new List<string>();
            EventHelper.MuteLocalAudio = s => got.Add("mute " + s.mute);
            EventHelper.CurrentAudioVolume = s => got.Add("volume " + s.volume);
            EventHelper.ShareScreen = s => got.Add("share " + s.isOpen);
            EventHelper.StartLiveLink = (s, sn) => got.Add("link " + s.reason + " " + sn);
            // Returns the default settings the page reads back through cmdLiveDefaultConfig.
            EventHelper.GetLiveDefaultConfig = (command, sn) => new BroadcastSettings { cmdCurrentAudioVolume = new AudioVolumeSetting { volume = 60 } };
            EventHelper.GetMics = () => new CurrentAudioDeviceViewModel { currentDevicesId = "mic-1", list = { new DeviceViewModel { deviceId = "mic-1", deviceName = "麦克风" } } };
            try
            {
                page.Call("muteLocalAudio", new { mute = true });
                page.Call("cmdCurrentAudioVolume", new { volume = 80 });
                page.Call("cmdOnShareScreen", new { isOpen = true });
                var sn = page.Send("startLiveLink", new { reason = "连麦问诊" });
                // Each command raised its hook in call order, and startLiveLink passed its own sn
                // along.
                Assert.Equal(new[] { "mute True", "volume 80", "share True", "link 连麦问诊 " + sn }, got);

                Assert.Equal(60, (int)Inner(page.Call("cmdLiveDefaultConfig"))["cmdCurrentAudioVolume"]["volume"]);
                // The device list comes from the GetMics hook, not from real hardware.
                var mics = Inner(page.Call("cmdLiveAudioDevicesList"));
                Assert.Equal("mic-1", (string)mics["currentDevicesId"]);
                Assert.Equal("麦克风", (string)mics["list"].Single()["deviceName"]);
            }
            finally
            {
                EventHelper.MuteLocalAudio = null;
                EventHelper.CurrentAudioVolume = null;
                EventHelper.ShareScreen = null;
                EventHelper.StartLiveLink = null;
                EventHelper.GetLiveDefaultConfig = null;
                EventHelper.GetMics = null;
            }
        }
        #endregion

        #region 医保
        [Fact]
        public void InsuranceCommands_CallTheCentre_ReadTheSetting_AndAssist()
        {
            // Relies on the one-time insurance database and login done by InsuranceTests.
            _ = new InsuranceTests(); // 医保库、医保账号登录（进程内一次）
            // Builds a request with the area and operate type in config, operator fields in
            // common, and the payload in input.
            object Call(string operate, string infno = null, object input = null) => new
            {
                config = new { area = "JiLin", operate_type = operate, api_type = "1" },
                common = new { infno, opter = "D220100000001", opter_name = "李药师", insuplc_admdvs = "220100" },
                input
            };
            // operate 2 needs no infno and only has to succeed.
            Assert.True((bool)Result(page.Call("callInsurance", Call("2")))["serviceResult"]["Success"]);
            // This call returns the person's baseinfo in its output.
            var person = page.Call("callInsurance", Call("6", "1101", new { data = new { mdtrt_cert_type = "02", mdtrt_cert_no = "220102198005010011", certno = "220102198005010011" } }));
            Assert.Equal("张三", (string)Inner(person)["output"]["baseinfo"]["psn_name"]);

            // The area, account and code come from the insurance setup made earlier.
            var setting = Inner(page.Call("getInsuranceInfo"));
            Assert.Equal("JiLin", (string)setting["area"]);
            Assert.Equal("yb001", (string)setting["acc_no"]);
            Assert.Equal("P22010000001", (string)setting["insure_code"]);

            // CompressString returns Base64 zip bytes holding one entry named after fileName.
            var zip = Convert.FromBase64String((string)Inner(page.Call("insuranceAssist", new { command = "CompressString", param = new { fileContent = "结算清单", fileName = "settle.txt" } })));
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip)))
            using (var reader = new StreamReader(archive.GetInputStream(archive.GetEntry("settle.txt"))))
            {
                Assert.Equal("结算清单", reader.ReadToEnd());
            }
            // 读压缩包（医保文件下载目录中的）：解压到它所在的目录、删去压缩包，读出其中的文件
            var zipFile = Path.Combine(Environment.CurrentDirectory, "YBDDownload", "bridge-" + Guid.NewGuid().ToString("n"), "settle.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(zipFile));
            // The zip must sit under YBDDownload in the current directory for ReadZipFile to
            // accept it.
            File.WriteAllBytes(zipFile, zip);
            // ReadZipFile extracts next to the zip, deletes the zip and returns the entry's text.
            Assert.Equal("结算清单", (string)Inner(page.Call("insuranceAssist", new { command = "ReadZipFile", param = new { fileName = zipFile } })));
            Assert.False(File.Exists(zipFile));
            // 下载目录之外的文件不读、不动
            var outside = Path.Combine(Path.GetTempPath(), "bridge-" + Guid.NewGuid().ToString("n"), "settle.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(outside));
            File.WriteAllBytes(outside, zip);
            // A path outside the download directory is refused, and the file stays in place.
            var refused = Result(page.Call("insuranceAssist", new { command = "ReadZipFile", param = new { fileName = outside } }))["serviceResult"];
            Assert.Equal((false, "文件路径无效！"), ((bool)refused["Success"], (string)refused["Message"]));
            Assert.True(File.Exists(outside));

            // JsonFile resolves fileName under the ConfigFiles directory.
            var json = Path.Combine(Environment.CurrentDirectory, "ConfigFiles", "bridge-assist.json");
            try
            {
                // write stores the content object as JSON, read back below both from disk and
                // through the command.
                page.Call("insuranceAssist", new { command = "JsonFile", param = new { type = "write", fileName = "bridge-assist.json", content = new { dept = "药房" } } });
                Assert.Equal("药房", (string)JObject.Parse(File.ReadAllText(json))["dept"]);
                var read = Result(page.Call("insuranceAssist", new { command = "JsonFile", param = new { type = "read", fileName = "bridge-assist.json" } }))["serviceResult"];
                Assert.True((bool)read["Success"]);
                Assert.Equal("药房", (string)read["InnerData"]["dept"]);
                // ConfigFiles 之外的文件不读
                File.WriteAllText(Path.ChangeExtension(outside, ".json"), "{\"dept\":\"药房\"}");
                // A full path outside ConfigFiles is refused even though the file exists.
                Assert.False((bool)Result(page.Call("insuranceAssist", new { command = "JsonFile", param = new { type = "read", fileName = Path.ChangeExtension(outside, ".json") } }))["serviceResult"]["Success"]);
            }
            finally
            {
                // Removes the written file even if an assert fails.
                File.Delete(json);
            }
        }
        #endregion
    }
}
