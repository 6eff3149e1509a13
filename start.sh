#!/bin/bash
# Builds the panel, makes the SQLite database when it is missing, and serves the page through
# fastcgi-mono-server4 behind nginx on 127.0.0.1. UID08027B_PORT sets the port (8027).
set -e
cd "$(dirname "$0")"
ROOT=$PWD
PORT=${UID08027B_PORT:-8027}
FCGI_PORT=$((PORT + 1000))
dotnet build src -c Release -o web/bin --nologo -v q
mkdir -p web/App_Data run
[ -f web/App_Data/uid08027b.db ] || cat stubs/framework.sql db/*.sql | sqlite3 web/App_Data/uid08027b.db
cat > run/nginx.conf <<CONF
pid $ROOT/run/nginx.pid;
error_log $ROOT/run/nginx-error.log;
events {}
http {
  access_log off;
  server {
    listen 127.0.0.1:$PORT;
    root $ROOT/web;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
nginx -p "$ROOT/run" -c "$ROOT/run/nginx.conf"
trap 'nginx -p "$ROOT/run" -c "$ROOT/run/nginx.conf" -s stop' EXIT
echo "http://127.0.0.1:$PORT/UID08027B.aspx?ZZLiveBlock=<live block>"
fastcgi-mono-server4 /applications=/:"$ROOT/web" /socket=tcp:127.0.0.1:$FCGI_PORT
