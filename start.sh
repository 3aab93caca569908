#!/bin/bash
# Starts ProfiMonitor under Mono against the stand-in DP slave (stubs/dp_slave.py): builds,
# starts the stand-in on a pseudo-terminal, puts the shipped configuration, with PortName
# pointing at that terminal, where Configuration reads it, and runs the program.
set -e
cd "$(dirname "$0")"
gcc -shared -fPIC -o stubs/ptyioctl.so stubs/ptyioctl.c -ldl
dotnet build src/ProfiMonitor/ProfiMonitor.csproj
PTY="$(mktemp -d)/ttyDP"
python3 stubs/dp_slave.py "$PTY" &
trap "kill $!" EXIT
DATA="${XDG_DATA_HOME:-$HOME/.local/share}/SelreTra"
mkdir -p "$DATA"
sed "s|<PortName>.*</PortName>|<PortName>$PTY</PortName>|" src/ProfiMonitor/ProfibusMonitor.conf > "$DATA/ProfibusMonitor.conf"
while [ ! -e "$PTY" ]; do sleep 0.1; done
MONO_IOMAP=all LD_PRELOAD="$PWD/stubs/ptyioctl.so" mono src/ProfiMonitor/bin/Debug/net48/ProfiMonitor.exe
