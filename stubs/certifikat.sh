#!/usr/bin/env bash
# Stand-in: makes the self-signed test client certificate that App.config's CertificateFile names,
# with the CertificatePassword setting's default as its password, in a form that Mono reads.
# Usage: bash stubs/certifikat.sh path/klient.pfx
set -e
dir=$(mktemp -d)
trap 'rm -rf "$dir"' EXIT
openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=DrasaLix test" -keyout "$dir/key.pem" -out "$dir/cert.pem" 2>/dev/null
openssl pkcs12 -export -in "$dir/cert.pem" -inkey "$dir/key.pem" -out "${1:-klient.pfx}" -passout pass:CERTIFICATE_PASSWORD -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1
