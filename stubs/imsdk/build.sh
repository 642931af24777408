#!/usr/bin/env bash
# Builds the stand-in for the Tencent IM SDK library (imsdk.dll) as stubs/imsdk/libimsdk.so.
set -euo pipefail
cd "$(dirname "$0")"
if [ ! -f /usr/include/nlohmann/json.hpp ]; then
    apt-get update -qq && apt-get install -y -qq nlohmann-json3-dev
fi
g++ -std=c++17 -shared -fPIC -O2 -Wall -fvisibility=hidden -pthread \
    -Wl,--version-script=<(echo '{ global: TIM*; local: *; };') -o libimsdk.so imsdk.cpp
