#!/bin/bash
# Builds everything, starts a fresh database stand-in and the web site, runs the xunit tests under
# Mono, stops what it started and ends with the line "N passed, N failed".
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build ReporteConsep.sln -v q -nologo || exit 1
./run.sh stop >/dev/null 2>&1
rm -rf .run/pg
./run.sh start || { ./run.sh stop; echo "0 passed, 1 failed"; exit 1; }
xml=.run/tests.xml
mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
  tests/ConsepTests/bin/Debug/net48/ConsepTests.dll -noshadow -xml $xml
./run.sh stop >/dev/null 2>&1
python3 - "$xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
p, f = int(a.get("passed")), int(a.get("failed")) + int(a.get("errors", 0))
print(f"{p} passed, {f} failed")
sys.exit(1 if f or not p else 0)
PY
