#!/usr/bin/env bash
# bash run.sh test: builds everything and runs the tests.
# bash run.sh start: builds, then opens the setup form with the SQL Server stand-in running and the
# "SQL SERVER" browse driver stand-in registered (on a display; under Xvfb where there is none).
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p stubs/odbc/bin
gcc -shared -fPIC -O2 -o stubs/odbc/bin/libsqlbrowse.so stubs/odbc/browse.c
printf '[SQL SERVER]\nDriver = %s\n' "$PWD/stubs/odbc/bin/libsqlbrowse.so" > stubs/odbc/bin/odbcinst.ini
export ODBCSYSINI=$PWD/stubs/odbc/bin
dotnet build stubs/SqlServer -nologo -v q
dotnet build tests -nologo -v q
display() { if [ -n "${DISPLAY:-}" ]; then "$@"; else xvfb-run -a "$@"; fi; }
case "${1:-}" in
test)
  runner=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
  display mono "$runner/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/tests.dll
  ;;
start)
  export SQL_BROWSE_HOSTS=localhost
  coproc server { exec dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --data stubs/SqlServer/bin/data \
    --login sa --password 'Setup#2026' --companies CompanyA,CompanyB; }
  trap 'kill $server_PID' EXIT
  read -r ready <&"${server[0]}" && echo "$ready"
  display mono src/bin/Debug/net48/createMenues.exe
  ;;
*)
  echo "usage: bash run.sh test|start" >&2
  exit 2
  ;;
esac
