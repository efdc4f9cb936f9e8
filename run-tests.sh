#!/usr/bin/env bash
# Builds every part (tm.sln) and runs the tests under Mono, in a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tm.sln -nologo -v q
log=$(mktemp)
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
timeout 1500 xvfb-run -a mono "$runner" tests/bin/Tm.Tests.dll -noshadow -parallel none -verbose | tee "$log"
rc=${PIPESTATUS[0]}
set -e
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$log" |
  awk '{ printf "%d passed, %d failed, %d skipped\n", $1 - $2 - $3 - $4, $2 + $3, $4 }'
exit $rc
