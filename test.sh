#!/bin/bash
# Builds the program and its tests, then runs the tests under Mono and Xvfb: the window tests and
# the stand-in page tests in two runs, since Mono's Windows Forms keeps one UI thread well.
cd "$(dirname "$0")"
dotnet build tests/WASender.Tests -nologo -v q || exit 1
cd tests/WASender.Tests/bin/Debug/net48
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
status=0
for filter in "-notrait run=page" "-trait run=page"; do
  MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" WASender.Tests.dll -parallel none $filter "$@" || status=1
done
exit $status
