#!/usr/bin/env bash
# Builds the library and its tests, then runs every test under nunit-console on Mono (with a
# virtual display for the WinForms tests). The results are written to bin/TestResult.xml.
set -eu
cd "$(dirname "$0")/.."
dotnet build build/Tests/Tests.csproj -nologo -v quiet
dotnet build example/builder/Builder.csproj -nologo -v quiet
cd bin
xvfb-run -a nunit-console -nologo RadTreeView.Tests.dll
