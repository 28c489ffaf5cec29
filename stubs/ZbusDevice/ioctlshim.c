/* Part of the ZbusDevice stand-in (stubs/ZbusDevice): preloaded into the program (LD_PRELOAD) so that Mono's
 * SerialPort can open the pseudo-terminal that the stand-in links as COM<n>. A pty has no modem lines and refuses
 * TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC ("Inappropriate ioctl for device"); here those calls succeed on a terminal
 * and keep the lines that were set, so that reading them back gives what was written.
 * Build: gcc -shared -fPIC -o ioctlshim.so ioctlshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int lines = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, request, arg);
    if (r == -1 && isatty(fd)) {
        switch (request) {
        case TIOCMGET: *(int *)arg = lines; return 0;
        case TIOCMSET: lines = *(int *)arg; return 0;
        case TIOCMBIS: lines |= *(int *)arg; return 0;
        case TIOCMBIC: lines &= ~*(int *)arg; return 0;
        }
    }
    return r;
}
