#!/usr/bin/env bash
# Builds and starts the example host with the postal code stand-in and a STARTTLS SMTP server beside it.
cd "$(dirname "$0")/.."
dotnet build example/H1Host/H1Host.csproj || exit 1
# The SMTP server's certificate, trusted only by this run's Mono user store (XDG_CONFIG_HOME).
tls=$(mktemp -d)
openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj /CN=127.0.0.1 -addext subjectAltName=IP:127.0.0.1 \
    -keyout "$tls/key.pem" -out "$tls/cert.pem" 2>/dev/null || exit 1
XDG_CONFIG_HOME=$tls cert-sync --user "$tls/cert.pem" >/dev/null || exit 1
python3 stubs/PostalService/postal_server.py 8089 & postal=$!
/usr/bin/python3 example/smtp_server.py 127.0.0.1 2525 "$tls/cert.pem" "$tls/key.pem" h1mail h1mail-pass & smtp=$!
trap 'kill $postal $smtp; rm -rf "$tls"' EXIT
XDG_CONFIG_HOME=$tls http_proxy=http://127.0.0.1:8089 MONO_IOMAP=all mono example/H1Host/bin/Debug/net48/H1Host.exe
