#!/usr/bin/env bash
# Setup for the hosted-roster-server STAND-IN: makes a self-signed certificate for localhost,
# adds it to the system's trusted certificates and syncs Mono's store, so the project's
# HttpWebRequest and WebClient calls trust the stand-in as they would the real server.
# Leaves cert.pfx (password "standin") beside this script; run as root.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
dir="$here/.cert"
mkdir -p "$dir"
if [ ! -f "$dir/cert.pfx" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 825 -subj "/CN=localhost" \
    -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" \
    -addext "basicConstraints=critical,CA:TRUE" \
    -keyout "$dir/key.pem" -out "$dir/cert.crt" 2>/dev/null
  openssl pkcs12 -export -inkey "$dir/key.pem" -in "$dir/cert.crt" -out "$dir/cert.pfx" -passout pass:standin
fi
cp "$dir/cert.crt" /usr/local/share/ca-certificates/roster-standin.crt
update-ca-certificates >/dev/null
cert-sync --quiet /etc/ssl/certs/ca-certificates.crt >/dev/null
echo "$dir/cert.pfx"
