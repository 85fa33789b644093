#!/usr/bin/env bash
# Starts the bank stand-in on 127.0.0.1 and the app in the console host (the phone), then stops the bank.
# The bank keeps its data in DATA_DIR/bankdata.json (the first run copies stubs/BankServer/bankdata.json).
# Usage: ./run.sh [PORT] [DATA_DIR] [< commands.txt]
set -euo pipefail
cd "$(dirname "$0")"
PORT="${1:-5080}"; DATA="${2:-phone-data}"
dotnet build stubs/Host/Host.csproj -v q -nologo >&2
dotnet build stubs/BankServer/BankServer.csproj -v q -nologo >&2
mkdir -p "$DATA"
[ -f "$DATA/bankdata.json" ] || cp stubs/BankServer/bankdata.json "$DATA/bankdata.json"
dotnet stubs/BankServer/bin/Debug/net10.0/BankServer.dll --urls "http://127.0.0.1:$PORT" --data "$DATA/bankdata.json" > bank-console.log 2>&1 &
BANK=$!
trap 'kill $BANK 2>/dev/null' EXIT
until grep -q "listening" bank-console.log 2>/dev/null; do sleep 0.2; done
dotnet stubs/Host/bin/Debug/net10.0/Host.dll --data "$DATA" --wbs "http://127.0.0.1:$PORT"
