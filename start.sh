#!/usr/bin/env bash
# Starts the program here: builds it and the stand-in server (stubs/), starts the server on
# 127.0.0.1:$PORT, points the program's search and update addresses (its config file) at it, and
# runs the program under Mono, inside Xvfb when there is no display.
set -e
cd "$(dirname "$0")"
if [ -z "$DISPLAY" ]; then exec xvfb-run -a -s "-screen 0 1280x900x24" bash "$0" "$@"; fi
PORT=${PORT:-8765}
dotnet build src -c Release -nologo -v q
dotnet build stubs -c Release -nologo -v q
mono stubs/bin/Release/net48/stub.exe "$PORT" stubs/ornekler "${GECIKME:-20}" &
STUB=$!
trap 'kill $STUB' EXIT
cat > src/bin/Release/net48/belgeindir.exe.config <<CFG
<?xml version="1.0" encoding="utf-8"?>
<configuration>
  <appSettings>
    <add key="AramaAdresi" value="http://127.0.0.1:$PORT/ara?q={0}&amp;tur={1}&amp;adet={2}&amp;bas={3}" />
    <add key="GuncellemeAdresi" value="http://127.0.0.1:$PORT/surum" />
  </appSettings>
</configuration>
CFG
mono src/bin/Release/net48/belgeindir.exe "$@" || true
# A restart (settings) starts the program again with an argument; wait for it before stopping.
while pgrep -f "belgeindir.exe yenidenbaslat" > /dev/null; do sleep 1; done
