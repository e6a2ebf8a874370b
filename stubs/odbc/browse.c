/* Stand-in for the ODBC "SQL SERVER" driver's server browse (the real driver can't be had here).
 * It exports only what unixODBC calls for SQLBrowseConnect, and SQLDisconnect, which ends a browse.
 * Like the real driver, it asks each host named in SQL_BROWSE_HOSTS (comma-separated; localhost
 * when unset) for its SQL Server instances over the SQL Server Browser protocol: CLNT_UCAST_EX (the
 * byte 0x03) to UDP port 1434, answered by 0x05, a 2-byte little-endian length and
 * "ServerName;A;InstanceName;B;...;;" records. */
#include <netdb.h>
#include <poll.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

#define SQL_SUCCESS 0
#define SQL_NEED_DATA 99

short SQLAllocHandle(short type, void *input, void **output)
{
    *output = calloc(1, 1);
    return SQL_SUCCESS;
}

short SQLFreeHandle(short type, void *handle)
{
    free(handle);
    return SQL_SUCCESS;
}

short SQLDisconnect(void *connection)
{
    return SQL_SUCCESS;
}

/* Appends each server of one answer's records to list: a default instance (MSSQLSERVER) as the
 * bare server name, any other as server\instance. */
static void add_servers(char *records, char *list, size_t room)
{
    char *next;
    for (char *record = records; *record; record = next) {
        char *end = strstr(record, ";;");
        next = end ? end + 2 : record + strlen(record);
        if (end)
            *end = 0;
        const char *server = "", *instance = "MSSQLSERVER";
        char *save, *key, *value;
        for (key = strtok_r(record, ";", &save); key && (value = strtok_r(NULL, ";", &save)); key = strtok_r(NULL, ";", &save)) {
            if (!strcmp(key, "ServerName"))
                server = value;
            else if (!strcmp(key, "InstanceName"))
                instance = value;
        }
        size_t used = strlen(list);
        snprintf(list + used, room - used, "%s%s%s%s", used ? "," : "", server,
                 strcmp(instance, "MSSQLSERVER") ? "\\" : "", strcmp(instance, "MSSQLSERVER") ? instance : "");
    }
}

static void ask(const char *host, char *list, size_t room)
{
    struct addrinfo hints = { .ai_family = AF_INET, .ai_socktype = SOCK_DGRAM }, *address;
    if (getaddrinfo(host, "1434", &hints, &address))
        return;
    int s = socket(AF_INET, SOCK_DGRAM, 0);
    struct pollfd wait = { .fd = s, .events = POLLIN };
    unsigned char answer[65536];
    /* Connected, so that a host with nothing on the port answers at once (ICMP) instead of timing out. */
    if (connect(s, address->ai_addr, address->ai_addrlen) == 0 && send(s, "\3", 1, 0) == 1 && poll(&wait, 1, 1000) == 1) {
        ssize_t got = recv(s, answer, sizeof answer - 1, 0);
        size_t length = got > 3 ? (size_t)(answer[1] | answer[2] << 8) : 0;
        if (got > 3 && answer[0] == 5 && (size_t)got >= 3 + length) {
            answer[3 + length] = 0;
            add_servers((char *)answer + 3, list, room);
        }
    }
    close(s);
    freeaddrinfo(address);
}

short SQLBrowseConnect(void *connection, char *in, short in_length, char *out, short out_max, short *out_length)
{
    char hosts[1024], list[4096] = "", *save;
    const char *setting = getenv("SQL_BROWSE_HOSTS");
    snprintf(hosts, sizeof hosts, "%s", setting && *setting ? setting : "localhost");
    for (char *host = strtok_r(hosts, ",", &save); host; host = strtok_r(NULL, ",", &save))
        ask(host, list, sizeof list);
    int length = snprintf(out, out_max, "SERVER:Server={%s};UID:Login ID=?;PWD:Password=?", list);
    if (out_length)
        *out_length = (short)length;
    return SQL_NEED_DATA;
}
