#!/bin/bash
# Builds a web app and serves its web root on 127.0.0.1 with nginx and fastcgi-mono-server4.
#   ./serve.sh APP HTTP_PORT [FASTCGI_PORT]      APP: website | OnlineFast_FoodShop
# NO_BUILD=1 skips the build. Ctrl-C (or TERM) stops what it started, by process id.
set -e
APP=$1; HTTP_PORT=${2:-8080}; FCGI_PORT=${3:-$((HTTP_PORT + 1))}
ROOT=$(cd "$(dirname "$0")" && pwd)
WEBROOT=$ROOT/src/$APP
[ -f "$WEBROOT/$APP.csproj" ] || { echo "usage: $0 website|OnlineFast_FoodShop HTTP_PORT [FASTCGI_PORT]" >&2; exit 2; }
[ -n "$NO_BUILD" ] || dotnet build "$WEBROOT/$APP.csproj" -nologo -v q
[ -n "$NO_BUILD" ] || [ "$APP" != website ] || dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -nologo -v q
RUN=$ROOT/run/$APP-$HTTP_PORT
mkdir -p "$RUN/tmp"
cat > "$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $RUN/tmp/body; fastcgi_temp_path $RUN/tmp/fastcgi;
  proxy_temp_path $RUN/tmp/proxy; uwsgi_temp_path $RUN/tmp/uwsgi; scgi_temp_path $RUN/tmp/scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$HTTP_PORT;
    root $WEBROOT;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
PIDS=()
stop() { trap - EXIT INT TERM; kill "${PIDS[@]}" 2>/dev/null; wait; [ -z "$LOCAL" ] || ! grep -q "127.0.0.1,$SQL_PORT;" "$LOCAL" || rm -f "$LOCAL"; exit 0; }
trap stop EXIT INT TERM
if [ "$APP" = website ]; then
  # the company site's database: the SQL Server stand-in (stubs/SqlServer) on SQL_PORT (default: the port of
  # Web.config's constring; a given SQL_PORT goes into local.config) with the database file SQL_DB
  if [ -n "$SQL_PORT" ]; then
    sed -n 's/.*\(<add key="constring" value="[^"]*127\.0\.0\.1,\)[0-9]*/<appSettings>\1'"$SQL_PORT"'/p' "$WEBROOT/Web.config" \
      | sed 's|$|\n</appSettings>|' > "$WEBROOT/local.config"
    LOCAL=$WEBROOT/local.config
  else
    rm -f "$WEBROOT/local.config"
    SQL_PORT=$(grep -o 'key="constring" value="[^"]*127\.0\.0\.1,[0-9]*' "$WEBROOT/Web.config" | grep -o '[0-9]*$')
  fi
  dotnet "$ROOT/stubs/SqlServer/bin/SqlServer.dll" "$SQL_PORT" "${SQL_DB:-$ROOT/run/website.db}" "$WEBROOT/App_Data/website.sql" > "$RUN/sqlserver.log" &
  PIDS+=($!)
  for i in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/$SQL_PORT) 2>/dev/null && break; sleep 0.1; done
fi
fastcgi-mono-server4 /applications=/:"$WEBROOT" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1 &
PIDS+=($!)
nginx -c "$RUN/nginx.conf" &
PIDS+=($!)
echo "$APP: http://127.0.0.1:$HTTP_PORT/"
wait -n
