#!/usr/bin/env bash
# The build-and-test command: installs what is missing, builds everything, starts the servers, runs every
# test project of WebTools.slnx and stops the servers again.
set -euo pipefail
cd "$(dirname "$0")"
trap 'bash servers.sh stop' EXIT
bash servers.sh start
dotnet test WebTools.slnx --no-build
