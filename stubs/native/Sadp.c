/*
 * Stand-in for the SADP device-search library (Sadp.dll) under Mono on Linux.
 *
 * SADP_SendInquiry sends the UDP datagram "SADP_INQUIRY" to every address in the setting
 * SADP_ADDRESS (environment variable, "host:port[,host:port...]", default 127.0.0.1:37020).
 * A device (stubs/device) answers with lines "key=value"; for each answer the callback given
 * to SADP_Start_V30 is called, on the library's own receive thread, with the device info
 * laid out as tagSADP_DEVICE_INFO (npfINstall/src/sample.cs).
 * Answer keys: serial, mac, ipv4, mask, gateway, type, port, softver, dspver, boottime, desc,
 * httpport, activated (1 = activated).
 */
#include <arpa/inet.h>
#include <netinet/in.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <unistd.h>

#pragma pack(push, 4)
typedef struct {
    char szSeries[12];
    char szSerialNO[48];
    char szMAC[20];
    char szIPv4Address[16];
    char szIPv4SubnetMask[16];
    uint32_t dwDeviceType;
    uint32_t dwPort;
    uint32_t dwNumberOfEncoders;
    uint32_t dwNumberOfHardDisk;
    char szDeviceSoftwareVersion[48];
    char szDSPVersion[48];
    char szBootTime[48];
    int32_t iResult;
    char szDevDesc[24];
    char szOEMinfo[24];
    char szIPv4Gateway[16];
    char szIPv6Address[46];
    char szIPv6Gateway[46];
    uint8_t byIPv6MaskLen;
    uint8_t bySupport;
    uint8_t byDhcpEnabled;
    uint8_t byDeviceAbility;
    uint16_t wHttpPort;
    uint16_t wDigitalChannelNum;
    char szCmsIPv4[16];
    uint16_t wCmsPort;
    uint8_t byOEMCode;
    uint8_t byActivated;
    char szBaseDesc[24];
    uint8_t bySupport1;
    uint8_t byHCPlatform;
    uint8_t byEnableHCPlatform;
    uint8_t byEZVIZCode;
    uint32_t dwDetailOEMCode;
    uint8_t byModifyVerificationCode;
    char byRes2[7];
} SADP_DEVICE_INFO;
#pragma pack(pop)

typedef void (*PDEVICE_FIND_CALLBACK)(SADP_DEVICE_INFO *pDevInfo, void *pUserData);

static PDEVICE_FIND_CALLBACK g_cb = NULL;
static void *g_user = NULL;
static int g_sock = -1;
static volatile int g_running = 0;
static pthread_t g_thread;
static int g_lastError = 0;

#define SADP_NOT_START 2001
#define SADP_SOCKET_ERR 2002

static void put(char *dst, size_t size, const char *val)
{
    strncpy(dst, val, size - 1);
    dst[size - 1] = '\0';
}

static void parse_answer(char *buf, SADP_DEVICE_INFO *info)
{
    memset(info, 0, sizeof(*info));
    info->byActivated = 1;
    for (char *line = strtok(buf, "\n"); line; line = strtok(NULL, "\n")) {
        char *eq = strchr(line, '=');
        if (!eq) continue;
        *eq = '\0';
        const char *k = line, *v = eq + 1;
        if (!strcmp(k, "serial")) put(info->szSerialNO, sizeof info->szSerialNO, v);
        else if (!strcmp(k, "mac")) put(info->szMAC, sizeof info->szMAC, v);
        else if (!strcmp(k, "ipv4")) put(info->szIPv4Address, sizeof info->szIPv4Address, v);
        else if (!strcmp(k, "mask")) put(info->szIPv4SubnetMask, sizeof info->szIPv4SubnetMask, v);
        else if (!strcmp(k, "gateway")) put(info->szIPv4Gateway, sizeof info->szIPv4Gateway, v);
        else if (!strcmp(k, "softver")) put(info->szDeviceSoftwareVersion, sizeof info->szDeviceSoftwareVersion, v);
        else if (!strcmp(k, "dspver")) put(info->szDSPVersion, sizeof info->szDSPVersion, v);
        else if (!strcmp(k, "boottime")) put(info->szBootTime, sizeof info->szBootTime, v);
        else if (!strcmp(k, "desc")) put(info->szDevDesc, sizeof info->szDevDesc, v);
        else if (!strcmp(k, "type")) info->dwDeviceType = (uint32_t)strtoul(v, NULL, 10);
        else if (!strcmp(k, "port")) info->dwPort = (uint32_t)strtoul(v, NULL, 10);
        else if (!strcmp(k, "httpport")) info->wHttpPort = (uint16_t)strtoul(v, NULL, 10);
        /* the library reports 0 for an activated device */
        else if (!strcmp(k, "activated")) info->byActivated = atoi(v) ? 0 : 1;
    }
}

static void *receive_loop(void *arg)
{
    (void)arg;
    char buf[2048];
    while (g_running) {
        ssize_t n = recv(g_sock, buf, sizeof buf - 1, 0);
        if (n <= 0) continue; /* timeout: look at g_running again */
        buf[n] = '\0';
        SADP_DEVICE_INFO info;
        parse_answer(buf, &info);
        if (g_cb && info.szSerialNO[0]) g_cb(&info, g_user);
    }
    return NULL;
}

int SADP_Start_V30(PDEVICE_FIND_CALLBACK cb, int bInstallNPF, void *pUserData)
{
    (void)bInstallNPF; /* no capture driver is needed on this platform */
    if (g_running) return 1;
    g_sock = socket(AF_INET, SOCK_DGRAM, 0);
    if (g_sock < 0) { g_lastError = SADP_SOCKET_ERR; return 0; }
    struct sockaddr_in local = {0};
    local.sin_family = AF_INET;
    local.sin_addr.s_addr = htonl(INADDR_ANY);
    if (bind(g_sock, (struct sockaddr *)&local, sizeof local) < 0) {
        close(g_sock); g_sock = -1; g_lastError = SADP_SOCKET_ERR; return 0;
    }
    struct timeval tv = {0, 200000};
    setsockopt(g_sock, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
    g_cb = cb;
    g_user = pUserData;
    g_running = 1;
    if (pthread_create(&g_thread, NULL, receive_loop, NULL) != 0) {
        g_running = 0; close(g_sock); g_sock = -1; g_lastError = SADP_SOCKET_ERR; return 0;
    }
    return 1;
}

int SADP_SendInquiry(void)
{
    if (!g_running) { g_lastError = SADP_NOT_START; return 0; }
    const char *setting = getenv("SADP_ADDRESS");
    char list[512];
    put(list, sizeof list, setting && *setting ? setting : "127.0.0.1:37020");
    int sent = 0;
    char *save = NULL;
    for (char *addr = strtok_r(list, ",", &save); addr; addr = strtok_r(NULL, ",", &save)) {
        char *colon = strrchr(addr, ':');
        if (!colon) continue;
        *colon = '\0';
        struct sockaddr_in to = {0};
        to.sin_family = AF_INET;
        to.sin_port = htons((uint16_t)atoi(colon + 1));
        if (inet_pton(AF_INET, addr, &to.sin_addr) != 1) continue;
        if (sendto(g_sock, "SADP_INQUIRY", 12, 0, (struct sockaddr *)&to, sizeof to) == 12) sent++;
    }
    if (!sent) g_lastError = SADP_SOCKET_ERR;
    return sent > 0;
}

void SADP_Stop(void)
{
    if (!g_running) return;
    g_running = 0;
    pthread_join(g_thread, NULL);
    close(g_sock);
    g_sock = -1;
}

int SADP_Clearup(void) { return 1; }

int SADP_GetLastError(void) { return g_lastError; }
