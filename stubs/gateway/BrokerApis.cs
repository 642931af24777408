// STAND-IN (gateway): the data centre's node broker that the client's cloud-database node (Galvivel.Windows.Broker) syncs with, which can't be had here:
// the /vdcenter/vchfb/* endpoints (a node per device and organisation, node login, database versions with the DDL the
// client turns into SQL and the table structure they give, baseline and change packages, taking reported changes,
// consume failures and backups) and /yzsserver/bmr/saveBusinessMsgRecord; the broker's TCP push on the gateway port + 1
// (each package a 4-byte big-endian length + UTF-8 JSON {commandType, token, message}: the client sends LOGIN with the
// token from vchfb/login and PING, the server answers PONG and pushes DOWNLOAD_DATA_CHANGE_INFO_PARAM,
// NODE_DB_BACKUP_COMMAND, or HANDLE_EXCEPTION before it closes a link); and Aliyun OSS, whose objects are kept in the
// file host (OSS stand-in: PUT/GET /files/oss/clouddb/...). Packages are the CSV files of data/broker, zipped and
// AES-encrypted with the key the client's EncriptUtil decrypts them with. What changes is kept in state/broker.json.
// A tester publishes a change with POST /stub/broker/change {dataOwnerOrg|nodeId, tableName, rows:[{...}]} and orders
// a backup with POST /stub/broker/backup {nodeId} (both in the gateway envelope, {"demand":{...}}).
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galvivel.Gateway.Stub
{
    public class BrokerState
    {
        public List<JObject> Nodes { get; set; } = new List<JObject>();
        public Dictionary<string, string> Tokens { get; set; } = new Dictionary<string, string>();
        public List<JObject> Changes { get; set; } = new List<JObject>();
        public List<JObject> ReportedChanges { get; set; } = new List<JObject>();
        public List<JObject> Failures { get; set; } = new List<JObject>();
        public List<JObject> Backups { get; set; } = new List<JObject>();
        public List<JObject> BusinessRecords { get; set; } = new List<JObject>();
        public long LastDataVersion { get; set; }
    }

    public partial class Gateway
    {
        private BrokerState broker;
        private JObject brokerConfig;
        private List<JObject> brokerVersions;
        private readonly List<JObject> seedChanges = new List<JObject>();
        private readonly Dictionary<string, List<NetworkStream>> brokerLinks = new Dictionary<string, List<NetworkStream>>();

        private string BrokerStatePath => Path.Combine(Store.StateDir, "broker.json");

        private void SaveBroker()
        {
            lock (broker) File.WriteAllText(BrokerStatePath, JsonConvert.SerializeObject(broker, Formatting.Indented));
        }

        private void RegisterBroker()
        {
            brokerConfig = Store.Data<JObject>(Path.Combine("broker", "broker.json"));
            brokerVersions = Store.Data<List<JObject>>(Path.Combine("broker", "versions.json")).OrderBy(v => (int)v["versionSort"]).ToList();
            broker = File.Exists(BrokerStatePath) ? JsonConvert.DeserializeObject<BrokerState>(File.ReadAllText(BrokerStatePath)) : new BrokerState();

            Route("/vdcenter/vchfb/queryNodeIdByDeviceUniqueIdAndDataOwnerOrg", false, c =>
            {
                string org = c.S("dataOwnerOrg"), device = c.S("deviceUniqueId");
                if (NodeDb(org) == null) throw new BizException("BRK0001", "该机构未开通云数据库");
                if (string.IsNullOrEmpty(device)) throw new BizException("BRK0002", "缺少设备标识");
                JObject node;
                lock (broker)
                {
                    node = broker.Nodes.FirstOrDefault(n => (string)n["org"] == org && (string)n["deviceUniqueId"] == device);
                    if (node == null)
                    {
                        var id = "node" + RandomText(6);
                        node = new JObject { ["id"] = id, ["nodeNo"] = $"N{broker.Nodes.Count + 1:D4}", ["org"] = org, ["deviceUniqueId"] = device, ["ccAccount"] = "cc_" + id, ["ccPwd"] = RandomText(8), ["createTime"] = DateTime.Now };
                        broker.Nodes.Add(node);
                    }
                }
                SaveBroker();
                return new { id = (string)node["id"] };
            });
            Route("/vdcenter/vchfb/queryNodeBaseInfo", false, c =>
            {
                var node = Node(c.S("nodeId"));
                var nodeDb = NodeDb((string)node["org"]);
                return new
                {
                    id = (string)node["id"], nodeNo = (string)node["nodeNo"], nodeName = (string)nodeDb["nodeName"], nodeCcAccount = (string)node["ccAccount"], nodeCcPwd = (string)node["ccPwd"],
                    deviceUniqueId = (string)node["deviceUniqueId"], isCenter = 2, isDel = 0, releaseFlag = 2, createTime = node["createTime"], updateTime = node["createTime"],
                    nodeDbDTOS = new[] { new { id = (string)nodeDb["id"], dataOwnerOrg = (string)nodeDb["dataOwnerOrg"], name = (string)nodeDb["name"], isDel = 0, releaseFlag = 2 } }
                };
            });
            Route("/vdcenter/vchfb/login", false, c =>
            {
                var node = Node(c.S("nodeId"));
                if ((string)node["ccAccount"] != c.S("ccUserName") || (string)node["ccPwd"] != c.S("ccPwd")) throw new BizException("BRK0003", "节点账号或密码错误");
                var token = Guid.NewGuid().ToString("n");
                lock (broker) broker.Tokens[token] = (string)node["id"];
                SaveBroker();
                return new { nodeId = (string)node["id"], token };
            });
            Route("/vdcenter/vchfb/queryOffLineTimeByNodeId", false, c =>
            {
                var node = Node(c.S("nodeId"));
                bool online;
                lock (brokerLinks) online = brokerLinks.TryGetValue((string)node["id"], out var links) && links.Count > 0;
                var since = (DateTime?)node["lastOnline"] ?? (DateTime)node["createTime"];
                return new { offLineTime = online ? "0" : ((long)(DateTime.Now - since).TotalSeconds).ToString() };
            });

            // 版本：按 versionSort 分页，每页 versionPageSize 个
            Route("/vdcenter/vchfb/queryNodeDbVersionList", false, c =>
            {
                var item = (JObject)c.D["items"]?.FirstOrDefault() ?? throw new BizException("BRK0004", "缺少节点数据库");
                var nodeDbId = RequireNodeDb((string)item["nodeDbId"]);
                return brokerVersions.Where(v => (int)v["versionSort"] > (long)item["versionSort"]).Take((int)brokerConfig["versionPageSize"]).Select(v => VersionDto(v, nodeDbId, false)).ToList();
            });
            Route("/vdcenter/vchfb/queryNodeDbVersion", false, c =>
            {
                var nodeDbId = RequireNodeDb(c.S("nodeDbId"));
                var ids = c.D["versionIds"]?.Values<string>().ToList() ?? new List<string>();
                return brokerVersions.Where(v => ids.Contains((string)v["id"])).Select(v => VersionDto(v, nodeDbId, true)).ToList();
            });
            Route("/vdcenter/vchfb/queryNodeDbVersionStructureById", false, c =>
            {
                var version = brokerVersions.FirstOrDefault(v => (string)v["id"] == c.S("nodeDbVersionId")) ?? throw new BizException("BRK0005", "数据库版本不存在");
                return Structure((int)version["versionSort"]).SelectMany(t => t.Value.Select(col => new { tableName = t.Key, columnName = (string)col["columnName"], columnType = (string)col["columnType"], columnKey = (int?)col["isPrimary"] == 1 ? "1" : "3" })).ToList();
            });

            // 数据变更：种子变更与发布的变更，按节点机构、节点已有的数据库版本、数据版本筛选
            Route("/vdcenter/vchfb/queryNodeDbDataChangeInfoTotalNumForHttp", false, c => new { totalNum = PendingChanges(c).Count() });
            Route("/vdcenter/vchfb/queryNodeDbDataChangeInfo", false, c =>
            {
                int requestNum = (int?)c.D["requestNum"] is int n && n > 0 ? n : 1000;
                return new
                {
                    downloads = PendingChanges(c).Take(requestNum).Select(x => new
                    {
                        id = (string)x["id"], changeDataInfoUrl = (string)x["url"], tableName = (string)x["tableName"], dataVersion = (long)x["dataVersion"],
                        nodeDbVersion = (string)x["nodeDbVersion"], changeType = 1, handleFlag = 3, isDel = 0, createTime = x["createTime"]
                    }).ToList()
                };
            });

            // 节点上报
            Route("/vdcenter/vchfb/reportDataChangeInfo", false, c =>
            {
                var node = Node(c.S("nodeId"));
                var infos = (c.D["changeInfos"] as JArray ?? new JArray()).Cast<JObject>().ToList();
                foreach (var info in infos)
                {
                    if (!ObjectExists((string)info["changeDataInfoUrl"])) throw new BizException("BRK0006", $"变更数据包不存在：{info["changeDataInfoUrl"]}");
                }
                lock (broker) broker.ReportedChanges.AddRange(infos.Select(i => new JObject(i) { ["node"] = node["id"], ["receivedTime"] = DateTime.Now }));
                SaveBroker();
                Store.Log($"BROKER reportDataChangeInfo node={node["id"]} {infos.Count}");
                return infos.Select(i => new { id = (string)i["id"], tableName = (string)i["tableName"], changeDataInfo = (string)i["changeDataInfoUrl"], dataVersion = (long?)i["dataVersion"], node = (string)node["id"], reportFlag = 1 }).ToList();
            });
            Route("/vdcenter/vchfb/handleReportNodeDbDataChangeDownloadConsumeFailure", false, c =>
            {
                var list = (c.D["list"] as JArray ?? new JArray()).Cast<JObject>().ToList();
                lock (broker) broker.Failures.AddRange(list.Select(f => new JObject(f) { ["receivedTime"] = DateTime.Now }));
                SaveBroker();
                Store.Log($"BROKER consumeFailure {list.Count}");
                return true;
            });
            Route("/vdcenter/vchfb/reportNodeDbBackup", false, c =>
            {
                var node = Node(c.S("nodeId"));
                if (!ObjectExists(c.S("fileUrl"))) throw new BizException("BRK0007", "备份文件不存在");
                lock (broker) broker.Backups.Add(new JObject(c.D) { ["receivedTime"] = DateTime.Now });
                SaveBroker();
                Store.Log($"BROKER backup node={node["id"]} {c.S("fileUrl")}");
                return true;
            });
            Route("/yzsserver/bmr/saveBusinessMsgRecord", false, c =>
            {
                var records = (c.D["records"] as JArray ?? new JArray()).Cast<JObject>().ToList();
                if (records.Any(r => string.IsNullOrEmpty((string)r["businessMsgRecordType"]) || string.IsNullOrEmpty((string)r["businessDataId"]))) throw new BizException("BMR0001", "业务类型与业务ID不能为空");
                int added;
                lock (broker)
                {
                    var fresh = records.Where(r => !broker.BusinessRecords.Any(b => (string)b["id"] == (string)r["id"])).ToList();
                    broker.BusinessRecords.AddRange(fresh);
                    added = fresh.Count;
                }
                SaveBroker();
                return added;
            });


            // 测试人员：发布一次数据变更（推送给该机构的节点）、下发备份指令
            Route("/stub/broker/change", false, c =>
            {
                var org = c.S("dataOwnerOrg") ?? (string)Node(c.S("nodeId"))["org"];
                if (NodeDb(org) == null) throw new BizException("BRK0001", "该机构未开通云数据库");
                var rows = (c.D["rows"] as JArray ?? new JArray()).Cast<JObject>().ToList();
                if (rows.Count == 0 || string.IsNullOrEmpty(c.S("tableName"))) throw new BizException("BRK0008", "缺少表名或数据");
                JObject change;
                lock (broker)
                {
                    broker.LastDataVersion = Math.Max(broker.LastDataVersion + 1, long.Parse(DateTime.Now.ToString("yyyyMMdd")) * 1000 + 1);
                    change = new JObject { ["id"] = "chg" + broker.LastDataVersion, ["org"] = org, ["tableName"] = c.S("tableName"), ["dataVersion"] = broker.LastDataVersion, ["nodeDbVersion"] = brokerVersions.Last()["id"], ["createTime"] = DateTime.Now };
                    change["url"] = BuildPackage($"broker/changes/{change["dataVersion"]}-{change["tableName"]}", Csv(rows));
                    broker.Changes.Add(change);
                }
                SaveBroker();
                int reached = BrokerPush(broker.Nodes.Where(n => (string)n["org"] == org).Select(n => (string)n["id"]), "DOWNLOAD_DATA_CHANGE_INFO_PARAM");
                return new JObject(change) { ["pushed"] = reached };
            });
            Route("/stub/broker/backup", false, c => BrokerPush(new[] { (string)Node(c.S("nodeId"))["id"] }, "NODE_DB_BACKUP_COMMAND"));
        }

        #region 节点与版本
        private JObject NodeDb(string org) => brokerConfig["nodeDbs"].Cast<JObject>().FirstOrDefault(d => (string)d["dataOwnerOrg"] == org);

        private string RequireNodeDb(string nodeDbId) =>
            brokerConfig["nodeDbs"].Any(d => (string)d["id"] == nodeDbId) ? nodeDbId : throw new BizException("BRK0004", "节点数据库不存在");

        private JObject Node(string nodeId)
        {
            lock (broker) return broker.Nodes.FirstOrDefault(n => (string)n["id"] == nodeId) ?? throw new BizException("BRK0009", "节点不存在");
        }

        private JObject VersionDto(JObject version, string nodeDbId, bool full)
        {
            var dto = new JObject
            {
                ["id"] = version["id"], ["nodeDb"] = nodeDbId, ["versionNo"] = version["versionNo"], ["versionSort"] = version["versionSort"], ["isBaseVersion"] = version["isBaseVersion"],
                ["isNeedApplicationUpdate"] = version["isNeedApplicationUpdate"], ["remark"] = version["remark"], ["createTime"] = version["createTime"], ["updateTime"] = version["createTime"],
                ["isDel"] = 0, ["releaseFlag"] = 2, ["dataGenerateFlag"] = 1
            };
            if (full)
            {
                dto["updateInfoDTOS"] = version["updateInfoDTOS"];
                dto["baseVersionDataList"] = new JArray((version["baseVersionData"] ?? new JArray()).Select((d, i) => new JObject
                {
                    ["id"] = $"{version["id"]}-{i + 1}", ["nodeDbVersion"] = version["id"], ["tableName"] = d["tableName"], ["dataVersion"] = d["dataVersion"], ["fileOrderNo"] = i + 1, ["isDel"] = 0,
                    ["dataFileUrl"] = PackageObjectUrl(SeedPackageName((string)version["id"], (string)d["file"]))
                }));
            }
            return dto;
        }

        /// <summary>到某个版本为止的表结构：依次应用各版本的建表、删表、改表名与列的增删改</summary>
        private Dictionary<string, List<JObject>> Structure(int versionSort)
        {
            var tables = new Dictionary<string, List<JObject>>();
            foreach (var info in brokerVersions.Where(v => (int)v["versionSort"] <= versionSort).SelectMany(v => v["updateInfoDTOS"].Cast<JObject>()).Where(u => (int?)u["executionFlag"] == 1))
            {
                foreach (JObject t in info["tables"] ?? new JArray())
                {
                    var name = (string)t["tableName"];
                    switch ((int)t["operateType"])
                    {
                        case 1: tables[name] = t["columns"].Cast<JObject>().ToList(); break;
                        case 2: tables.Remove(name); break;
                        case 3 when tables.ContainsKey((string)t["oldTableName"] ?? ""): tables[name] = tables[(string)t["oldTableName"]]; tables.Remove((string)t["oldTableName"]); break;
                    }
                }
                foreach (JObject col in info["columns"] ?? new JArray())
                {
                    if (!tables.TryGetValue((string)col["tableName"], out var columns)) continue;
                    var old = (string)col["oldColumnName"] ?? (string)col["columnName"];
                    columns.RemoveAll(x => (string)x["columnName"] == ((string)col["operateType"] == "1" ? (string)col["columnName"] : old));
                    if ((string)col["operateType"] != "2") columns.Add(col);
                }
            }
            return tables;
        }

        private IEnumerable<JObject> PendingChanges(Call c)
        {
            var org = (string)Node(c.S("nodeId"))["org"];
            var versions = c.D["nodeDbVersionIds"]?.Values<string>().ToList() ?? new List<string>();
            long last = (long?)c.D["lastDataVersion"] ?? 0;
            List<JObject> published;
            lock (broker) published = broker.Changes.Where(x => (string)x["org"] == org).ToList();
            return seedChanges.Concat(published).Where(x => versions.Contains((string)x["nodeDbVersion"]) && (long)x["dataVersion"] > last).OrderBy(x => (long)x["dataVersion"]);
        }
        #endregion

        #region 数据包与OSS对象
        private static string SeedPackageName(string versionId, string file) => $"broker/{versionId}/{Path.GetFileNameWithoutExtension(file)}";

        private string PackageObjectUrl(string name) => $"{BaseUrl}/files/oss/clouddb/{name}.zip";

        /// <summary>把 data/broker 的基线与变更csv打成数据包，种子变更进入变更列表</summary>
        private void BuildBrokerPackages()
        {
            string Build(JToken version, JToken data) => BuildPackage(SeedPackageName((string)version["id"], (string)data["file"]), File.ReadAllText(Store.DataPath("broker", (string)data["file"])));
            foreach (var version in brokerVersions)
            {
                foreach (var data in version["baseVersionData"] ?? new JArray())
                {
                    Build(version, data);
                }
                foreach (var data in version["changes"] ?? new JArray())
                {
                    seedChanges.Add(new JObject { ["id"] = "seed" + data["dataVersion"], ["tableName"] = data["tableName"], ["dataVersion"] = data["dataVersion"], ["nodeDbVersion"] = version["id"], ["url"] = Build(version, data), ["createTime"] = version["createTime"] });
                }
            }
        }

        /// <summary>数据包：zip（内含 表名.csv）后按客户端 EncriptUtil 的方式 AES 加密</summary>
        private string BuildPackage(string name, string csv)
        {
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(archive.CreateEntry(Path.GetFileName(name) + ".csv").Open(), new UTF8Encoding(false)))
            {
                writer.Write(csv);
            }
            using var aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes((string)brokerConfig["packageAesKey"]);
            return SaveObject(name + ".zip", aes.EncryptEcb(zip.ToArray(), PaddingMode.PKCS7));
        }

        private string SaveObject(string name, byte[] content)
        {
            var path = Path.Combine(filesDir, "oss", "clouddb", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, content);
            return $"{BaseUrl}/files/oss/clouddb/{name}";
        }

        private bool ObjectExists(string url)
        {
            var prefix = $"{BaseUrl}/files/oss/clouddb/";
            return url != null && url.StartsWith(prefix) && !url.Contains("..") && File.Exists(Path.Combine(filesDir, "oss", "clouddb", Uri.UnescapeDataString(url.Substring(prefix.Length))));
        }

        private static string Csv(List<JObject> rows)
        {
            var columns = rows.SelectMany(r => r.Properties().Select(p => p.Name)).Distinct().ToList();
            static string Field(string v) => v.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + v.Replace("\"", "\"\"") + "\"" : v;
            return string.Join("\n", new[] { string.Join(",", columns) }.Concat(rows.Select(r => string.Join(",", columns.Select(c => Field((string)r[c] ?? "")))))) + "\n";
        }
        #endregion

        #region 长连接推送
        /// <summary>在网关端口+1上接受节点的长连接</summary>
        private void StartBroker()
        {
            BuildBrokerPackages();
            var listener = new TcpListener(IPAddress.Loopback, new Uri(BaseUrl).Port + 1);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => BrokerSession(client));
                }
            });
        }

        private async Task BrokerSession(TcpClient client)
        {
            string nodeId = null;
            var stream = client.GetStream();
            try
            {
                while (true)
                {
                    var header = new byte[4];
                    await stream.ReadExactlyAsync(header);
                    int length = header[0] << 24 | header[1] << 16 | header[2] << 8 | header[3];
                    if (length < 0 || length > 1024 * 1024) break;
                    var body = new byte[length];
                    await stream.ReadExactlyAsync(body);
                    var package = JObject.Parse(Encoding.UTF8.GetString(body));
                    var type = (string)package["commandType"];
                    if (nodeId == null)
                    {
                        string token = (string)package["token"] ?? "";
                        lock (broker) broker.Tokens.TryGetValue(token, out nodeId);
                        if (type != "LOGIN" || nodeId == null)
                        {
                            nodeId = null;
                            BrokerSend(stream, "HANDLE_EXCEPTION", "请先用有效的token登录");
                            Store.Log("BROKER tcp login refused");
                            break;
                        }
                        lock (brokerLinks) (brokerLinks.TryGetValue(nodeId, out var links) ? links : brokerLinks[nodeId] = new List<NetworkStream>()).Add(stream);
                        Store.Log($"BROKER tcp login node={nodeId}");
                    }
                    if (type == "LOGIN" || type == "PING")
                    {
                        BrokerSend(stream, "PONG");
                    }
                }
            }
            catch (Exception)
            {
                // 连接断开或数据包错误
            }
            if (nodeId != null)
            {
                lock (brokerLinks) brokerLinks[nodeId].Remove(stream);
                lock (broker) Node(nodeId)["lastOnline"] = DateTime.Now;
                SaveBroker();
                Store.Log($"BROKER tcp closed node={nodeId}");
            }
            client.Close();
        }

        private static void BrokerSend(NetworkStream stream, string commandType, string message = null)
        {
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { commandType, message }));
            var data = new byte[4 + body.Length];
            data[0] = (byte)(body.Length >> 24);
            data[1] = (byte)(body.Length >> 16);
            data[2] = (byte)(body.Length >> 8);
            data[3] = (byte)body.Length;
            body.CopyTo(data, 4);
            lock (stream) stream.Write(data);
        }

        /// <summary>向节点的长连接推送指令，返回送达的连接数</summary>
        private int BrokerPush(IEnumerable<string> nodeIds, string commandType)
        {
            List<NetworkStream> targets;
            lock (brokerLinks) targets = nodeIds.SelectMany(id => brokerLinks.TryGetValue(id, out var links) ? links : new List<NetworkStream>()).ToList();
            int reached = 0;
            foreach (var stream in targets)
            {
                try
                {
                    BrokerSend(stream, commandType);
                    reached++;
                }
                catch (IOException)
                {
                }
            }
            Store.Log($"BROKER push {commandType} to {reached}");
            return reached;
        }
        #endregion
    }
}
