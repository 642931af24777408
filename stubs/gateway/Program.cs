// STAND-IN: this program stands in for the Galvivel company gateway servers (gateway, log server, websocket,
// H5 package / upgrade file host), which can't be had here. It serves the endpoints the client calls, with the
// request envelope and reply the client's ApiRequester / WebSocketService / LogHelper use, on 127.0.0.1 only.
// Sign-in is a plain stand-in: accounts live in data/accounts.json (copied into the state folder), SMS codes are
// printed on the console and in state/gateway.log since there is no phone.
//
// 用法：Galvivel.Gateway.Stub <端口> [数据目录] [状态目录]
namespace Galvivel.Gateway.Stub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
            string dataDir = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
            string stateDir = args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "state");
            var gateway = new Gateway(port, dataDir, stateDir);
            gateway.Start();
            Console.WriteLine($"gateway stand-in listening on {gateway.BaseUrl} (data {dataDir}, state {stateDir})");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
