#!/bin/bash
# Builds the program and the tests, then runs the tests under Mono on a virtual display.
set -e
cd "$(dirname "$0")/.."
dotnet build tests/CANcreate.Tests.csproj -nologo -v q
out=tests/bin/Debug/net48
# The runner is copied beside the tests so that the program finds its Content folder there.
cp -u ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/* "$out/"
MONO_IOMAP=all xvfb-run -a mono "$out/xunit.console.exe" "$out/CANcreate.Tests.dll" -parallel none
