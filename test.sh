#!/bin/bash
# Builds the program and its tests, then runs the tests under Mono and Xvfb.
set -e
cd "$(dirname "$0")"
dotnet build tests/WASender.Tests -nologo -v q
cd tests/WASender.Tests/bin/Debug/net48
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" WASender.Tests.dll -parallel none "$@"
