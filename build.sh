#!/bin/bash
# The one command of the suite: installs what the build, the programs and the tests need,
# builds every project of Suite.slnx, and runs every test under mono (and Xvfb for the forms).
set -e
cd "$(dirname "$0")"

PKGS="mono-complete xvfb xauth libgdiplus libpython3.11 python3-numpy python3-h5py python3-matplotlib"
MISSING=""
for p in $PKGS; do
    dpkg -s "$p" >/dev/null 2>&1 || MISSING="$MISSING $p"
done
if [ -n "$MISSING" ]; then
    SUDO=""; [ "$(id -u)" != "0" ] && SUDO="sudo"
    $SUDO apt-get update -qq
    DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq $MISSING
fi

dotnet build Suite.slnx -nologo -v q

[ "$1" = "--no-test" ] && exit 0

export MONO_IOMAP=all
RUNNER="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
TESTS=$(ls tests/*/bin/Debug/*.Tests.dll)
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$RUNNER" $TESTS -parallel none -noshadow
