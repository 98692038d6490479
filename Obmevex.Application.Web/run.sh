#!/usr/bin/env bash
# Starts program B: MariaDB (scripts/db.sh loads sql/*.sql into obmevex_web once), then
# fastcgi-mono-server4 on 127.0.0.1:$FCGI_PORT and nginx on 127.0.0.1:$PORT in front of it.
# Builds nothing: build first (dotnet build Obmevex.Application.Web/Obmevex.Application.Web.csproj).
#   run.sh          start (or restart) and wait until the site answers
#   run.sh stop     stop nginx and fastcgi-mono-server4
# Settings: PORT (8088), FCGI_PORT (9088), BIN (the build output, default ./bin), RUN_DIR (/tmp/obmevex-programB).
set -u
DIR=$(cd "$(dirname "$0")" && pwd)
RUN=${RUN_DIR:-/tmp/obmevex-programB}
PORT=${PORT:-8088}
FCGI_PORT=${FCGI_PORT:-9088}
BIN=${BIN:-$DIR/bin}

stop() {
  for p in nginx fastcgi; do
    if [ -f "$RUN/$p.pid" ]; then
      kill "$(cat "$RUN/$p.pid")" 2>/dev/null
      rm -f "$RUN/$p.pid"
    fi
  done
  sleep 1
}

stop
[ "${1:-}" = "stop" ] && exit 0

[ -f "$BIN/Obmevex.Application.Web.dll" ] || { echo "no build in $BIN: dotnet build $DIR/Obmevex.Application.Web.csproj"; exit 1; }
bash "$DIR/../scripts/db.sh" || { echo "MariaDB did not start"; exit 1; }
# The cache (CacheFactory, the SignalR connection list) is Redis on 127.0.0.1:6379.
redis-cli ping >/dev/null 2>&1 || redis-server --bind 127.0.0.1 --dir /tmp --daemonize yes >/dev/null

# The site root: the sources' Web.config, Global.asax, Views and Areas, and the build's bin/.
SITE=$RUN/site
mkdir -p "$SITE" "$RUN/tmp" && chmod 1777 "$RUN/tmp"
for f in Web.config Global.asax Views Areas; do ln -sfn "$DIR/src/$f" "$SITE/$f"; done
ln -sfn "$BIN" "$SITE/bin"

cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 256; }
http {
  access_log $RUN/nginx-access.log;
  client_body_temp_path $RUN/tmp/body;
  fastcgi_temp_path $RUN/tmp/fastcgi;
  proxy_temp_path $RUN/tmp/proxy;
  uwsgi_temp_path $RUN/tmp/uwsgi;
  scgi_temp_path $RUN/tmp/scgi;
  client_max_body_size 500m;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    # The build output, the views' sources and the settings are not served.
    location ~* (^/bin/|/Views/|\.config\$|\.cshtml\$) { return 404; }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_read_timeout 300;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
CONF

export MONO_IOMAP=all
nohup fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI_PORT >"$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
nginx -c "$RUN/nginx.conf" -g "daemon on;" || { echo "nginx did not start"; exit 1; }

# The first request starts the application and compiles the views: wait for it.
for i in $(seq 120); do
  code=$(curl -s -o /dev/null -w "%{http_code}" "http://127.0.0.1:$PORT/Login/Index")
  [ "$code" = "200" ] && { echo "program B answers on http://127.0.0.1:$PORT/"; exit 0; }
  sleep 1
done
echo "program B did not answer on http://127.0.0.1:$PORT/ (see $RUN/fastcgi.log)"
tail -20 "$RUN/fastcgi.log"
exit 1
