#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb, ODBC drivers), builds SSM.sln and, with "test", runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v xvfb-run >/dev/null || need="$need xvfb"
for p in unixodbc odbc-mdbtools libsqliteodbc; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
dotnet build SSM.sln -c Release -nologo -v q
if [ "${1:-}" = test ]; then
  export MONO_IOMAP=all
  xvfb-run -a mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bin/Release/SSM.Tests.dll -parallel none
fi
