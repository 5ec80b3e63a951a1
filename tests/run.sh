#!/usr/bin/env bash
# Builds and tests: starts the company database stand-in (stubs/sbo-server.sh), runs the tests,
# stops the server if it started it, and ends with the tests' exit code.
cd "$(dirname "$0")/.." || exit 1
stop=$(bash stubs/sbo-server.sh 2>&1 >/dev/null | sed -n 's/.*stop it with: //p')
dotnet test tests/Prilelix.Tests
rc=$?
[ -n "$stop" ] && $stop > /dev/null
exit $rc
