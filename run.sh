#!/usr/bin/env bash
# Builds the web application and serves it at http://127.0.0.1:$PORT/ (8080 unless PORT is set)
# through fastcgi-mono-server4 behind nginx, in the foreground until Ctrl-C.
set -euo pipefail
cd "$(dirname "$0")"
PORT=${PORT:-8080}
dotnet build src/LINQ.csproj -nologo -v q

work=$(mktemp -d)
fastcgi_port=$((PORT + 1000))
cat > "$work/nginx.conf" <<CONF
daemon off;
pid $work/nginx.pid;
error_log $work/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $work;
    fastcgi_temp_path $work;
    proxy_temp_path $work;
    uwsgi_temp_path $work;
    scgi_temp_path $work;
    server {
        listen 127.0.0.1:$PORT;
        root $PWD/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$fastcgi_port;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:$fastcgi_port &
nginx -p "$work" -c "$work/nginx.conf" &
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$work"' EXIT
trap 'exit 130' INT TERM
echo "Serving http://127.0.0.1:$PORT/"
wait -n
