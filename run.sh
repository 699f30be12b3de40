#!/usr/bin/env bash
# Starts the launcher as a Unity build runs it: builds, lays out a game folder, serves the stand-in CDN
# on 127.0.0.1 and runs the player; its arguments go to the player (seconds to play, 10 unless given).
#   GAME_DIR  the game folder, kept between runs (default: $TMPDIR/autoupdate-game)
#   CDN_PORT  the CDN's port (default 8765); CDN=off leaves the CDN stopped
set -e
here=$(cd "$(dirname "$0")" && pwd)
game=${GAME_DIR:-${TMPDIR:-/tmp}/autoupdate-game}
port=${CDN_PORT:-8765}
dotnet build "$here/player/Player.csproj" -nologo -v q -clp:"ErrorsOnly;NoSummary"
dotnet build "$here/stubs/GameEnter/GameEnter.csproj" -nologo -v q -clp:"ErrorsOnly;NoSummary"

data=$game/Game/Game_Data
mkdir -p "$data" "$game/persistent" "$game/pack"
rm -rf "$data/StreamingAssets" "$game/cdn"
cp -r "$here/StreamingAssets" "$data/"
cp -r "$here/stubs/cdn" "$game/cdn"
cp "$here/stubs/GameEnter/bin/Debug/net10.0/GameEnter.dll" "$game/pack/GameEnter.bytes"
for bundle in message_protobuf.unity3d work.unity3d; do
  (cd "$game/pack" && rm -f "$bundle" && python3 -m zipfile -c "$bundle" GameEnter.bytes)
  cp "$game/pack/$bundle" "$data/StreamingAssets/hmlResources/"
  cp "$game/pack/$bundle" "$game/cdn/hmlResources/"
done
printf '{"cdn_server": "127.0.0.1:%s"}\n' "$port" > "$game/persistent/config.json"

if [ "${CDN:-on}" != off ]; then
  python3 -m http.server "$port" --bind 127.0.0.1 --directory "$game/cdn" > /dev/null 2>&1 &
  server=$!
  trap 'kill $server' EXIT
  for _ in $(seq 50); do (exec 3<> "/dev/tcp/127.0.0.1/$port") 2> /dev/null && break; sleep 0.1; done
fi
echo "game folder: $game (the save root: $game/hmlResources)"
dotnet "$here/player/bin/Debug/net10.0/Player.dll" "$data" "$game/persistent" "$@"
