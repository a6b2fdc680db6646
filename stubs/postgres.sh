#!/usr/bin/env bash
# Stand-in for the analysis database: SQL Server cannot run on these machines, so PostgreSQL
# takes its place. Installs PostgreSQL when it is missing, starts it, creates the role and the
# database that src/config/system.ini names, and loads src/Database/*.sql. Safe to run again.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
ini="$root/src/config/system.ini"
setting() { sed -n "s/^$1=//p" "$ini" | tr -d '\r' | head -n 1; }
uid=$(setting uid); pwd=$(setting pwd); db=$(setting databaseName)

if ! command -v pg_ctlcluster >/dev/null || [ -z "$(ls /usr/lib/postgresql 2>/dev/null)" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
version=$(ls /usr/lib/postgresql | sort -n | tail -n 1)
pg_lsclusters -h | grep -q "^$version main" || pg_createcluster "$version" main >/dev/null
pg_ctlcluster "$version" main start >/dev/null 2>&1 || pg_lsclusters -h | grep -q "^$version main.*online"
for _ in $(seq 30); do su postgres -c "pg_isready -q" && break; sleep 1; done

psql_admin() { su postgres -c "psql -v ON_ERROR_STOP=1 -qtA $*"; }
if [ -z "$(psql_admin "-c \"SELECT 1 FROM pg_roles WHERE rolname = '$uid'\"")" ]; then
  psql_admin "-c \"CREATE ROLE \\\"$uid\\\" LOGIN PASSWORD '$pwd'\""
fi
if [ -z "$(psql_admin "-c \"SELECT 1 FROM pg_database WHERE datname = '$db'\"")" ]; then
  psql_admin "-c \"CREATE DATABASE \\\"$db\\\" OWNER \\\"$uid\\\"\""
fi
for f in schema sample-data; do
  PGPASSWORD="$pwd" PGOPTIONS="-c client_min_messages=warning" psql -v ON_ERROR_STOP=1 -q -h localhost -U "$uid" -d "$db" -f "$root/src/Database/$f.sql"
done
echo "PostgreSQL ready: database $db, role $uid"
