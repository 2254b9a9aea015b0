#!/bin/bash
# db.sh start|stop: PostgreSQL 15 (own cluster in .run/pg, user postgres) and the SQL Server stand-in in front of it.
# A new database gets logicaDatos/sql/ReporteConsep.sql, then stubs/data/*.sql, loaded through the stand-in.
set -e
cd "$(dirname "$0")/.."; ROOT=$PWD; RUN=$ROOT/.run; PGB=/usr/lib/postgresql/15/bin
export CONSEP_PG_PORT=${CONSEP_PG_PORT:-55432} CONSEP_TDS_PORT=${CONSEP_TDS_PORT:-14330} CONSEP_PG_DB=${CONSEP_PG_DB:-consep}
SI=$ROOT/stubs/SqlServerStandIn; DLL=$SI/bin/Debug/net10.0/SqlServerStandIn.dll; NEW=
pgu() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
psq() { "$PGB/psql" -h 127.0.0.1 -p "$CONSEP_PG_PORT" -U postgres -d postgres -tAc "$1"; }
alive() { [ -f "$RUN/standin.pid" ] && kill -0 "$(cat "$RUN/standin.pid")" 2>/dev/null; }
port() { (exec 3<>/dev/tcp/127.0.0.1/$CONSEP_TDS_PORT) 2>/dev/null; }
fail() { [ -n "$NEW" ] && psq "drop database $CONSEP_PG_DB with (force)" >/dev/null; echo "db.sh: $1" >&2; exit 1; }
case "$1" in
start)
  mkdir -p "$RUN"; touch "$RUN/pg.log"
  if [ "$(id -u)" = 0 ]; then   # the cluster runs as postgres: it must reach its data directory
    chown postgres "$RUN" "$RUN/pg.log"; d=$RUN
    until runuser -u postgres -- test -x "$RUN" || [ "$d" = / ]; do d=$(dirname "$d"); chmod o+x "$d"; done
  fi
  if [ ! -f "$DLL" ] || [ -n "$(find "$SI" -maxdepth 1 \( -name '*.cs' -o -name '*.sql' -o -name '*.csproj' \) -newer "$DLL")" ]; then
    dotnet build "$SI/SqlServerStandIn.csproj" -v q -nologo >"$RUN/build.log" 2>&1 || { cat "$RUN/build.log"; exit 1; }
  fi
  [ -f "$RUN/pg/PG_VERSION" ] || pgu "$PGB/initdb" -D "$RUN/pg" -U postgres -A trust -E UTF8 --locale=C.UTF-8 >/dev/null
  pgu "$PGB/pg_ctl" -D "$RUN/pg" status >/dev/null 2>&1 || pgu "$PGB/pg_ctl" -D "$RUN/pg" -l "$RUN/pg.log" -w \
    -o "-c listen_addresses=127.0.0.1 -p $CONSEP_PG_PORT -c unix_socket_directories=''" start >/dev/null
  [ "$(psq "select 1 from pg_database where datname='$CONSEP_PG_DB'")" = 1 ] || { psq "create database $CONSEP_PG_DB" >/dev/null; NEW=1; }
  if ! alive; then
    nohup dotnet "$DLL" >"$RUN/standin.log" 2>&1 & echo $! >"$RUN/standin.pid"
    for i in $(seq 150); do port && break; alive || break; sleep 0.2; done
    port || { cat "$RUN/standin.log"; fail "the stand-in did not start"; }
  fi
  if [ -n "$NEW" ]; then dotnet "$DLL" --load logicaDatos/sql/ReporteConsep.sql $(ls stubs/data/*.sql 2>/dev/null) || fail "loading failed"; fi ;;
stop)
  if alive; then kill "$(cat "$RUN/standin.pid")"; fi; rm -f "$RUN/standin.pid"
  if [ -f "$RUN/pg/PG_VERSION" ] && pgu "$PGB/pg_ctl" -D "$RUN/pg" status >/dev/null 2>&1; then pgu "$PGB/pg_ctl" -D "$RUN/pg" -m fast -w stop >/dev/null; fi ;;
*) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
