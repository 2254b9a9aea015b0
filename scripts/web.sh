#!/bin/bash
# scripts/web.sh start|stop: mono-fastcgi-server4 (the site at /, the sign-in stand-in at /wslogin) behind nginx on 127.0.0.1.
set -e
cd "$(dirname "$0")/.."
HERE=$PWD RUN=$PWD/.run WEB=${CONSEP_WEB_PORT:-8080} FCGI=${CONSEP_FCGI_PORT:-9001} TDS=${CONSEP_TDS_PORT:-14330}
SITE=$HERE/DXWebApplication/src CONF=$SITE/Web.config
stop() {
  [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -p "$RUN" -s stop 2>/dev/null || true
  if [ -f "$RUN/mono.pid" ]; then
    P=$(cat "$RUN/mono.pid"); kill "$P" 2>/dev/null || true
    for i in $(seq 50); do kill -0 "$P" 2>/dev/null || break; sleep 0.2; done
  fi
  rm -f "$RUN/mono.pid" "$RUN/nginx.pid"
}
case "$1" in
start)
  stop
  mkdir -p "$RUN/tmp" "$RUN/nginx"
  # The ports are settings: the sign-in endpoint and the SQL Server stand-in's port in Web.config follow them.
  grep -q "127.0.0.1:$WEB/wslogin" "$CONF" || sed -i -E "s#127\.0\.0\.1:[0-9]+/wslogin#127.0.0.1:$WEB/wslogin#" "$CONF"
  grep -q "127.0.0.1,$TDS;" "$CONF" || sed -i -E "s#127\.0\.0\.1,[0-9]+;#127.0.0.1,$TDS;#g" "$CONF"
  sed -e "s#@WEB_PORT@#$WEB#g; s#@FCGI_PORT@#$FCGI#g; s#@RUN@#$RUN#g; s#@ROOT@#$SITE#g" scripts/nginx.conf.in > "$RUN/nginx.conf"
  TMPDIR=$RUN/tmp MONO_IOMAP=all nohup fastcgi-mono-server4 /socket=tcp:127.0.0.1:$FCGI \
    /applications=/:$SITE,/wslogin:$HERE/stubs/LoginService /logfile=$RUN/mono-fastcgi.log /loglevels=Standard \
    > "$RUN/mono.out" 2>&1 < /dev/null &
  echo $! > "$RUN/mono.pid"
  nginx -c "$RUN/nginx.conf" -p "$RUN"
  for i in $(seq 1 120); do
    curl -sf -o /dev/null "http://127.0.0.1:$WEB/" && { echo "Abra http://127.0.0.1:$WEB/"; exit 0; }
    sleep 1
  done
  echo "the login page does not answer; see $RUN/mono.out" >&2; exit 1 ;;
stop) stop ;;
*) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
