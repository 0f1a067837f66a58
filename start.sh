#!/bin/bash
# Starts HT_CheckProcess as on the terminal, with its stand-ins (see README.md): the SQL Server
# stand-in on the port that Settings.csv names, then the program, on $DISPLAY or under Xvfb (:99).
set -e
cd "$(dirname "$0")"
dotnet build -nologo -v q HT_CheckProcess.slnx
APP=/FlashDisk/BT_FILES/drv1/QUAVEZO
mkdir -p "$APP/OFFLINE" db
cp src/HT_CheckProcess/Settings.csv "$APP/"
export MONO_IOMAP=all BT_SCAN_DIR="${BT_SCAN_DIR:-/tmp/bt_scan}"
mkdir -p "$BT_SCAN_DIR"
PORT=$(head -1 "$APP/Settings.csv" | cut -d, -f3 | tr -d '\r')
mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe db/TCSDB.sqlite src/HT_CheckProcess/Database/schema.sql "$PORT" &
trap 'kill $! 2>/dev/null' EXIT
for i in $(seq 50); do (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break; sleep 0.2; done
EXE=src/HT_CheckProcess/bin/Debug/net48/HT_CheckProcess.exe
if [ -n "$DISPLAY" ]; then
    mono "$EXE"
else
    xvfb-run -n 99 -s "-ac -screen 0 800x900x24" mono "$EXE"
fi
