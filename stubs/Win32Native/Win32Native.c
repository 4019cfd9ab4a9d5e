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
 *  - user32 SetForegroundWindow (MainForm.cs): raises and focuses the X11 top-level window of the
 *    given handle (Mono's System.Windows.Forms handles are X11 window ids), libX11 loaded at run time.
 *  - wininet InternetGetConnectedState (SplashScreenForm.cs): connected (LAN) when a non-loopback
 *    interface with an IP address is up and running.
 * Reached through dllmap lines in each program's .config (see Win32Native.targets).
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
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

/* libX11, loaded on first use so the library builds and loads without X. */
typedef unsigned long XWindow;
typedef void *(*XOpenDisplay_t)(const char *);
typedef int (*XCloseDisplay_t)(void *);
typedef int (*XQueryTree_t)(void *, XWindow, XWindow *, XWindow *, XWindow **, unsigned int *);
typedef int (*XWin_t)(void *, XWindow);
typedef int (*XSetInputFocus_t)(void *, XWindow, int, unsigned long);
typedef int (*XFree_t)(void *);
typedef int (*XSync_t)(void *, int);
typedef int (*XErrorHandler_t)(void *, void *);
typedef XErrorHandler_t (*XSetErrorHandler_t)(XErrorHandler_t);

/* X errors (say, focusing an unmapped window) must not reach the process-wide handler, which exits */
static int ignore_x_error(void *display, void *event)
{
    return 0;
}

EXPORT int SetForegroundWindow(void *hwnd)
{
    static void *x11;
    if (hwnd == NULL)
        return 0;
    if (x11 == NULL && (x11 = dlopen("libX11.so.6", RTLD_NOW)) == NULL)
        return 0;
    XOpenDisplay_t open_display = (XOpenDisplay_t)dlsym(x11, "XOpenDisplay");
    XCloseDisplay_t close_display = (XCloseDisplay_t)dlsym(x11, "XCloseDisplay");
    XQueryTree_t query_tree = (XQueryTree_t)dlsym(x11, "XQueryTree");
    XWin_t raise = (XWin_t)dlsym(x11, "XRaiseWindow");
    XSetInputFocus_t focus = (XSetInputFocus_t)dlsym(x11, "XSetInputFocus");
    XFree_t xfree = (XFree_t)dlsym(x11, "XFree");
    XSync_t sync = (XSync_t)dlsym(x11, "XSync");
    XSetErrorHandler_t set_handler = (XSetErrorHandler_t)dlsym(x11, "XSetErrorHandler");
    if (!open_display || !close_display || !query_tree || !raise || !focus || !xfree || !sync || !set_handler)
        return 0;
    void *display = open_display(NULL);
    if (display == NULL)
        return 0;
    XErrorHandler_t previous = set_handler(ignore_x_error);
    /* climb to the child of the root window: the top-level frame */
    XWindow window = (XWindow)(uintptr_t)hwnd, root = 0, parent = 0, *children = NULL;
    unsigned int nchildren = 0;
    int ok = 0;
    while (query_tree(display, window, &root, &parent, &children, &nchildren))
    {
        if (children != NULL)
            xfree(children);
        if (parent == root || parent == 0)
        {
            ok = 1;
            break;
        }
        window = parent;
    }
    if (ok)
    {
        raise(display, window);
        focus(display, (XWindow)(uintptr_t)hwnd, 1 /* RevertToPointerRoot */, 0 /* CurrentTime */);
    }
    sync(display, 0);
    set_handler(previous);
    close_display(display);
    return ok;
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
