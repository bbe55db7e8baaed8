#!/usr/bin/env bash
# 安装并启动会员中心：MariaDB、邮件服务器替身（aiosmtpd）、fastcgi-mono-server4 和 nginx。
# 网站在 http://127.0.0.1:8080/ ；运行时的文件（日志、邮件 Maildir）在 $MSHOP_RUN（默认 /tmp/mshop）。
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
RUN=${MSHOP_RUN:-/tmp/mshop}
mkdir -p "$RUN"

PACKAGES="mono-complete mono-fastcgi-server4 nginx-light mariadb-server python3-aiosmtpd"
if ! dpkg -s $PACKAGES >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $PACKAGES
fi

listening() { (echo >/dev/tcp/127.0.0.1/$1) 2>/dev/null; }

# 网站的 bin：MySqlConnector 和 stubs/ 中的替身
dotnet build m-shop.csproj -nologo -v q

# 数据库
if ! mariadb-admin ping >/dev/null 2>&1; then
    service mariadb start
fi
mariadb -e "CREATE DATABASE IF NOT EXISTS mshop CHARACTER SET utf8mb4;
    CREATE USER IF NOT EXISTS 'mshop'@'%' IDENTIFIED BY 'mshop';
    CREATE USER IF NOT EXISTS 'mshop'@'localhost' IDENTIFIED BY 'mshop';
    GRANT ALL ON mshop.* TO 'mshop'@'%';
    GRANT ALL ON mshop.* TO 'mshop'@'localhost';"
if ! mariadb mshop -e "SELECT 1 FROM webBase" >/dev/null 2>&1; then
    mariadb mshop < src/m-shop/App_Data/mshop.sql
fi

# 邮件服务器替身：把收到的邮件写进 Maildir
if ! listening 25; then
    nohup /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox "$RUN/mail" >"$RUN/smtp.log" 2>&1 &
fi

# ASP.NET 网站
if ! listening 9000; then
    nohup fastcgi-mono-server4 /applications=/:"$ROOT/src/m-shop" /socket=tcp:127.0.0.1:9000 >"$RUN/mono.log" 2>&1 &
fi
if ! listening 8080; then
    sed -e "s|@ROOT@|$ROOT|g" -e "s|@RUN@|$RUN|g" conf/nginx.conf >"$RUN/nginx.conf"
    nginx -c "$RUN/nginx.conf"
fi

# 第一次请求时编译网站，需要一点时间
for i in $(seq 1 120); do
    if curl -sf -o /dev/null http://127.0.0.1:8080/; then
        echo "m-shop: http://127.0.0.1:8080/"
        exit 0
    fi
    sleep 2
done
echo "m-shop: the site did not answer, see $RUN/mono.log" >&2
exit 1
