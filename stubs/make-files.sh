#!/usr/bin/env bash
# Makes the sample files that the stand-in file host serves, in the folder given:
# two data files of random bytes, a file past 2 GB (sparse zeros and a random end)
# and the installer stand-in compiled from installer.cs.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$1"
head -c 3000000 /dev/urandom > "$1/part1.bin"
head -c 2000000 /dev/urandom > "$1/part2.bin"
truncate -s 2147483648 "$1/big.bin"
head -c 1000 /dev/urandom >> "$1/big.bin"
mcs -nologo -out:"$1/setup.exe" "$here/installer.cs"
