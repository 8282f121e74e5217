#!/usr/bin/env bash
# Builds everything, starts the application on a loopback port, runs the tests and stops what it
# started; exits non-zero when a test fails.
set -euo pipefail
cd "$(dirname "$0")"
export PORT=${PORT:-8090}
dotnet build tests -nologo -v q

log=$(mktemp)
DATABASE=hotel_test RESET_DATABASE=1 ./run.sh > "$log" 2>&1 &
app=$!
trap 'kill $app 2>/dev/null; wait $app 2>/dev/null || true; rm -f "$log"' EXIT
for i in $(seq 120); do
    curl -s -o /dev/null "http://127.0.0.1:$PORT/" && break
    kill -0 $app 2>/dev/null || { cat "$log"; exit 1; }
    sleep 1
done

APP_URL="http://127.0.0.1:$PORT/" dotnet test tests --no-build -nologo
