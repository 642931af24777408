#!/usr/bin/env bash
# 构建全部项目并在 Mono 下运行测试（测试涉及 WinForms 时需要 xvfb-run 提供显示）
set -euo pipefail
cd "$(dirname "$0")"
stubs/imsdk/build.sh
stubs/insurance/native/build.sh
dotnet build Galvivel.Windows.sln -c Release
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
# 测试挂起时不拖过 CI 的时限：30 分钟后结束测试进程
timeout 1800 xvfb-run -a mono --debug "$runner" tests/Galvivel.Windows.Tests/bin/Release/net48/Galvivel.Windows.Tests.dll -noshadow "$@"
