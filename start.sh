#!/bin/bash
# Builds the data-access layer and serves site/ on http://127.0.0.1:8080: nginx in front of Mono's ASP.NET
# (fastcgi-mono-server4). Stays in the foreground until stopped, then stops both.
set -e
cd "$(dirname "$0")"
dotnet build src
[ -f site/Biblioteka.mdb ] || sqlite3 site/Biblioteka.mdb < site/Biblioteka.sql
mkdir -p logs
fastcgi-mono-server4 /applications=/:"$PWD/site" /socket=tcp:127.0.0.1:9000 > logs/fastcgi.log 2>&1 &
fastcgi=$!
trap 'nginx -p "$PWD" -c nginx.conf -s stop; kill $fastcgi' EXIT
nginx -p "$PWD" -c nginx.conf
wait $fastcgi
