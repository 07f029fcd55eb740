#!/bin/bash
# Starts the site: ./run.sh [PORT] [APPLICATIONS]; by default port 8080 with src/WealthERP as /.
# APPLICATIONS as fastcgi-mono-server4 takes them: /client:DIR1/,/admin:DIR2/
cd "$(dirname "$0")"
PORT=${1:-8080}
APPLICATIONS=${2:-/:$PWD/src/WealthERP/}
RUNDIR=$(mktemp -d)
for SITE in $(echo "$APPLICATIONS" | tr ',' '\n' | cut -d: -f2-); do
    [ -f "$SITE/App_Data/WealthERP.db" ] || sqlite3 "$SITE/App_Data/WealthERP.db" < "$SITE/App_Data/WealthERP.sql"
done
cat > "$RUNDIR/nginx.conf" <<CONF
daemon off; pid $RUNDIR/nginx.pid; error_log stderr; events {}
http { access_log off; server { listen 127.0.0.1:$PORT; location / { fastcgi_pass 127.0.0.1:$((PORT + 1000));
  include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO "";
  fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; } } }
CONF
fastcgi-mono-server4 /applications="$APPLICATIONS" /socket=tcp:127.0.0.1:$((PORT + 1000)) &
FASTCGI=$!
nginx -c "$RUNDIR/nginx.conf" &
NGINX=$!
trap 'kill $FASTCGI $NGINX; wait; rm -rf "$RUNDIR"' EXIT
trap 'exit' INT TERM
echo "http://127.0.0.1:$PORT/"
wait $NGINX
