// STAND-IN (gateway): the gateway's data. Seed data is read from data/*.json; what the gateway changes
// (accounts added by register, tokens, worker ids, terminal keys, reports) is kept in state/state.json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galvivel.Gateway.Stub
{
    public class TerminalKey
    {
        public string PublicKey { get; set; }
        public string PrivateKey { get; set; }
        public string AesKey { get; set; }
    }

    public class State
    {
        public List<JObject> Accounts { get; set; } = new List<JObject>();
        public Dictionary<string, string> WorkerIds { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> Tokens { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, TerminalKey> Keys { get; set; } = new Dictionary<string, TerminalKey>();
        public List<JObject> Reports { get; set; } = new List<JObject>();
        public List<JObject> PlayRecords { get; set; } = new List<JObject>();
    }

    public class Store
    {
        private readonly string dataDir;
        private readonly string statePath;
        private readonly string logPath;
        private readonly Dictionary<string, (string code, DateTime expires)> smsCodes = new Dictionary<string, (string, DateTime)>();
        public readonly object Sync = new object();
        public State State { get; }
        public string StateDir { get; }

        public Store(string dataDir, string stateDir)
        {
            this.dataDir = dataDir;
            StateDir = stateDir;
            Directory.CreateDirectory(stateDir);
            statePath = Path.Combine(stateDir, "state.json");
            logPath = Path.Combine(stateDir, "gateway.log");
            if (File.Exists(statePath))
            {
                State = JsonConvert.DeserializeObject<State>(File.ReadAllText(statePath));
            }
            else
            {
                State = new State { Accounts = Data<List<JObject>>("accounts.json") };
                Save();
            }
        }

        /// <summary>本网关地址，数据文件中的 {gateway} 替换为它</summary>
        public string BaseUrl { get; set; }

        /// <summary>读取种子数据文件</summary>
        public T Data<T>(string file) => JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(dataDir, file)).Replace("{gateway}", BaseUrl));

        public string DataPath(params string[] parts) => Path.Combine(new[] { dataDir }.Concat(parts).ToArray());

        public void Save()
        {
            lock (Sync)
            {
                // 先写临时文件再整体替换：同时读它的人（测试、README 里取 token 的命令）不会读到写了一半的文件
                File.WriteAllText(statePath + ".tmp", JsonConvert.SerializeObject(State, Formatting.Indented));
                File.Move(statePath + ".tmp", statePath, true);
            }
        }

        public void Log(string line)
        {
            var text = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {line}";
            Console.WriteLine(text);
            lock (logPath)
            {
                File.AppendAllText(logPath, text + Environment.NewLine);
            }
        }

        #region 短信验证码
        /// <summary>生成验证码（5分钟有效），没有真实手机，打印到控制台与日志</summary>
        public void SendSms(string phone, string purpose)
        {
            var code = Random.Shared.Next(0, 1000000).ToString("D6");
            lock (smsCodes)
            {
                smsCodes[phone] = (code, DateTime.Now.AddMinutes(5));
            }
            Log($"SMS {phone} {code} ({purpose})");
        }

        /// <summary>校验验证码，成功后作废</summary>
        public bool CheckSms(string phone, string code, bool consume = true)
        {
            lock (smsCodes)
            {
                if (phone != null && smsCodes.TryGetValue(phone, out var sms) && sms.code == code && sms.expires > DateTime.Now)
                {
                    if (consume) smsCodes.Remove(phone);
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region 账号与token
        public JObject FindAccount(string userNameOrPhone)
        {
            lock (Sync)
            {
                return State.Accounts.FirstOrDefault(a => (string)a["userName"] == userNameOrPhone || (string)a["phone"] == userNameOrPhone);
            }
        }

        public JObject AccountByToken(string token)
        {
            lock (Sync)
            {
                return token != null && State.Tokens.TryGetValue(token, out var id) ? State.Accounts.FirstOrDefault(a => (string)a["id"] == id) : null;
            }
        }

        public string IssueToken(JObject account)
        {
            var token = Guid.NewGuid().ToString("n");
            lock (Sync)
            {
                State.Tokens[token] = (string)account["id"];
            }
            Save();
            return token;
        }

        /// <summary>作废该用户的全部token</summary>
        public void DropTokens(string accountId)
        {
            lock (Sync)
            {
                foreach (var t in State.Tokens.Where(t => t.Value == accountId).Select(t => t.Key).ToList())
                {
                    State.Tokens.Remove(t);
                }
            }
            Save();
        }
        #endregion
    }
}
