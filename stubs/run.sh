#!/usr/bin/env bash
# Starts the stand-in web setup service on 127.0.0.1:8931 with fresh sample files, puts the
# config that points at it beside the built program, runs the program, and stops the service
# when the program ends. Build first: xbuild src/WebSetup.csproj
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
program=$here/../src/bin/Debug
work=$(mktemp -d)
bash "$here/make-files.sh" "$work/files"
python3 "$here/websetup_service.py" --port 8931 --files-port 8930 --files "$work/files" --log "$work/downloads.log" --rate 1000000 &
service=$!
trap 'kill $service' EXIT
cp "$here/WebSetup.exe.config" "$program/"
echo "sample files: $work/files  logged downloads: $work/downloads.log  installer runs: $work/installer.log"
cd "$program"
STUB_INSTALLER_LOG=$work/installer.log MONO_IOMAP=all mono WebSetup.exe
