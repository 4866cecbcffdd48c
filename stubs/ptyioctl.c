/*
 * Part of the analyzer stand-in: lets Mono open the stand-in's pseudo-terminal as a serial
 * port. Mono's SerialPort.Open sets the DTR and RTS lines with TIOCMGET, TIOCMSET, TIOCMBIS
 * and TIOCMBIC, which a pty refuses with ENOTTY; this ioctl() answers those four with success
 * (TIOCMGET: no lines set) and passes everything else to the C library. stubs/host builds and
 * preloads it.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*next_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!next_ioctl)
        next_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    result = next_ioctl(fd, request, arg);
    if (result < 0 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
