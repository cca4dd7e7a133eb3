#!/bin/sh
# Starts the setup wizard under Mono and Xvfb with an optional command line switch, e.g.
#   013_VeltaRio/start.sh /modifyswssp
# Mono's registry gets the .NET release the wizard checks for first (on Windows, set by the .NET installer).
csharp -e 'Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).CreateSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full").SetValue("Release", 528040, Microsoft.Win32.RegistryValueKind.DWord);'
# With DISPLAY set (a desktop, or an Xvfb of one's own) it runs there, so the setup that the download page's
# "Start installer" starts keeps its display; xvfb-run's display ends with the wizard that closes for it.
[ -n "$DISPLAY" ] && exec mono "$(dirname "$0")/bin/Debug/net48/VeltaRio.exe" "$@"
exec xvfb-run -a mono "$(dirname "$0")/bin/Debug/net48/VeltaRio.exe" "$@"
