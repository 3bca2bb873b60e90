#!/bin/sh
# Starts the database stand-in (stubs/SqlServer) on its settings' port (or a free one) and the host against it, under Xvfb
# (or on $DISPLAY when it is set). Builds nothing: build the solution first.
# The connection comes from the user profile's ConnectionSettings.xml, written here into a fresh
# XDG_DATA_HOME; DB_SERVER=<host,port> writes another server there (e.g. a wrong one).
here=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$here")
profile=$(mktemp -d)

# The stand-in's own port (stubs/SqlServer/server.settings) when it is free, so that the server list that
# the host saves keeps one entry; else any free port.
port=$(sed -n 's/^port=//p' "$root/stubs/SqlServer/server.settings")
if [ -z "$port" ] || bash -c "exec 3<>/dev/tcp/127.0.0.1/$port" 2>/dev/null; then port=0; fi
dotnet "$root/stubs/SqlServer/bin/Debug/SqlServer.dll" --port "$port" > "$profile/sqlserver.out" &
db=$!
trap 'kill $db; rm -rf "$profile"' EXIT INT TERM
until grep -q '^listening ' "$profile/sqlserver.out" 2>/dev/null; do
    kill -0 $db 2>/dev/null || { echo "The database stand-in did not start." >&2; exit 1; }
    sleep 0.2
done
standin=$(sed -n 's/^listening //p' "$profile/sqlserver.out")
server=${DB_SERVER:-$standin}
echo "database stand-in: $standin; host connects to $server"

mkdir -p "$profile/SyraRix/CyvaLia"
cat > "$profile/SyraRix/CyvaLia/ConnectionSettings.xml" <<XML
<?xml version="1.0"?>
<ConnectionSettings>
  <ServerName>$server</ServerName>
  <DatabaseName>LDB</DatabaseName>
  <UseWidowsAuth>false</UseWidowsAuth>
  <UserName>reports</UserName>
  <Password>reports</Password>
</ConnectionSettings>
XML

cd "$here/bin/Debug"
export XDG_DATA_HOME="$profile" MONO_IOMAP=all
if [ -n "$DISPLAY" ]; then
    mono ModularWinApp.exe "$@"
else
    xvfb-run -a -s "-screen 0 1280x900x24" mono ModularWinApp.exe "$@"
fi
