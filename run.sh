#!/bin/sh
# Builds the site and serves it on http://127.0.0.1:8080/ (nginx in front of mono-fastcgi-server4).
# "./run.sh fresh" makes the database anew from src/App_Data/sellerex.sql first; "./run.sh stop" stops it.
set -e
cd "$(dirname "$0")"
# a start replaces whatever the last start left running
[ -f obj/nginx.pid ] && kill "$(cat obj/nginx.pid)" 2>/dev/null || true
[ -f obj/fastcgi.pid ] && kill "$(cat obj/fastcgi.pid)" 2>/dev/null || true
if [ "$1" = stop ]; then exit 0; fi
dotnet build sellerex.csproj -nologo -v q
mkdir -p obj
db=src/App_Data/sellerex.db
if [ "$1" = fresh ]; then rm -f $db; fi
[ -f $db ] || sqlite3 $db < src/App_Data/sellerex.sql
sleep 1
nohup fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 > obj/fastcgi.log 2>&1 &
echo $! > obj/fastcgi.pid
nginx -p "$PWD/" -c conf/nginx.conf
echo "serving http://127.0.0.1:8080/"
