#!/usr/bin/env bash
# Starts MariaDB on 127.0.0.1 if it is not running, makes the databases and the user the programs use,
# and loads each program's schema (obmevex.webapi/sql/*.sql -> obmevex_mes,
# Obmevex.Application.Web/sql/*.sql -> obmevex_web) once; with --fresh it drops and loads them anew.
set -e
cd "$(dirname "$0")/.."
FRESH=0; [ "${1:-}" = "--fresh" ] && FRESH=1
if ! mysqladmin ping >/dev/null 2>&1; then
  (service mariadb start || service mysql start) >/dev/null 2>&1 || (mysqld_safe --bind-address=127.0.0.1 >/dev/null 2>&1 &)
  for i in $(seq 30); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -e "CREATE USER IF NOT EXISTS 'obmevex'@'127.0.0.1' IDENTIFIED BY 'obmevex';
CREATE USER IF NOT EXISTS 'obmevex'@'localhost' IDENTIFIED BY 'obmevex';
GRANT ALL ON *.* TO 'obmevex'@'127.0.0.1'; GRANT ALL ON *.* TO 'obmevex'@'localhost'; FLUSH PRIVILEGES;"
load() { # database, folder
  [ "${1:-}" != "" ] && [ "$FRESH" = 1 ] && mysql -e "DROP DATABASE IF EXISTS \`$1\`"
  if [ -z "$(mysql -N -e "SHOW DATABASES LIKE '$1'")" ]; then
    mysql -e "CREATE DATABASE \`$1\` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci"
    for f in "$2"/*.sql; do [ -f "$f" ] && mysql "$1" < "$f"; done
  fi
  return 0
}
load obmevex_mes obmevex.webapi/sql
load obmevex_web Obmevex.Application.Web/sql
load sugartest /nonexistent
