#!/bin/bash
# Starts the program here: the licence server stand-in on 127.0.0.1, the program pointed at it
# (System.Log.dll beside the program holds the server's address) and at the chat client
# stand-in, under Mono.
cd "$(dirname "$0")"
dotnet build WASender.csproj -nologo -v q || exit 1
exec 3< <(exec python3 stubs/license-server/server.py 0)
server=$!
read -r port <&3
printf '%s' "http://127.0.0.1:$port" | base64 > bin/Debug/net48/System.Log.dll
# The chat client and its scripts: the stand-ins of stubs/whatsapp-web; Chrome mode: Debian's chromium.
web="$PWD/stubs/whatsapp-web"
sed -i -e "s|key=\"ChatUrl\" value=\"[^\"]*\"|key=\"ChatUrl\" value=\"file://$web/index.html\"|" \
       -e "s|key=\"ScriptFolder\" value=\"[^\"]*\"|key=\"ScriptFolder\" value=\"$web\"|" \
       -e "s|key=\"ChromeDriverFolder\" value=\"[^\"]*\"|key=\"ChromeDriverFolder\" value=\"/usr/bin\"|" \
       -e "s|key=\"ChromeBinary\" value=\"[^\"]*\"|key=\"ChromeBinary\" value=\"/usr/bin/chromium\"|" bin/Debug/net48/WASender.exe.config
MONO_IOMAP=all mono bin/Debug/net48/WASender.exe "$@"
kill "$server" 2>/dev/null
