#!/usr/bin/env bash
# 启动网站（见 start.sh）并运行 tests/ 中的测试
set -e
cd "$(dirname "$0")"
./start.sh
dotnet test tests
