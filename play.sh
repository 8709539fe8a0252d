#!/usr/bin/env bash
# Starts the stand-in server on loopback and the game's console host, pointing the code's hosts at it.
# Usage: bash play.sh [commands-file]   (commands from standard input when none is given)
set -e
cd "$(dirname "$0")"
port=${STANDIN_PORT:-8080}
dotnet build -v q stubs/server/Server.csproj >&2
dotnet build -v q host/Host.csproj >&2
dotnet stubs/server/bin/Debug/net10.0/Server.dll "$port" &
server=$!
trap 'kill $server' EXIT
sleep 1
export STANDIN_HOSTS="appstore.example=127.0.0.1:$port,bundles.example=127.0.0.1:$port"
dotnet host/bin/Debug/net10.0/Host.dll < "${1:-/dev/stdin}"
