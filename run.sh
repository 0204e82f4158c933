#!/usr/bin/env bash
# Starts the app on the Android stand-in: the scanner and cloud stand-ins in the background (on 127.0.0.1, with
# the settings pointing the app at them), then the device (stubs/AndroidHost) in the foreground, reading the
# user's commands from stdin. The background ones stop when the host ends.
#   ./run.sh [host options: --data DIR ...] < commands.txt
# Data folder: ANDROID_DATA_DIR (default /tmp/alrotec-data). Scanner address: SCANNER_ADDRESS (default 127.0.0.1);
# more scanner options: SCANNER_OPTIONS (e.g. "--page-turn 90").
set -e
cd "$(dirname "$0")"
out=bin/Debug/net10.0
host=stubs/AndroidHost/$out/AndroidHost.dll
scanner=stubs/ScannerDevice/$out/ScannerDevice.dll
cloud=stubs/CloudServices/$out/CloudServices.dll
if [ ! -f "$host" ] || [ ! -f "$scanner" ] || [ ! -f "$cloud" ] || [ -n "$(find . \( -name '*.cs' -o -name '*.xml' -o -name '*.csproj' \) -newer "$host" -not -path '*/obj/*' -not -path '*/bin/*' -not -path './tests/*' -print -quit)" ]; then
    echo "building..." >&2
    for p in stubs/AndroidHost/AndroidHost.csproj stubs/ScannerDevice/ScannerDevice.csproj stubs/CloudServices/CloudServices.csproj; do
        dotnet build "$p" -nologo -v q > "${TMPDIR:-/tmp}/alrotec-build.log" 2>&1 || { cat "${TMPDIR:-/tmp}/alrotec-build.log" >&2; exit 1; }
    done
fi

export ANDROID_DATA_DIR="${ANDROID_DATA_DIR:-/tmp/alrotec-data}"
logs="${ANDROID_DATA_DIR}.logs"
mkdir -p "$ANDROID_DATA_DIR" "$logs"
pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT

addr="${SCANNER_ADDRESS:-127.0.0.1}"
dotnet "$scanner" --address "$addr" --wsd-port 13702 --mdns-port 15353 $SCANNER_OPTIONS > "$logs/scanner.log" 2>&1 &
pids+=($!)
dotnet "$cloud" > "$logs/cloud.log" 2>&1 &
pids+=($!)
for i in $(seq 1 100); do
    grep -q 'ready on' "$logs/cloud.log" 2>/dev/null && grep -q 'ready on' "$logs/scanner.log" 2>/dev/null && break
    sleep 0.1
done
base=$(sed -n 's/^CloudServices ready on \([^ ]*\).*/\1/p' "$logs/cloud.log")
[ -n "$base" ] || { echo "CloudServices did not start: see $logs/cloud.log" >&2; exit 1; }
grep -q 'ready on' "$logs/scanner.log" || echo "ScannerDevice did not start (it binds ports 80 and 8289: run as root): see $logs/scanner.log" >&2

export ALROTEC_WSD_ADDRESS="$addr:13702" ALROTEC_MDNS_ADDRESS="$addr:15353" ANDROID_P2P_PEER_ADDRESS="$addr"
export ALROTEC_CLOUD_BASE="$base" ALROTEC_TEST_SERVICE="$base"
dotnet "$host" "$@"
