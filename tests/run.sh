#!/bin/bash
# Builds everything and runs all tests under Mono: the stand-in's serial-line helper preloaded,
# a configuration folder of its own holding the shipped configuration, and a display from
# xvfb-run unless DISPLAY is set. The tests start the stand-in slave themselves.
set -e
cd "$(dirname "$0")/.."
gcc -shared -fPIC -o stubs/ptyioctl.so stubs/ptyioctl.c -ldl
dotnet build tests/ProfiMonitor.Tests/ProfiMonitor.Tests.csproj
DATA=$(mktemp -d)
mkdir -p "$DATA/SelreTra"
cp src/ProfiMonitor/ProfibusMonitor.conf "$DATA/SelreTra/"
RUNNER="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
[ -n "${DISPLAY:-}" ] || XVFB="xvfb-run -a"
XDG_DATA_HOME="$DATA" MONO_IOMAP=all ${XVFB:-} env LD_PRELOAD="$PWD/stubs/ptyioctl.so" \
	mono "$RUNNER" tests/ProfiMonitor.Tests/bin/Debug/net48/ProfiMonitor.Tests.dll -parallel none
