#!/bin/bash
# The one command of the suite: installs what the build, the programs and the tests need,
# builds every project of Suite.slnx, and runs every test under mono (and Xvfb for the forms).
set -e -o pipefail
cd "$(dirname "$0")"

PKGS="mono-complete xvfb xauth libgdiplus libpython3.11 python3-numpy python3-h5py python3-matplotlib python3-tk"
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
# Mono's file dialogs fall back to ~/Desktop and block on an error box when it is missing.
mkdir -p "$HOME/Desktop"
RUNNER="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
# Each test assembly runs in its own mono process (pythonnet and the forms keep process-wide state).
PASSED=0; FAILED=0; RC=0
for dll in tests/*/bin/Debug/*.Tests.dll; do
    LOG=$(mktemp)
    xvfb-run -a -s "-screen 0 1280x1024x24" mono "$RUNNER" "$dll" -parallel none -noshadow 2>&1 | tee "$LOG" || RC=1
    SUMMARY=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+" "$LOG" | tail -1)
    if [ -z "$SUMMARY" ]; then
        RC=1; FAILED=$((FAILED + 1))
    else
        T=$(echo "$SUMMARY" | sed -E 's/.*Total: ([0-9]+).*/\1/')
        E=$(echo "$SUMMARY" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
        F=$(echo "$SUMMARY" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
        S=$(echo "$SUMMARY" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
        PASSED=$((PASSED + T - F - S)); FAILED=$((FAILED + F + E))
        [ $((F + E)) -gt 0 ] && RC=1
    fi
    rm -f "$LOG"
done
echo "$PASSED passed, $FAILED failed"
exit $RC
