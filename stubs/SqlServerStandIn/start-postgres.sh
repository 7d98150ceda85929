#!/usr/bin/env bash
# Part of the SQL Server stand-in: installs PostgreSQL (Debian's package) when missing, starts it,
# and sets the password that the default connection strings use (PG_PASSWORD, default postgres).
set -euo pipefail
if ! command -v pg_ctlcluster >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
version=$(ls /etc/postgresql | sort -n | tail -1)
pg_ctlcluster "$version" main status >/dev/null || pg_ctlcluster "$version" main start
su postgres -c "psql -qc \"ALTER USER postgres PASSWORD '${PG_PASSWORD:-postgres}'\""
