#!/usr/bin/env bash
# servers.sh start: builds, then starts the servers that the tests and examples use, each on 127.0.0.1:
#   8080 the web site and 7777 the Welcome stand-in service (nginx in front of fastcgi-mono-server4 on 9000),
#   1433 the SQL Server stand-in (its SQLite files in run/sql) and 25 an SMTP server writing each mail it
#   receives to the Maildir run/mail.
# servers.sh stop: stops what start started. Logs and process ids are kept in run/.
set -euo pipefail
cd "$(dirname "$0")"
wait_port() { for _ in $(seq 100); do (echo > "/dev/tcp/127.0.0.1/$1") 2>/dev/null && return; sleep 0.2; done; echo "port $1 did not open" >&2; exit 1; }
stop() {
  for f in run/*.pid; do [ -f "$f" ] && kill "$(cat "$f")" 2>/dev/null; rm -f "$f"; done
  return 0
}
case "${1:-start}" in
start)
  stop
  bash build.sh
  mkdir -p run
  fastcgi-mono-server4 --applications="*:8080:/:$PWD/001_WebTools/src,*:7777:/:$PWD/stubs/Welcome" \
    --socket=tcp:127.0.0.1:9000 > run/fastcgi.log 2>&1 & echo $! > run/fastcgi.pid
  wait_port 9000
  nginx -p "$PWD/" -c host/nginx.conf
  dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll run/sql > run/sqlserver.log 2>&1 & echo $! > run/sqlserver.pid
  /usr/bin/aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox "$PWD/run/mail" > run/smtp.log 2>&1 & echo $! > run/smtp.pid
  wait_port 8080; wait_port 7777; wait_port 1433; wait_port 25
  echo "servers started" ;;
stop) stop ;;
*) echo "usage: servers.sh start|stop" >&2; exit 2 ;;
esac
