#!/usr/bin/env bash
# Builds and starts the example host with the postal code and SMTP stand-in servers beside it.
cd "$(dirname "$0")/.."
dotnet build example/H1Host/H1Host.csproj || exit 1
python3 stubs/PostalService/postal_server.py 8089 & postal=$!
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 & smtp=$!
trap 'kill $postal $smtp' EXIT
http_proxy=http://127.0.0.1:8089 MONO_IOMAP=all mono example/H1Host/bin/Debug/net48/H1Host.exe
