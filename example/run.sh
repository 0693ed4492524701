#!/usr/bin/env bash
# Starts the game server stand-in on 127.0.0.1:PORT (its users kept in game-example-server/users.json under
# ${XDG_DATA_HOME:-$HOME/.local/share}, beside the example's own folder), then the example with http_proxy
# pointing at it.
# Usage: bash example/run.sh [Map|Story|Gallery|Game] < input   (typed lines: see example/Program.cs)
set -eu
cd "$(dirname "$0")/.."
port=${PORT:-8089}
dotnet build -v q -nologo stubs/GameServer/GameServer.csproj >/dev/null
dotnet build -v q -nologo example/Example.csproj >/dev/null
users=${XDG_DATA_HOME:-$HOME/.local/share}/game-example-server
mkdir -p "$users"
sleep infinity | dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" "$users/users.json" &
server=$!
trap 'kill $server 2>/dev/null; pkill -P $$ sleep 2>/dev/null || true' EXIT
sleep 1
http_proxy=http://127.0.0.1:$port no_proxy=127.0.0.1,localhost dotnet example/bin/Debug/net10.0/Example.dll "$@"
