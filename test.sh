#!/usr/bin/env bash
# Installs what is missing, builds PrileFen, Jalbevel and the tests, and runs both test sets.
set -euo pipefail
cd "$(dirname "$0")"

need=()
command -v mono >/dev/null || need+=(mono-devel)
command -v xvfb-run >/dev/null || need+=(xvfb)
command -v xauth >/dev/null || need+=(xauth)
command -v gcc >/dev/null || need+=(gcc)
if [ ${#need[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}"
fi

gcc -shared -fPIC -O2 -o tests/Protocol.Tests/modemlines.so tests/Protocol.Tests/modemlines.c -ldl
dotnet build -v q -nologo tests/Protocol.Tests
dotnet build -v q -nologo tests/Ui.Tests
LD_PRELOAD="$PWD/tests/Protocol.Tests/modemlines.so" dotnet test tests/Protocol.Tests --no-build -nologo

packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
# Now and then Mono can't open the new Xvfb display; such a run is tried again on a new server.
log=tests/Ui.Tests/bin/ui-tests.log
for try in 1 2 3; do
    status=0
    xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
        tests/Ui.Tests/bin/Debug/net48/Ui.Tests.dll -parallel none 2>&1 | tee "$log" || status=$?
    grep -q "Could not open display" "$log" || exit $status
done
exit 1
