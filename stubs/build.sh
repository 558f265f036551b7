#!/bin/sh
# Builds the two stand-in libraries into the folder given as $1 (default: current folder).
set -e
DIR=$(dirname "$0")
OUT=${1:-.}
mkdir -p "$OUT"
gcc -shared -fPIC -O2 -o "$OUT/libSX_GPIO.so" "$DIR/SX_GPIO/SX_GPIO.c"
gcc -shared -fPIC -O2 -o "$OUT/libcoredll.so" "$DIR/coredll/coredll.c"
