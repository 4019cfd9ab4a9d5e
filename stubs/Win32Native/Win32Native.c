/*
 * Stands in for the Windows calls that AudioBot and AudioBotCLI make and Mono on Linux lacks:
 *  - kernel32 CreateFileW/CreateFileA, WriteFile, CloseHandle for mailslot names (\\.\mailslot\...),
 *    the client side of the audio editors' spot listeners (cylerel/WaveSpotting/NativeMethods.cs).
 *    Each message written to a mailslot becomes one file <dir>/<slot path>/<NNNNNN>.msg, where <dir>
 *    is $AUDIOBOT_MAILSLOT_DIR or else $TMPDIR/audiobot-mailslots (/tmp when TMPDIR is unset), and
 *    <slot path> is the name after "\\.\mailslot\" with '\' as '/'. So a run can read what an editor
 *    would have received. Other file names are refused (ERROR_FILE_NOT_FOUND).
 *  - kernel32 QueryPerformanceCounter/QueryPerformanceFrequency (Win32/HiPerfTimer.cs): CLOCK_MONOTONIC
 *    in nanoseconds.
 *  - wininet InternetGetConnectedState (SplashScreenForm.cs): connected (LAN) when a non-loopback
 *    interface with an IP address is up and running.
 * Reached through dllmap lines in each program's .config (see Win32Native.targets).
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <ifaddrs.h>
#include <limits.h>
#include <net/if.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)
#define MAILSLOT_MAGIC 0x4D534C54u

typedef struct
{
    uint32_t magic;
    char dir[PATH_MAX];
} mailslot_t;

/* mkdir -p */
static int make_dirs(const char *path)
{
    char tmp[PATH_MAX];
    size_t len = strlen(path);
    if (len == 0 || len >= sizeof(tmp))
        return -1;
    memcpy(tmp, path, len + 1);
    for (char *p = tmp + 1; *p; p++)
    {
        if (*p == '/')
        {
            *p = '\0';
            if (mkdir(tmp, 0777) != 0 && errno != EEXIST)
                return -1;
            *p = '/';
        }
    }
    return (mkdir(tmp, 0777) != 0 && errno != EEXIST) ? -1 : 0;
}

static void *open_mailslot(const char *name)
{
    static const char prefix[] = "\\\\.\\mailslot\\";
    if (strncasecmp(name, prefix, sizeof(prefix) - 1) != 0 || name[sizeof(prefix) - 1] == '\0')
    {
        errno = ENOENT; /* ERROR_FILE_NOT_FOUND */
        return INVALID_HANDLE_VALUE;
    }
    const char *root = getenv("AUDIOBOT_MAILSLOT_DIR");
    char def[PATH_MAX];
    if (root == NULL || *root == '\0')
    {
        const char *tmp = getenv("TMPDIR");
        snprintf(def, sizeof(def), "%s/audiobot-mailslots", (tmp != NULL && *tmp != '\0') ? tmp : "/tmp");
        root = def;
    }
    mailslot_t *slot = calloc(1, sizeof(mailslot_t));
    if (slot == NULL)
        return INVALID_HANDLE_VALUE;
    size_t n = (size_t)snprintf(slot->dir, sizeof(slot->dir), "%s/%s", root, name + sizeof(prefix) - 1);
    int bad = n >= sizeof(slot->dir);
    for (char *p = slot->dir + strlen(root) + 1; *p; p++)
        if (*p == '\\')
            *p = '/';
    bad = bad || strstr(slot->dir, "/../") != NULL || (n >= 3 && strcmp(slot->dir + n - 3, "/..") == 0);
    if (bad || make_dirs(slot->dir) != 0)
    {
        free(slot);
        errno = ENOENT;
        return INVALID_HANDLE_VALUE;
    }
    slot->magic = MAILSLOT_MAGIC;
    return slot;
}

/* UTF-16 (Mono's CharSet.Unicode strings) to UTF-8 */
static void utf16_to_utf8(const uint16_t *in, char *out, size_t size)
{
    size_t o = 0;
    while (*in && o + 4 < size)
    {
        uint32_t c = *in++;
        if (c >= 0xD800 && c < 0xDC00 && *in >= 0xDC00 && *in < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*in++ - 0xDC00);
        if (c < 0x80)
            out[o++] = (char)c;
        else if (c < 0x800)
        {
            out[o++] = (char)(0xC0 | (c >> 6));
            out[o++] = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            out[o++] = (char)(0xE0 | (c >> 12));
            out[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[o++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            out[o++] = (char)(0xF0 | (c >> 18));
            out[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
            out[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[o++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[o] = '\0';
}

EXPORT void *CreateFileW(const uint16_t *name, uint32_t access, uint32_t share, void *security,
                         uint32_t disposition, uint32_t flags, void *templ)
{
    char utf8[PATH_MAX];
    if (name == NULL)
    {
        errno = ENOENT;
        return INVALID_HANDLE_VALUE;
    }
    utf16_to_utf8(name, utf8, sizeof(utf8));
    return open_mailslot(utf8);
}

EXPORT void *CreateFileA(const char *name, uint32_t access, uint32_t share, void *security,
                         uint32_t disposition, uint32_t flags, void *templ)
{
    if (name == NULL)
    {
        errno = ENOENT;
        return INVALID_HANDLE_VALUE;
    }
    return open_mailslot(name);
}

/* One message per call, stored as the next free number in the slot's folder. */
EXPORT int WriteFile(void *handle, const void *buffer, uint32_t count, uint32_t *written, void *overlapped)
{
    mailslot_t *slot = handle;
    if (written != NULL)
        *written = 0;
    if (slot == NULL || slot == INVALID_HANDLE_VALUE || slot->magic != MAILSLOT_MAGIC || (buffer == NULL && count > 0))
    {
        errno = EBADF; /* ERROR_INVALID_HANDLE would be 6; errno is what Mono reports */
        return 0;
    }
    unsigned long next = 1;
    DIR *d = opendir(slot->dir);
    if (d != NULL)
    {
        struct dirent *e;
        while ((e = readdir(d)) != NULL)
        {
            unsigned long v = strtoul(e->d_name, NULL, 10);
            if (v >= next)
                next = v + 1;
        }
        closedir(d);
    }
    char path[PATH_MAX + 32];
    int fd = -1;
    for (; fd < 0; next++)
    {
        snprintf(path, sizeof(path), "%s/%06lu.msg", slot->dir, next);
        fd = open(path, O_WRONLY | O_CREAT | O_EXCL, 0666);
        if (fd < 0 && errno != EEXIST)
            return 0;
    }
    const char *p = buffer;
    uint32_t left = count;
    while (left > 0)
    {
        ssize_t w = write(fd, p, left);
        if (w < 0)
        {
            if (errno == EINTR)
                continue;
            close(fd);
            return 0;
        }
        p += w;
        left -= (uint32_t)w;
    }
    close(fd);
    if (written != NULL)
        *written = count;
    return 1;
}

EXPORT int CloseHandle(void *handle)
{
    mailslot_t *slot = handle;
    if (slot == NULL || slot == INVALID_HANDLE_VALUE || slot->magic != MAILSLOT_MAGIC)
    {
        errno = EBADF;
        return 0;
    }
    slot->magic = 0;
    free(slot);
    return 1;
}

EXPORT int QueryPerformanceCounter(int64_t *count)
{
    struct timespec ts;
    if (count == NULL || clock_gettime(CLOCK_MONOTONIC, &ts) != 0)
        return 0;
    *count = (int64_t)ts.tv_sec * 1000000000LL + ts.tv_nsec;
    return 1;
}

EXPORT int QueryPerformanceFrequency(int64_t *frequency)
{
    if (frequency == NULL)
        return 0;
    *frequency = 1000000000LL;
    return 1;
}

#define INTERNET_CONNECTION_LAN 0x02
#define INTERNET_CONNECTION_OFFLINE 0x20

EXPORT int InternetGetConnectedState(int32_t *flags, int32_t reserved)
{
    struct ifaddrs *list = NULL;
    int connected = 0;
    if (getifaddrs(&list) == 0)
    {
        for (struct ifaddrs *i = list; i != NULL && !connected; i = i->ifa_next)
        {
            connected = i->ifa_addr != NULL &&
                        (i->ifa_addr->sa_family == AF_INET || i->ifa_addr->sa_family == AF_INET6) &&
                        (i->ifa_flags & IFF_UP) && (i->ifa_flags & IFF_RUNNING) && !(i->ifa_flags & IFF_LOOPBACK);
        }
        freeifaddrs(list);
    }
    if (flags != NULL)
        *flags = connected ? INTERNET_CONNECTION_LAN : INTERNET_CONNECTION_OFFLINE;
    return connected;
}
