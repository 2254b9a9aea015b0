#!/bin/bash
# ./run.sh build|start|stop|test — builds the solution, starts/stops the database stand-ins and the web server, runs the tests.
set -e
cd "$(dirname "$0")"
build() { dotnet build ReporteConsep.sln -nologo -v q; }
case "$1" in
build) build ;;
start)
  [ -f DXWebApplication/src/bin/DXWebApplication.dll ] || build
  scripts/db.sh start
  scripts/web.sh start ;;
stop) scripts/web.sh stop; scripts/db.sh stop ;;
test) bash tests/run.sh ;;
*) echo "usage: $0 build|start|stop|test" >&2; exit 2 ;;
esac
