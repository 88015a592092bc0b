#!/usr/bin/env bash
# Installs what is missing (apt), builds, and runs the xunit tests under Mono on a virtual display.
set -euo pipefail
cd "$(dirname "$0")/.."

missing=()
for package in mono-devel libmono-system-windows-forms4.0-cil xvfb xauth libmp3lame-dev lame; do
  dpkg -s "$package" >/dev/null 2>&1 || missing+=("$package")
done
if [ ${#missing[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
fi

dotnet build tests/AudioStreamer.Tests.csproj -c Release -nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"

# The tests write app_data.ini under a home of their own.
home=$(mktemp -d)
log="$home/xunit.log"
set +e
env -u XDG_CONFIG_HOME HOME="$home" MONO_IOMAP=all xvfb-run -a mono "$runner" tests/bin/Release/net48/AudioStreamer.Tests.dll 2>&1 | tee "$log"
status=${PIPESTATUS[0]}
set -e
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$log" |
  while read -r total errors failed skipped; do
    echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"
  done
rm -rf "$home"
exit "$status"
