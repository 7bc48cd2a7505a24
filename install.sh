#!/usr/bin/env bash
# Installs what BHC_xna needs to build, run and test on Debian, as root.
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive
apt-get update
# run: SDL2 and OpenAL; content build: FreeImage, ffmpeg, fontconfig and the font;
# no screen or sound card: xvfb and xauth (OpenAL's null output needs nothing more)
apt-get install -y --no-install-recommends libsdl2-2.0-0 libopenal-dev libfreeimage-dev ffmpeg \
    fontconfig fonts-dejavu-core xvfb xauth
# mgcb runs its audio import through these names
ln -sf "$(command -v ffprobe)" /usr/local/bin/mgcb-ffprobe
ln -sf "$(command -v ffmpeg)" /usr/local/bin/mgcb-ffmpeg
