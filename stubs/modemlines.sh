# Sourced by the scripts that start SyncDateTime or its tests: builds the modem-line stand-in
# (modemlines.c) with gcc when it is missing or older than its source, and preloads it into
# what they start.
stubs="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
modemlines="$stubs/bin/modemlines.so"
if [ ! "$modemlines" -nt "$stubs/modemlines.c" ]; then
  mkdir -p "$stubs/bin"
  gcc -shared -fPIC -o "$modemlines" "$stubs/modemlines.c" -ldl
fi
export LD_PRELOAD="$modemlines"
