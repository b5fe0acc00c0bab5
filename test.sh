#!/usr/bin/env bash
# Builds everything, starts the stand-in and the site (./start.sh), runs the tests over HTTP, then stops them.
cd "$(dirname "$0")"
./start.sh || exit 1
dotnet test tests/B2CPortal.Tests -nologo -v q | tee run/test.log
status=${PIPESTATUS[0]}
./start.sh stop
sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\),.*/\2 passed, \1 failed/p' run/test.log
exit $status
