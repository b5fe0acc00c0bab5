#!/usr/bin/env bash
# Builds the portal and the back-end stand-in, starts the stand-in, fastcgi-mono-server4 and nginx on 127.0.0.1,
# and prints the URL to open. ./start.sh stop ends them.
set -e
cd "$(dirname "$0")"
top=$(pwd)
mkdir -p run
stop() {
    for p in run/*.pid; do [ -f "$p" ] && kill "$(cat "$p")" 2>/dev/null || true; rm -f "$p"; done
}
stop
[ "$1" = stop ] && exit 0

setting() { sed -n "s|.*key=\"$1\" value=\"\([^\"]*\)\".*|\1|p" src/Web.config; }
dotnet build src/B2CPortal.csproj -nologo -v q -clp:ErrorsOnly
dotnet build stubs/WebApi/WebApi.csproj -nologo -v q -clp:ErrorsOnly -o run/webapi
api_port=$(setting API_URL | sed -E 's|.*:([0-9]+)/.*|\1|')

nohup dotnet run/webapi/WebApi.dll --urls "http://127.0.0.1:$api_port" --API_KEY="$(setting API_KEY)" --API_USER="$(setting API_USER)" --Logging:LogLevel:Default=Warning > run/webapi.log 2>&1 &
echo $! > run/webapi.pid
nohup fastcgi-mono-server4 /applications=/:"$top/src" /socket=tcp:127.0.0.1:9180 /loglevels=Standard > run/mono.log 2>&1 &
echo $! > run/mono.pid
nginx -p "$top/" -c host/nginx.conf

# wait until the site answers (the first request compiles the views)
for i in $(seq 1 120); do
    curl -fs -o /dev/null "http://127.0.0.1:8480/Home/Index" && break
    sleep 1
done
echo "The portal is at http://127.0.0.1:8480/"
