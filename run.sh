#!/usr/bin/env bash
# ./run.sh start: builds, starts the AutoAffairs stub (127.0.0.1:5080) and the example app under
# fastcgi-mono-server4 (127.0.0.1:9000) behind nginx (127.0.0.1:8080) until Ctrl-C.
# ./run.sh test: the same, then runs the tests and stops everything.
cd "$(dirname "$0")" || exit 1
tmp=$(mktemp -d)
pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait; rm -rf "$tmp"' EXIT
dotnet build src -v q -nologo || exit 1
dotnet build stubs/AutoAffairs -v q -nologo -o "$tmp/stub" || exit 1
dotnet "$tmp/stub/AutoAffairs.dll" --urls http://127.0.0.1:5080 > "$tmp/stub.log" 2>&1 & pids+=($!)
fastcgi-mono-server4 /applications=/:"$PWD/example" /socket=tcp:127.0.0.1:9000 > "$tmp/fastcgi.log" 2>&1 & pids+=($!)
cat > "$tmp/nginx.conf" <<CONF
daemon off;
pid $tmp/nginx.pid;
error_log $tmp/error.log;
events {}
http {
  access_log off;
  server {
    listen 127.0.0.1:8080;
    root $PWD/example;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:9000;
    }
  }
}
CONF
nginx -c "$tmp/nginx.conf" & pids+=($!)
for i in $(seq 60); do curl -sf -o /dev/null "http://127.0.0.1:8080/Terminal.ashx?areacode=0" && break; sleep 2; done
if [ "$1" != test ]; then echo "open http://127.0.0.1:8080/Terminal.ashx"; wait; exit; fi
dotnet test tests -nologo 2>&1 | tee "$tmp/test.log"
rc=${PIPESTATUS[0]}
grep -oE 'Failed: +[0-9]+, Passed: +[0-9]+' "$tmp/test.log" | tail -1 | awk '{print $4+0 " passed, " $2+0 " failed"}'
exit "$rc"
