#!/usr/bin/env bash
# Builds the library and serves example/ at http://127.0.0.1:PORT/Default.aspx (PORT 8080 when none
# is given) through fastcgi-mono-server4 behind nginx, in the foreground; Ctrl+C stops both.
set -e
cd "$(dirname "$0")"
port=${1:-8080}
fcgi=$((port + 1))
site=$PWD/example
dotnet build -nologo -v q
mkdir -p "$site/bin"
cp bin/Debug/net48/MultiConnectConsumerWebPart.dll "$site/bin/"
tmp=$(mktemp -d)
cat > "$tmp/nginx.conf" <<CONF
daemon off;
pid $tmp/nginx.pid;
error_log $tmp/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $tmp; proxy_temp_path $tmp; fastcgi_temp_path $tmp;
  uwsgi_temp_path $tmp; scgi_temp_path $tmp;
  server {
    listen 127.0.0.1:$port;
    root $site;
    location / {
      include /etc/nginx/fastcgi.conf;
      fastcgi_pass 127.0.0.1:$fcgi;
    }
  }
}
CONF
fastcgi-mono-server4 --applications=/:"$site" --socket=tcp:127.0.0.1:$fcgi &
mono_pid=$!
trap 'kill $mono_pid; rm -rf "$tmp"' EXIT
nginx -c "$tmp/nginx.conf"
