#!/usr/bin/env bash
# Stand-in printers for the Vellelor wizard: the printer devices are not here, so each is a CUPS
# queue whose device is a file (written by stubs/backend). It makes sure cupsd runs, then adds
#   VellelorPCL  - make and model "Vellelor PCL XL Color": Devices.xml gives it a PCL
#                  configuration, so the wizard sends it raw PCL XL (and PJL colour tables);
#                  every job lands in /var/tmp/vellelor/VellelorPCL.prn
#   VellelorPS   - make and model "Vellelor PostScript Color": themes only, so the wizard prints
#                  to it through the print system; every job lands in /var/tmp/vellelor/VellelorPS.prn
# Each new job replaces the file. Needs root and Debian's cups package.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
out=/var/tmp/vellelor
mkdir -p "$out" && chmod 1777 "$out"

install -m 0700 "$here/backend" /usr/lib/cups/backend/vellelor
if ! lpstat -r 2>/dev/null | grep -q "is running"; then
  cupsd
  for _ in $(seq 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.2; done
fi

add() {
  local name=$1 model=$2
  sed "s/@MODEL@/$model/" "$here/printer.ppd" > "$out/$name.ppd"
  touch "$out/$name.prn" && chmod 666 "$out/$name.prn"
  lpadmin -p "$name" -E -v "vellelor:$out/$name.prn" -P "$out/$name.ppd" 2>&1 | grep -v -i deprecated || true
}
add VellelorPCL "Vellelor PCL XL Color"
add VellelorPS "Vellelor PostScript Color"
lpstat -v
