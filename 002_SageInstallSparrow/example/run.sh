#!/usr/bin/env bash
# Starts PatchEngine.exe on the example patch (PatchManifest.xml here) under Mono, after setting up a small
# example installation in $EXAMPLE_DIR (default /tmp/patchengine-example): app/ holds the exe and the manifest,
# install/ the installed product, source/ the update, pm/ the product manifest, registry/ the machine's registry.
# Arguments go to PatchEngine.exe (/S:AD, /S:UI, /f). Build first: dotnet build PatchEngine.sln
set -euo pipefail
repo=$(cd "$(dirname "$0")/../.." && pwd)
bin=$repo/002_SageInstallSparrow/bin/Debug/net48
work=${EXAMPLE_DIR:-/tmp/patchengine-example}

rm -rf "$work"
mkdir -p "$work"/{app,install/bin,install/doc,source/bin,source/doc,pm,services,registry/LocalMachine/software/patchengine}
cp "$bin/PatchEngine.exe" "$bin/DictionaryUpdater.dll" "$repo/002_SageInstallSparrow/example/PatchManifest.xml" "$work/app/"
cp "$bin/PatchEngine.exe" "$work/install/bin/Tool.dll"
echo "Tool 11.1" > "$work/install/doc/readme.txt"
touch -d "2 days ago" "$work/install/bin/Tool.dll" "$work/install/doc/readme.txt"
cp "$bin/PatchEngine.exe" "$work/source/bin/Tool.dll"
echo "Tool 11.5" > "$work/source/doc/readme.txt"
cat > "$work/pm/ProductManifest.xml" <<XML
<ProductManifest><Suites><Suite Name="Suite" Version="11"><Products>
<Product ProductName="Tool" Version="11.1.0" CurrentVersion="" />
</Products></Suite></Suites></ProductManifest>
XML
cat > "$work/registry/LocalMachine/software/patchengine/values.xml" <<XML
<values><value name="ProductManifestPath" type="string">$work/pm/ProductManifest.xml</value></values>
XML

export MONO_IOMAP=all MONO_REGISTRY_PATH="$work/registry" SERVICE_STUB_DIR="$work/services"
export PATH="$repo/stubs/sc:$repo/stubs/regsvr32:$PATH"
cd "$work/app"
if [ -n "${DISPLAY:-}" ]; then mono PatchEngine.exe "$@"; else xvfb-run -a mono PatchEngine.exe "$@"; fi
