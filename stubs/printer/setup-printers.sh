#!/usr/bin/env bash
# Stand-in for the restaurant's printers (no code of ours): CUPS with Debian's cups-pdf backend.
# Each printer name given becomes a cups-pdf queue that prints into its own folder,
# /var/spool/print_listener/<name>/, one PDF file a job.
set -e
DEBIAN_FRONTEND=noninteractive apt-get install -y -qq cups printer-driver-cups-pdf >/dev/null
pgrep -x cupsd >/dev/null || cupsd
until lpstat -r >/dev/null 2>&1; do sleep 0.2; done
for name in "$@"; do
    mkdir -p "/var/spool/print_listener/$name"
    printf 'Out /var/spool/print_listener/%s\nLabel 1\n' "$name" > "/etc/cups/cups-pdf-$name.conf"
    lpadmin -p "$name" -E -v "cups-pdf:/$name" -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
done
