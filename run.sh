#!/usr/bin/env bash
# Builds the web application and serves it at http://127.0.0.1:$PORT/ (8080 unless PORT is set)
# through fastcgi-mono-server4 behind nginx, in the foreground until Ctrl-C. Starts PostgreSQL
# when it is not running and makes the role, the database (hotel unless DATABASE is set; dropped
# first when RESET_DATABASE=1) and the tables when they are missing.
set -euo pipefail
cd "$(dirname "$0")"
PORT=${PORT:-8080}
DATABASE=${DATABASE:-hotel}
dotnet build src/LINQ.csproj -nologo -v q

pg_ctlcluster 15 main status > /dev/null || pg_ctlcluster 15 main start
admin() { runuser -u postgres -- psql -qtA -v ON_ERROR_STOP=1 "$@"; }
[ -n "$(admin -c "SELECT 1 FROM pg_roles WHERE rolname = 'hotel'")" ] || admin -c "CREATE ROLE hotel LOGIN PASSWORD 'hotel'"
[ "${RESET_DATABASE:-}" != 1 ] || admin -c "DROP DATABASE IF EXISTS \"$DATABASE\""
[ -n "$(admin -c "SELECT 1 FROM pg_database WHERE datname = '$DATABASE'")" ] || admin -c "CREATE DATABASE \"$DATABASE\" OWNER hotel"
PGPASSWORD=hotel psql -h localhost -U hotel -d "$DATABASE" -q -f src/App_Data/schema.sql

work=$(mktemp -d)
root=$PWD/src
if [ "$DATABASE" != hotel ]; then
    # The same application, on a Web.config that names the other database.
    root=$work/app
    mkdir "$root"
    ln -s "$PWD/src/bin" "$PWD/src/Views" "$PWD/src/Global.asax" "$root/"
    sed "s/Database=hotel;/Database=$DATABASE;/" src/Web.config > "$root/Web.config"
fi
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
        root $root;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$fastcgi_port;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$root/" /socket=tcp:127.0.0.1:$fastcgi_port &
nginx -p "$work" -c "$work/nginx.conf" &
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$work"' EXIT
trap 'exit 130' INT TERM
echo "Serving http://127.0.0.1:$PORT/"
wait -n
