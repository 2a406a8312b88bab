#!/usr/bin/env bash
# The start command: starts the time service stand-in on 127.0.0.1, then the game with the steps
# given, reaching the time service through the standard proxy setting.
set -e
cd "$(dirname "$0")/.."
dotnet build example -nologo -v q
dotnet build stubs/TimeServer -nologo -v q
dotnet stubs/TimeServer/bin/Debug/net10.0/TimeServer.dll 8125 >/dev/null &
server=$!
trap 'kill $server' EXIT
http_proxy=http://127.0.0.1:8125 dotnet example/bin/Debug/net10.0/example.dll "$@"
