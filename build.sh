#!/usr/bin/env bash
# ./build.sh test              builds the library, the example and the tests, and runs the tests
# ./build.sh example [args]    builds and runs the example (args: document path, PNG path)
set -euo pipefail
cd "$(dirname "$0")"
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
case "${1:-test}" in
  test)
    dotnet build example/Example.csproj
    dotnet build tests/Tests.csproj
    mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -parallel none ;;
  example)
    shift
    dotnet build example/Example.csproj
    mono example/bin/Debug/net48/Example.exe "$@" ;;
  *) echo "usage: ./build.sh test | ./build.sh example [document] [png]" >&2; exit 2 ;;
esac
