#!/usr/bin/env bash
# Rings up one sale with the sample data: examples/run.sh STORE [--card CARD] CODE...
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/Sale/Sale.csproj" -nologo -v q >/dev/null
out="$here/Sale/bin/Debug/net48"
cd "$out"
[ -f pos.db ] || cat schema.sql "$here/Sale/sample.sql" | sqlite3 pos.db
xvfb-run -a mono Sale.exe "$@"
