#!/usr/bin/env bash
# Builds the whole solution and runs every test under Mono; ends with "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ElnoTra.sln -c Debug -nologo -v quiet
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
xml=$(mktemp)
set +e
MONO_IOMAP=all mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -parallel none -xml "$xml"
rc=$?
set -e
python3 - "$xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print(f"{a.get('passed')} passed, {int(a.get('failed')) + int(a.get('errors', '0'))} failed")
PY
exit $rc
