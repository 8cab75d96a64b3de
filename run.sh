#!/bin/bash
# Builds the program if needed and starts it (under xvfb-run when no display is set).
cd "$(dirname "$0")"
export MONO_IOMAP=all
[ -f bin/TMS.Win/TMS.Win.exe ] || dotnet build TMS.Win/TMS.Win.csproj -nologo -v q -clp:ErrorsOnly || exit 1
cd bin/TMS.Win
if [ -z "$DISPLAY" ]; then exec xvfb-run -a mono TMS.Win.exe "$@"; else exec mono TMS.Win.exe "$@"; fi
