#!/bin/bash
# Builds both projects, runs the tests under Mono against the stand-in server on localhost.
cd "$(dirname "$0")"
dotnet build src/client/VSProject-FileTransfer.Client.Tests || exit 1
python3 stubs/server.py 8765 9.0 src/client/VSProject-FileTransfer.Client/bin/Debug/net48/LANTELIX.FileTransfer.Client.exe & server=$!
trap 'kill $server' EXIT
sleep 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^[^ ]* //')
FILETRANSFER_DEFINITION_URL=http://localhost:8765/getLANTELIX.FileTransfer.Definition.ini timeout 300 xvfb-run -a mono "$packages"xunit.runner.console/2.9.3/tools/net472/xunit.console.exe src/client/VSProject-FileTransfer.Client.Tests/bin/Debug/net48/LANTELIX.FileTransfer.Client.Tests.dll
