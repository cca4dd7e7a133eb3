#!/usr/bin/env bash
# Starts the AluFrame Assistant add-in (029) in the example host on the SolidWorks stand-in, as SolidWorks does:
# writes the add-in's registry keys (Mono's machine registry), starts the licence server stand-in (it refuses every
# request) and connects the add-in:  examples/AddinHost/run-aluframe.sh
# The start runs up to its task pane, a WPF control: WPF doesn't run under Mono, so the host prints "ConnectToSW: False"
# and "DisconnectFromSW: True", and the add-in's error log (/usr/share/Zenledex/AluFrame Assistant/errors.log) gets
# "System.NotSupportedException: WPF is not available under Mono". Its cleanup has removed the toolbar and nulled the
# add-in's fields, so no command items are listed and no callback can run here (one named fails with a
# NullReferenceException); the add-in's jobs are run in tests/AluFrame.Tests.
set -euo pipefail
cd "$(dirname "$0")/../.."
dotnet build 029_ZenledexAluFrame/ZenledexAluFrame.csproj -v q -nologo -clp:ErrorsOnly
dotnet build stubs/LicenseServer/LicenseServer.csproj -v q -nologo -clp:ErrorsOnly
dotnet build examples/AddinHost/AddinHost.csproj -v q -nologo -clp:ErrorsOnly
out="$PWD/029_ZenledexAluFrame/bin/Debug/net48"
host="$PWD/examples/AddinHost/bin/Debug/net48/AddinHost.exe"
port=47391

# HKLM\SOFTWARE\Zenledex GmbH\AluFrameSw: the licence server (this machine) and, for host year 2023 (the stand-in's
# revision 31), the activated development install whose Data folder and SQL scripts sit beside the add-in.
export MONO_REGISTRY_PATH="$(realpath -m "${MONO_REGISTRY_PATH:-/etc/mono/registry}")"
key="$MONO_REGISTRY_PATH/LocalMachine/software/zenledex gmbh/aluframesw"
mkdir -p "$key/sw 2023/dev"
printf '<values>\n<value name="Server"\ntype="string">127.0.0.1</value>\n<value name="Port"\ntype="string">%s</value>\n<value name="EnableBeamParsing"\ntype="int">1</value>\n</values>\n' "$port" > "$key/values.xml"
printf '<values>\n<value name="Activated"\ntype="int">1</value>\n<value name="InstallPath"\ntype="string">%s</value>\n</values>\n' "$out" > "$key/sw 2023/dev/values.xml"

# The licence server stand-in, stopped when the host is done.
mono stubs/LicenseServer/bin/Debug/net48/LicenseServer.exe "$port" 600 >/dev/null 2>&1 &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT

cd "$out"
xvfb-run -a mono "$host" ZenledexAluFrame.dll Zenledex.AluFrame.Addin "$@"
