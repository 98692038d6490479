#!/usr/bin/env bash
# Starts program A (the MES web API) on 127.0.0.1: MariaDB, database obmevex_mes and its schema
# (sql/*.sql, through scripts/db.sh), then builds and runs the program.
# Usage: obmevex.webapi/run.sh [port]   (default 5080; Swagger UI at /swagger)
set -e
cd "$(dirname "$0")"
bash ../scripts/db.sh
if [ -z "$(mysql -N obmevex_mes -e "SHOW TABLES LIKE 'dl_bm_process'")" ]; then
  for f in sql/*.sql; do mysql obmevex_mes < "$f"; done
fi
# The outside MES server that Ecs and OrderPlanTrace post to (appsettings MesServer:*) is a stand-in on 127.0.0.1:5090.
(python3 ../stubs/MesServer/mes_server.py 5090 mes-token >/dev/null 2>&1 &)
exec dotnet run --project obmevex.webapi.csproj --no-launch-profile -- --urls "http://127.0.0.1:${1:-5080}"
