/* Stand-in for a serial line's modem signals, for a serial port that is a pseudo-terminal (one
   end of socat's pty pair), where the modem-line ioctls answer ENOTTY and Mono's SerialPort.Open
   fails. Loaded with LD_PRELOAD: where TIOCMGET, TIOCMSET, TIOCMBIS or TIOCMBIC answers ENOTTY
   it succeeds instead, TIOCMGET reading no lines set; every other call passes through untouched. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
  static int (*real_ioctl)(int, unsigned long, void *);
  va_list args;
  va_start(args, request);
  void *arg = va_arg(args, void *);
  va_end(args);
  if (!real_ioctl)
    real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
  int result = real_ioctl(fd, request, arg);
  if (result == -1 && errno == ENOTTY &&
      (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
  {
    if (request == TIOCMGET)
      *(int *)arg = 0;
    return 0;
  }
  return result;
}
