#!/usr/bin/env bash
# 启动：构建、在 127.0.0.1:18080 启动网关替身（状态与日志在 .state/gateway，短信验证码见其 gateway.log），
# 再用 mono 启动客户端（没有显示器时在 xvfb-run 下）。参数传给客户端。
set -euo pipefail
cd "$(dirname "$0")"
stubs/imsdk/build.sh
stubs/insurance/native/build.sh
dotnet build Galvivel.Windows.sln -c Release -v q -nologo
# 升级程序放在客户端的 Update 目录（客户端发现新版本时启动它）
mkdir -p bin/Release/net48/Update && cp -r src/Galvivel.Windows.Upgrade/bin/Release/net48/. bin/Release/net48/Update/
state="$PWD/.state/gateway"
# IM 替身的收件箱：测试者放入的 JSON 文件是别的账号发给登录用户的消息（见 README）
export IMSDK_INBOX="$PWD/.state/im-inbox"
mkdir -p "$state"
gateway=$(ls stubs/gateway/bin/Release/*/Galvivel.Gateway.Stub.dll | head -1)
dotnet "$gateway" 18080 "$PWD/stubs/gateway/data" "$state" >"$state/console.log" 2>&1 &
gateway_pid=$!
trap 'kill $gateway_pid 2>/dev/null' EXIT
# 等它打印 listening（启动中不去连端口：.NET 的 HttpListener 在 Start 期间收到连接会崩溃）
for i in $(seq 50); do grep -q "listening" "$state/console.log" 2>/dev/null && break; sleep 0.2; done
echo "gateway stand-in: http://127.0.0.1:18080 (accounts 13800000001 / 13800000002, password Galvivel@123; SMS codes in $state/gateway.log)"
cd bin/Release/net48
# 客户端重启自己（Application.Restart）时另起新进程：等到没有客户端进程，再收起网关替身（和 Xvfb）
client='mono Galvivel.Windows.Client.exe "$@"; while pgrep -f "^(/usr/bin/)?mono .*Galvivel\.Windows\.Client\.exe" >/dev/null; do sleep 1; done'
if [ -n "${DISPLAY:-}" ]; then bash -c "$client" client "$@"; else xvfb-run -a bash -c "$client" client "$@"; fi
