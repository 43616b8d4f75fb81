#!/usr/bin/env bash
# Builds the program, the stand-in server and the tests, and runs the tests under Mono in Xvfb.
# Mono may hang or abort while it shuts down after the run, so the results file decides.
set -e
cd "$(dirname "$0")"
dotnet build tests -c Release -nologo -v q
RUNNER=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -n 1)
XML=$(mktemp -u /tmp/belgeindir-tests-XXXXXX.xml)
xvfb-run -a -s "-screen 0 1280x900x24" mono "$RUNNER" tests/bin/Release/net48/belgeindir.Tests.dll -parallel none -noappdomain -xml "$XML" "$@" &
PID=$!
while kill -0 $PID 2> /dev/null && [ ! -s "$XML" ]; do sleep 1; done
for i in 1 2 3 4 5; do kill -0 $PID 2> /dev/null && sleep 1; done
kill $PID 2> /dev/null && pkill -f "$XML" || true
[ -s "$XML" ] || { echo "the test run ended without results"; exit 1; }
passed=$(grep -o '<assembly [^>]*' "$XML" | grep -o ' passed="[0-9]*"' | grep -o '[0-9]*')
failed=$(grep -o '<assembly [^>]*' "$XML" | grep -o ' failed="[0-9]*"' | grep -o '[0-9]*')
errors=$(grep -o '<assembly [^>]*' "$XML" | grep -o ' errors="[0-9]*"' | grep -o '[0-9]*')
echo "$passed passed, $((failed + errors)) failed"
[ "$passed" -gt 0 ] && [ "$((failed + errors))" -eq 0 ]
