#!/usr/bin/env bash
# Starts the Connect server stand-in on a free local port in the background, then the example host
# pointing at it; the server stops when the host exits. The host keeps its data in CONNECT_HOST_DATA
# (default ~/.local/share/ConnectHost): start with an empty folder to be a new user.
set -e
cd "$(dirname "$0")/.."
dotnet build stubs/ConnectServer/ConnectServer.csproj -nologo -v q
dotnet build example/ConnectHost/ConnectHost.csproj -nologo -v q

for attempt in $(seq 50); do
	port=$((20000 + RANDOM % 40000))
	(exec 3<>"/dev/tcp/localhost/$port") 2>/dev/null || break
done
dotnet stubs/ConnectServer/bin/Debug/net10.0/ConnectServer.dll --urls "http://localhost:$port" > >(sed -u 's/^/[server] /') 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>"/dev/tcp/localhost/$port") 2>/dev/null; do
	kill -0 $server 2>/dev/null || { echo "The server stand-in did not start."; exit 1; }
	sleep 0.2
done

dotnet example/ConnectHost/bin/Debug/net10.0/ConnectHost.dll "$port"
