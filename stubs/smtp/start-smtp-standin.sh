#!/bin/bash
# Starts the SMTP stand-in (stubs/smtp/smtp_standin.py) on localhost; not part of the site. See README.
# usage: start-smtp-standin.sh RUNDIR [PORT]   -> messages in RUNDIR/mail/new, PID in RUNDIR/server.pid
set -euo pipefail
RUN=${1:?rundir}; PORT=${2:-2525}; HERE=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$RUN"
# 1. fresh self-signed cert for "localhost"
openssl req -x509 -newkey rsa:2048 -nodes -days 7 -subj "/CN=localhost" \
  -addext "subjectAltName=DNS:localhost,DNS:127.0.0.1,IP:127.0.0.1" \
  -keyout "$RUN/key.pem" -out "$RUN/cert.pem" 2>/dev/null
# 2. trust it for Mono (btls per-user store of the user that runs mono; no root needed)
T="${XDG_CONFIG_HOME:-$HOME/.config}/.mono/new-certs/Trust"
mkdir -p "$T"
cp "$RUN/cert.pem" "$T/$(openssl x509 -noout -subject_hash -in "$RUN/cert.pem").0"
# 3. server: STARTTLS (TLS1.0 allowed), accept any AUTH, store each message as a Maildir file
/usr/bin/python3 "$HERE/smtp_standin.py" -n -l "localhost:$PORT" \
  --tlscert "$RUN/cert.pem" --tlskey "$RUN/key.pem" \
  -c aiosmtpd.handlers.Mailbox "$RUN/mail" >"$RUN/server.log" 2>&1 &
echo $! > "$RUN/server.pid"
for _ in $(seq 100); do
  (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && exit 0
  kill -0 "$(cat "$RUN/server.pid")" 2>/dev/null || { cat "$RUN/server.log"; exit 1; }
  sleep 0.05
done
echo "server did not start" >&2; exit 1
