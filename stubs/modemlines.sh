# Sourced by the scripts that start SyncDateTime or its tests: builds the modem-line stand-in
# (modemlines.c) with gcc when it is missing or older than its source, and preloads it into
# what they start.
modemlines="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)/bin/modemlines.so"
if [ ! "$modemlines" -nt "${modemlines%/bin/*}/modemlines.c" ]; then
  mkdir -p "$(dirname "$modemlines")"
  gcc -shared -fPIC -o "$modemlines" "${modemlines%/bin/*}/modemlines.c" -ldl
fi
export LD_PRELOAD="$modemlines"
