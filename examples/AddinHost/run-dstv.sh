#!/usr/bin/env bash
# Starts the DStV Assistant add-in (010) in the example host on the SolidWorks stand-in, as SolidWorks does:
# writes the add-in's registry keys (Mono's machine registry), connects it, lists its commands and runs the callbacks
# named on the command line on an open (empty) stand-in assembly, e.g.  examples/AddinHost/run-dstv.sh OpenSettings
# (the licensed commands, EnableInAssembly = 0 as the licence stand-in refuses, are disabled and not run).
set -euo pipefail
cd "$(dirname "$0")/../.."
dotnet build 010_DStVAssistant/DStVAssistant.csproj -v q -nologo -clp:ErrorsOnly
dotnet build examples/AddinHost/AddinHost.csproj -v q -nologo -clp:ErrorsOnly
out="$PWD/010_DStVAssistant/bin/Debug/net48"
host="$PWD/examples/AddinHost/bin/Debug/net48/AddinHost.exe"

# HKLM\SOFTWARE\Zenledex GmbH\DStVAssistant: the licence server (this machine; the stand-in client never connects),
# the update tool the start runs when CHECK_UPDATE_PATH names one (checkUpdatePath, e.g. the built 005 CheckForUpdate.exe)
# and one activated install whose DeployData/Icons the command bar loads.
export MONO_REGISTRY_PATH="$(realpath -m "${MONO_REGISTRY_PATH:-/etc/mono/registry}")"
key="$MONO_REGISTRY_PATH/LocalMachine/software/zenledex gmbh/dstvassistant"
mkdir -p "$key/dstva 1.0.0"
check="${CHECK_UPDATE_PATH:+<value name=\"checkUpdatePath\"\ntype=\"string\">$(realpath -m "$CHECK_UPDATE_PATH")</value>\n}"
printf '<values>\n<value name="Server"\ntype="string">127.0.0.1</value>\n<value name="Port"\ntype="string">47392</value>\n%b</values>\n' "$check" > "$key/values.xml"
printf '<values>\n<value name="Activated"\ntype="int">1</value>\n<value name="InstallPath"\ntype="string">%s</value>\n</values>\n' "$out" > "$key/dstva 1.0.0/values.xml"

# The add-in keeps its databases under fixed C:\ProgramData\... names: under Mono these are files of those names in the
# working folder, the add-in's output folder.
cd "$out"
unset MONO_IOMAP
: > Example.SLDASM
exec xvfb-run -a mono "$host" DStVAssistant.dll DStVAssistant.DStVAssistantAddin Example.SLDASM "$@"
