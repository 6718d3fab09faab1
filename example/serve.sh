#!/usr/bin/env bash
# Serves the example page on http://127.0.0.1:8080/ through fastcgi-mono-server4 and nginx:
# builds the library into web/bin and copies the skins into web/RadControls/TreeView/Skins.
# "bash example/serve.sh stop" stops both servers.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
run=$here/run
port=${PORT:-8080}
fastcgi_port=${FASTCGI_PORT:-9000}

if [ "${1:-start}" = stop ]; then
	[ -f "$run/nginx.pid" ] && kill "$(cat "$run/nginx.pid")" 2>/dev/null || true
	[ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" 2>/dev/null || true
	rm -rf "$run"
	echo "stopped"
	exit 0
fi

dotnet build "$here/../build/WebControls/WebControls.csproj" -nologo -v quiet
mkdir -p "$here/web/bin" "$here/web/RadControls/TreeView" "$run"
cp "$here/../bin/RadTreeView.dll" "$here/web/bin/"
cp -r "$here/../src/WebControls/Skins" "$here/web/RadControls/TreeView/"

fastcgi-mono-server4 /applications=/:"$here/web" /socket=tcp:127.0.0.1:$fastcgi_port > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
sed -e "s|@RUN@|$run|g" -e "s|@WEB@|$here/web|g" -e "s|@PORT@|$port|g" -e "s|@FASTCGI_PORT@|$fastcgi_port|g" \
	"$here/nginx.conf" > "$run/nginx.conf"
nginx -c "$run/nginx.conf" -p "$run"
echo "serving http://127.0.0.1:$port/ (stop: bash example/serve.sh stop)"
