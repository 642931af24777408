#!/usr/bin/env bash
# Builds the stand-in for the insurance vendor libraries (NationECCode.dll, HeaSecReadInfo.dll) as stubs/insurance/native/libinsurance.so.
set -euo pipefail
cd "$(dirname "$0")"
if [ ! -f /usr/include/nlohmann/json.hpp ]; then
    apt-get update -qq && apt-get install -y -qq nlohmann-json3-dev
fi
g++ -std=c++17 -shared -fPIC -O2 -Wall -fvisibility=hidden -o libinsurance.so insurance.cpp -ldl
