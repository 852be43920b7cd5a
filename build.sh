#!/bin/bash
# Builds the Chart application and, with "test", runs its tests; with "run", starts it.
# Without a display both run under a virtual one (xvfb-run).
set -eo pipefail
cd "$(dirname "$0")"

dotnet build tests/Chart.Tests.csproj -nologo -v q
display() { if [ -n "$DISPLAY" ]; then "$@"; else xvfb-run -a "$@"; fi; }

case "$1" in
    test)
        packages=$(dotnet nuget locals global-packages --list | sed -E 's/^[^:]*: *//')
        display mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
            tests/bin/Debug/net48/Chart.Tests.dll -noshadow
        ;;
    run)
        display mono src/bin/Debug/net48/Chart.exe
        ;;
esac
