#!/usr/bin/env bash
# Builds if needed, starts the version server stand-in (stubs/version on 127.0.0.1:50580) and the
# window. Needs Mono, its Windows Forms and libmp3lame (scripts/test.sh installs them).
set -euo pipefail
cd "$(dirname "$0")/.."
exe=src/bin/Release/net48/AudioStreamer.exe
changed=$(find src stubs \( -name bin -o -name obj \) -prune -o \( -name '*.cs' -o -name '*.config' -o -name '*.csproj' \) -newer "$exe" -print 2>/dev/null | head -n 1 || true)
if [ ! -f "$exe" ] || [ -n "$changed" ]; then
  dotnet build src/AudioStreamer.csproj -c Release -nologo -v q
fi
python3 -m http.server 50580 --bind 127.0.0.1 --directory stubs/version >/dev/null 2>&1 &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
# UserData's path holds a backslash.
MONO_IOMAP=all mono "$exe"
