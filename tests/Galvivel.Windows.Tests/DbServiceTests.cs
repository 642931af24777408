/*
 * Runs DbService against the local database file in the application's DbFiles directory. Covered
 * areas are saved logins and offline login, offline snapshots, H5 versions and caches, custom
 * settings, behavior logs, secret keys, ordered products and batched SQL. All tests share one
 * database through the singleton, so each test uses its own keys and removes rows whose count it
 * later checks.
 */
using Galvivel.DataAccess.Entities;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.DataAccess.Entities;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.Models.Database;
using Galvivel.Windows.Service.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace Galvivel.Windows.Tests
{
    public class DbServiceTests
    {
        private readonly DbService db;
        /// <summary>
        /// Behavior rows are queried by this eight-digit day key (year, month, day).
        /// </summary>
        private readonly int today = int.Parse(DateTime.Now.ToString("yyyyMMdd"));

        public DbServiceTests()
        {
            // Config is loaded before GetInstance so the database is created under the configured
            // application directory.
            TestConfig.Services();
            db = DbService.GetInstance();
        }

        [Fact]
        public void CreatesDatabase_RemembersLoginForOfflineLogin_AndKeepsOfflineSnapshot()
        {
            Assert.True(File.Exists(Path.Combine(CommonUtils.GetApplicationDirectory(), "DbFiles", "CloudConsultingRoom.db")));

            Assert.True(db.SaveUserLogin("13800000009", "Pwd@9", true));
            Assert.Equal("Pwd@9", db.QueryLoginUser().password);
            Assert.True(db.OfflineLogin("13800000009", "Pwd@9"));
            // Offline login compares against the stored credentials, so a wrong password fails.
            Assert.False(db.OfflineLogin("13800000009", "wrong"));
            db.SaveUserLogin("13800000009", "Pwd@9", false);
            Assert.Null(db.QueryLoginUser());

            Assert.True(db.SaveOfflineData("{\"AppName\":\"云诊室\"}"));
            Assert.Equal("{\"AppName\":\"云诊室\"}", db.QueryOfflineData());
            db.ClearOfflineData();
            // After clearing, the snapshot reads back as an empty string, not null.
            Assert.Equal("", db.QueryOfflineData());
        }

        [Fact]
        public void H5Versions_CacheWithRemain_AndCustomSettings()
        {
            // The record carries both software_id and version_id. QueryLocalVersions exposes the
            // version as current_version_id, and GetLocalVersions returns local_path.
            db.SaveVersion(new UserH5UpdateSettingModel { software_id = "wa-1", version_id = "wa-1-100", app_package_name = "pkg1", version = "1.0.0", local_path = "http://galvivel.app/pkg1" });
            Assert.Contains(db.QueryLocalVersions(), v => v.software_id == "wa-1" && v.current_version_id == "wa-1-100");
            Assert.Equal("http://galvivel.app/pkg1", db.GetLocalVersions().Single(v => v.software_id == "wa-1").local_path);

            db.SaveCache("k1", "v1", false);
            // Here k1 is saved with false and k2 with true. ClearCache then removes k1 and keeps
            // k2, so only ClearH5Cache takes k2 out by key.
            db.SaveCache("k2", "v2", true);
            Assert.Equal("v1", db.QueryCache(new List<string> { "k1", "k2" })["k1"]);
            db.ClearCache();
            // Asking with a single empty key returns every remaining entry, which is how k2 shows
            // up without being named.
            var left = db.QueryCache(new List<string> { "" });
            Assert.False(left.ContainsKey("k1"));
            Assert.Equal("v2", left["k2"]);
            db.ClearH5Cache(new List<string> { "k2" });
            Assert.Empty(db.QueryCache(new List<string> { "k2" }));

            db.SaveCustomSettings(new Dictionary<string, dynamic> { { "theme", "dark" } });
            Assert.Equal("dark", db.QueryCustomSettings()["theme"]);
        }

        [Fact]
        public void BehaviourReports_SecretKeys_AndProducts()
        {
            // Each kind of behavior goes to its own store: H5 actions store their URL inside args,
            // app actions keep operation, and API calls keep url.
            db.SaveBehaviorReport(new BehaviorInput { operation = "open", url = "index.html" });
            db.SaveAppBehaviors(new List<AppBehaviorInput> { new AppBehaviorInput { operation = "click-menu", fromType = "2" } });
            db.SaveApiRequestBehaviors(new ApiRequestBehaviorInput { url = "http://gw/x", protocolType = "http", result = "200" });
            Assert.Contains(db.QueryH5Behavior(today), b => b.args.Contains("index.html"));
            Assert.Contains(db.QueryUserBehavior(today), b => b.operation == "click-menu");
            Assert.Contains(db.QueryApiRequstBehavors(today), b => b.url == "http://gw/x");

            // The second argument is empty, and the AES key is read back under the column aes_key.
            db.SaveSecretKey("app-9", "", "0123456789abcdef");
            Assert.Equal("0123456789abcdef", (string)db.QuerySecretKey("app-9")["aes_key"]);

            var first = new ProtalProductViewModel { id = "p1", productName = "云诊室", appClientCode = "CloudConsultingRoom" };
            var second = new ProtalProductViewModel { id = "p2", productName = "云药房", appClientCode = "YaoFaCai" };
            db.AddProduct(first);
            db.AddProduct(second);
            // The order numbers are set in the opposite order to insertion, so the p2-then-p1
            // result shows the products are sorted by orderNo.
            first.orderNo = 2;
            second.orderNo = 1;
            db.UpdateProductOrder(new List<ProtalProductViewModel> { first, second });
            Assert.Equal(new[] { "p2", "p1" }, db.GetLocalProducts().Select(p => p.id).ToArray());
            db.DeleteProduct("p1");
            Assert.Equal(new[] { "p2" }, db.GetLocalProducts().Select(p => p.id).ToArray());
            // Both products are deleted so the next run starts without them.
            db.DeleteProduct("p2");
        }

        [Fact]
        public void H5ExceuteSqlModel_ExecutesInOneTransaction_AndQueriesReturnTables()
        {
            // Every item's result is stored in InnerData under its id. An "execute" item yields an
            // affected-row count and a "query" item yields a DataTable. The items run in list
            // order inside one transaction, so "list" sees the rows inserted before it.
            var setup = db.H5ExceuteSqlModel(new List<ExecuteCommonModel>
            {
                new ExecuteCommonModel { id = "create", type = "execute", sql = "create table if not exists h5_drug(id integer primary key, name text)" },
                new ExecuteCommonModel { id = "clear", type = "execute", sql = "delete from h5_drug" },
                new ExecuteCommonModel
                {
                    id = "insert", type = "execute", sql = "insert into h5_drug(id, name) values(@id, @name)",
                    paramList = new List<CustomDbParameter[]>
                    {
                        new[] { new CustomDbParameter("@id", 1), new CustomDbParameter("@name", "阿莫西林") },
                        new[] { new CustomDbParameter("id", 2), new CustomDbParameter("name", "布洛芬") }
                    }
                },
                new ExecuteCommonModel { id = "list", type = "query", sql = "select * from h5_drug order by id" }
            });
            Assert.True(setup.Success, setup.Message);
            // The two parameter sets insert one row each, so the count for "insert" is 2.
            Assert.Equal(2, setup.InnerData["insert"]);
            Assert.Equal("布洛芬", ((DataTable)setup.InnerData["list"]).Rows[1]["name"]);

            // 事务中任一条失败则全部回滚
            var failed = db.H5ExceuteSqlModel(new List<ExecuteCommonModel>
            {
                new ExecuteCommonModel { id = "ok", type = "execute", sql = "insert into h5_drug(id, name) values(3, '头孢')" },
                new ExecuteCommonModel { id = "bad", type = "execute", sql = "insert into no_such_table values(1)" }
            });
            Assert.False(failed.Success);
            // The row with id 3 from the failed batch is gone, so the count stays at 2.
            var count = db.H5ExceuteSqlModel(new List<ExecuteCommonModel> { new ExecuteCommonModel { id = "n", type = "query", sql = "select count(*) c from h5_drug" } });
            // count(*) comes back as a long, hence 2L.
            Assert.Equal(2L, ((DataTable)count.InnerData["n"]).Rows[0]["c"]);
        }
    }
}
