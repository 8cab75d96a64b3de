#!/bin/bash
# Builds the solution and runs every test under Mono; the last line reads "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build TMS.sln -nologo -v q -clp:ErrorsOnly || { echo "0 passed, 1 failed"; exit 1; }
RUNNER=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
XVFB=(); [ -z "$DISPLAY" ] && XVFB=(xvfb-run -a -s "-screen 0 1280x900x24")
rm -f bin/test-results.xml
"${XVFB[@]}" mono "$RUNNER" bin/TMS.Tests/TMS.Tests.dll -noshadow -parallel none -xml bin/test-results.xml
rc=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
try:
    a = ET.parse('bin/test-results.xml').getroot().find('assembly')
    print(f"{a.get('passed')} passed, {int(a.get('failed'))+int(a.get('errors') or 0)} failed")
except Exception:
    print("0 passed, 1 failed")
PY
exit $rc
