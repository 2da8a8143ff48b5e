#!/usr/bin/env bash
# Builds FFmpeg 8.1.2 with libx264 (shared libraries and the ffmpeg/ffprobe programs) from Debian's source package
# into a cache folder outside the checkout, once; later runs reuse it. Prints nothing but progress on stderr.
# Usage: source .ci/ffmpeg.sh   (exports FFMPEG_DIR, PATH and LD_LIBRARY_PATH)
set -euo pipefail
FFMPEG_DIR="${FFMPEG_DIR:-/opt/input-cache/ffmpeg-8.1.2-x264}"
if ! dpkg -s libx264-dev >/dev/null 2>&1; then
  apt-get install -y libx264-dev >&2 || { apt-get update >&2 && apt-get install -y libx264-dev >&2; }
fi
if [ ! -x "$FFMPEG_DIR/bin/ffmpeg" ] || [ ! -e "$FFMPEG_DIR/lib/libavcodec.so.62" ]; then
  work="$(mktemp -d)"
  mkdir -p "$work/lists/partial"
  uri="$(awk '/^URIs:/{print $2; exit}' /etc/apt/sources.list.d/debian.sources)"
  key="$(awk '/^Signed-By:/{print $2; exit}' /etc/apt/sources.list.d/debian.sources)"
  printf 'Types: deb-src\nURIs: %s\nSuites: sid\nComponents: main\nSigned-By: %s\n' "$uri" "$key" > "$work/src.sources"
  opts=(-o "Dir::Etc::sourcelist=$work/src.sources" -o Dir::Etc::sourceparts=/dev/null -o "Dir::State::Lists=$work/lists")
  apt-get "${opts[@]}" update >&2
  (cd "$work" && apt-get "${opts[@]}" source --download-only ffmpeg=7:8.1.2-2 >&2)
  tar -xJf "$work"/ffmpeg_8.1.2.orig.tar.xz -C "$work"
  (cd "$work"/ffmpeg-8.1.2 && ./configure --prefix="$FFMPEG_DIR" --enable-shared --disable-static --disable-doc \
      --disable-debug --disable-x86asm --enable-gpl --enable-libx264 >&2 && make -j"$(nproc)" >&2 && make install >&2)
  rm -rf "$work"
fi
export FFMPEG_DIR
export PATH="$FFMPEG_DIR/bin:$PATH"
export LD_LIBRARY_PATH="$FFMPEG_DIR/lib${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
