/*
 * Stand-in helper for the serial line: lets Mono's System.IO.Ports.SerialPort open the
 * pseudo-terminal of stubs/dp_slave.py. A pty answers the serial-line ioctls (custom baud
 * rate through TIOCGSERIAL/TIOCSSERIAL, RTS/DTR through TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC)
 * with ENOTTY; for exactly those requests that failure is turned into success. Every other
 * call is left alone.
 *
 * Build: gcc -shared -fPIC -o stubs/ptyioctl.so stubs/ptyioctl.c -ldl
 * Use:   LD_PRELOAD=stubs/ptyioctl.so mono ProfiMonitor.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <linux/serial.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, void *);
	struct serial_struct *serial;
	va_list ap;
	void *arg;
	int result;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
	result = real_ioctl(fd, request, arg);
	if (result != -1 || errno != ENOTTY)
		return result;
	switch (request) {
	case TIOCGSERIAL:
		/* a UART clock, so that the caller's divisor does not divide by zero */
		serial = arg;
		memset(serial, 0, sizeof(*serial));
		serial->baud_base = 115200;
		return 0;
	case TIOCSSERIAL:
	case TIOCMGET:
	case TIOCMSET:
	case TIOCMBIS:
	case TIOCMBIC:
		return 0;
	}
	return result;
}
