/*
 * Stand-in for the modem lines (DTR, RTS, ...) of a USB serial port, for a pseudo-terminal that
 * stands in for the camera's port. Loaded with LD_PRELOAD: where the real ioctl fails with ENOTTY or
 * EINVAL for TIOCMGET, TIOCMSET, TIOCMBIS or TIOCMBIC (a pty has no modem lines), it keeps the lines'
 * bits itself, so that Mono's SerialPort.Open() with DtrEnable and RtsEnable works. Every other call
 * goes to the real ioctl.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result != -1 || (errno != ENOTTY && errno != EINVAL))
        return result;
    int *bits = arg;
    switch (request)
    {
    case TIOCMGET: *bits = lines; return 0;
    case TIOCMSET: lines = *bits; return 0;
    case TIOCMBIS: lines |= *bits; return 0;
    case TIOCMBIC: lines &= ~*bits; return 0;
    }
    return result;
}
