#!/usr/bin/env bash
# Builds every project of ManagementServer.sln and runs every test project under tests/:
# net10.0 test projects with `dotnet test`, net48 test projects under Mono with xunit.runner.console.
# Prints the runners' totals and one summary line; exits non-zero on a build or test failure.
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
CONFIG=Release
dotnet build ManagementServer.sln -c $CONFIG -nologo -v q -clp:ErrorsOnly || { echo "BUILD FAILED"; exit 1; }

passed=0; failed=0; status=0
XUNIT_CONSOLE="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
for proj in $(dotnet sln ManagementServer.sln list | grep -E "^tests/.*\.csproj$"); do
  name=$(basename "$proj" .csproj)
  dir=$(dirname "$proj")
  if grep -q '<TargetFramework>net48</TargetFramework>' "$proj"; then
    dll=$(ls "$dir"/bin/$CONFIG/net48/*/"$name.dll" "$dir"/bin/$CONFIG/net48/"$name.dll" 2>/dev/null | head -1)
    out=$(mono "$XUNIT_CONSOLE" "$dll" -noshadow -parallel none 2>&1); rc=$?
    echo "$out" | tail -40
    line=$(echo "$out" | grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" | tail -1)
    t=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/'); e=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
    f=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/'); s=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
    if [ -z "$line" ]; then echo "$name: no totals"; status=1; continue; fi
    passed=$((passed + t - f - s)); failed=$((failed + f + e))
  else
    out=$(dotnet test "$proj" -c $CONFIG --no-build -nologo 2>&1); rc=$?
    echo "$out" | grep -E "Failed |Passed!|Failed!|error" | head -60
    line=$(echo "$out" | grep -E "(Passed|Failed)! +- Failed: +[0-9]+, Passed: +[0-9]+" | tail -1)
    if [ -z "$line" ]; then echo "$name: no totals"; status=1; continue; fi
    f=$(echo "$line" | sed -E 's/.*Failed: +([0-9]+),.*/\1/'); p=$(echo "$line" | sed -E 's/.*Passed: +([0-9]+),.*/\1/')
    passed=$((passed + p)); failed=$((failed + f))
  fi
  [ $rc -ne 0 ] && status=1
done
echo "TOTAL: $passed passed, $failed failed"
[ $failed -ne 0 ] && status=1
exit $status
