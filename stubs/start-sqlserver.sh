#!/usr/bin/env bash
# Starts the SQL Server stand-in (stubs/SqlServer) over a fresh MariaDB database `Vendor` that holds
# every .sql file of src/Database/. Installs Debian's mariadb-server when it is missing (as root).
# The stand-in listens on 127.0.0.1, port 1433.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
run="$root/stubs/.run"
port=1433
mkdir -p "$run"
if ! command -v mariadbd >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
    service mariadb start >/dev/null
fi
mariadb <<'SQL'
DROP DATABASE IF EXISTS Vendor;
CREATE DATABASE Vendor;
DROP USER IF EXISTS 'vendor'@'localhost';
CREATE USER 'vendor'@'localhost' IDENTIFIED BY 'vendor';
GRANT ALL ON Vendor.* TO 'vendor'@'localhost';
SQL
for sql in "$root"/src/Database/*.sql; do
    mariadb Vendor < "$sql"
done
dotnet build "$root/stubs/SqlServer" -c Release -o "$run/bin" -nologo -v q >/dev/null
if [ -f "$run/pid" ]; then
    pid=$(cat "$run/pid")
    kill "$pid" 2>/dev/null && while kill -0 "$pid" 2>/dev/null; do sleep 0.1; done
fi
nohup dotnet "$run/bin/SqlServer.dll" "$port" "Server=localhost;User ID=vendor;Password=vendor;Database=Vendor" >"$run/log" 2>&1 &
echo $! >"$run/pid"
for _ in $(seq 100); do
    if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
        exit 0
    fi
    sleep 0.2
done
echo "The stand-in did not start; its log is stubs/.run/log" >&2
exit 1
