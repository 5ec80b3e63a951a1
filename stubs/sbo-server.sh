#!/usr/bin/env bash
# Stand-in for the ERP's database server: starts a throwaway PostgreSQL server on
# localhost:55432 (user postgres, trust auth) unless one already answers there, and says on
# stderr how to stop it. Given a database name, also creates that company database from
# stubs/sbo-company.sql unless it exists, and prints its connection string on stdout.
set -euo pipefail
port=55432
data=/tmp/sbo-server-$port
bin=$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -n 1 || true)
if [ -z "$bin" ]; then
    (apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql) >&2
    bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
fi
as_owner() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
psql_() { "$bin/psql" -h localhost -p $port -U postgres -v ON_ERROR_STOP=1 -q "$@"; }

if ! "$bin/pg_isready" -q -h localhost -p $port; then
    rm -rf "$data" && mkdir -p "$data"
    [ "$(id -u)" = 0 ] && chown postgres "$data"
    as_owner "$bin/initdb" -D "$data/db" -U postgres -A trust > "$data/initdb.log"
    as_owner "$bin/pg_ctl" -D "$data/db" -l "$data/server.log" -w \
        -o "-p $port -k $data -c listen_addresses=localhost" start > /dev/null
    stop="$bin/pg_ctl -D $data/db stop"
    [ "$(id -u)" = 0 ] && stop="runuser -u postgres -- $stop"
    echo "sbo-server: started on localhost:$port; stop it with: $stop" >&2
fi

if [ $# -gt 0 ]; then
    if ! psql_ -d postgres -Atc "SELECT datname FROM pg_database" | grep -qx "$1"; then
        "$bin/createdb" -h localhost -p $port -U postgres "$1"
        psql_ -d "$1" -f "$(dirname "$0")/sbo-company.sql"
    fi
    echo "Server=localhost:$port;CompanyDB=$1;DbUserName=postgres;DbPassword=;ServerType=MSSQL2008;DBCultureInfo=en-US"
fi
