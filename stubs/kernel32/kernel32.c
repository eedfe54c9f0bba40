/*
 * Stand-in for the Windows kernel32.dll functions the library P/Invokes, so they run on Linux
 * under Mono (mapped by the dllmap in Privifen.Library.dll.config):
 * - serial ports (NativeRs232) on termios: COMn is the file of that name, matched without regard
 *   to case, in the folder named by KERNEL32_COMM_DIR (a socat pty link, for instance);
 * - named pipes (NativePipe) on Unix domain sockets (SOCK_SEQPACKET keeps message boundaries)
 *   named $TMPDIR/pipe-NAME; one connection per instance. Calls complete at once: the managed
 *   code cannot be signalled from here, so ConnectNamedPipe gives up after a second
 *   (WAIT_TIMEOUT), which lets the server loop check its exit event;
 * - QueryPerformanceCounter/Frequency on clock_gettime (10 MHz);
 * - GetPrivateProfileString/Int as a plain INI reader (names compared without regard to case).
 * GetLastError gives the Win32 codes of the last failure on the calling thread.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

typedef int BOOL;
typedef uint32_t DWORD;
typedef intptr_t HANDLE;

#define INVALID_HANDLE_VALUE ((HANDLE)-1)
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_GEN_FAILURE 31
#define ERROR_INVALID_PARAMETER 87
#define ERROR_BROKEN_PIPE 109
#define ERROR_SEM_TIMEOUT 121
#define ERROR_INVALID_NAME 123
#define ERROR_NO_DATA 232
#define WAIT_TIMEOUT 258
#define ERROR_PIPE_CONNECTED 535
#define PURGE_TXCLEAR 4
#define PURGE_RXCLEAR 8

typedef struct {
	DWORD DCBlength, BaudRate, Flags;
	uint16_t wReserved, XonLim, XoffLim;
	uint8_t ByteSize, Parity, StopBits;
	char XonChar, XoffChar, ErrorChar, EofChar, EvtChar;
	uint16_t wReserved1;
} DCB;

typedef struct {
	DWORD ReadIntervalTimeout, ReadTotalTimeoutMultiplier, ReadTotalTimeoutConstant;
	DWORD WriteTotalTimeoutMultiplier, WriteTotalTimeoutConstant;
} COMMTIMEOUTS;

enum { COMM = 1, PIPE };

/* An open port or pipe instance. It is freed when closed and no call is using it. */
struct handle {
	int kind, fd, listener, users, closed;
	COMMTIMEOUTS timeouts;
	struct sockaddr_un addr;
};

#define MAX_HANDLES 1024
static struct handle *handles[MAX_HANDLES];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static __thread DWORD last_error;

static BOOL fail(DWORD code)
{
	last_error = code;
	return 0;
}

static void destroy(struct handle *h)
{
	if (h->fd >= 0)
		close(h->fd);
	if (h->listener >= 0) {
		close(h->listener);
		unlink(h->addr.sun_path);
	}
	free(h);
}

static HANDLE add(struct handle *h)
{
	pthread_mutex_lock(&lock);
	for (int i = 0; i < MAX_HANDLES; i++) {
		if (!handles[i]) {
			handles[i] = h;
			pthread_mutex_unlock(&lock);
			return i + 1;
		}
	}
	pthread_mutex_unlock(&lock);
	destroy(h);
	fail(ERROR_GEN_FAILURE);
	return INVALID_HANDLE_VALUE;
}

static struct handle *use(HANDLE value, int kind)
{
	struct handle *h = NULL;
	pthread_mutex_lock(&lock);
	if (value > 0 && value <= MAX_HANDLES && handles[value - 1] && (!kind || handles[value - 1]->kind == kind)) {
		h = handles[value - 1];
		h->users++;
	}
	pthread_mutex_unlock(&lock);
	if (!h)
		fail(ERROR_INVALID_HANDLE);
	return h;
}

static BOOL done(struct handle *h, BOOL result)
{
	pthread_mutex_lock(&lock);
	if (--h->users == 0 && h->closed)
		destroy(h);
	pthread_mutex_unlock(&lock);
	return result;
}

BOOL CloseHandle(HANDLE value)
{
	struct handle *h = use(value, 0);
	if (!h)
		return 0;
	pthread_mutex_lock(&lock);
	handles[value - 1] = NULL;
	h->closed = 1;
	if (h->fd >= 0 && h->kind == PIPE)
		shutdown(h->fd, SHUT_RDWR);	/* wakes a ReadFile waiting on another thread */
	pthread_mutex_unlock(&lock);
	return done(h, 1);
}

DWORD GetLastError(void)
{
	return last_error;
}

static long long now_ms(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return ts.tv_sec * 1000LL + ts.tv_nsec / 1000000;
}

/* Serial ports */

static const struct { DWORD baud; speed_t speed; } speeds[] = {
	{ 110, B110 }, { 300, B300 }, { 600, B600 }, { 1200, B1200 }, { 2400, B2400 }, { 4800, B4800 },
	{ 9600, B9600 }, { 19200, B19200 }, { 38400, B38400 }, { 57600, B57600 }, { 115200, B115200 },
	{ 230400, B230400 }
};
#define SPEEDS (sizeof(speeds) / sizeof(speeds[0]))

HANDLE CreateFile(const char *name, DWORD access, int share, int security, int disposition, int flags, int templ)
{
	const char *dir = getenv("KERNEL32_COMM_DIR");
	char path[4096];
	DIR *d;
	struct dirent *entry;
	int fd = -1;

	if (strncmp(name, "\\\\.\\", 4) == 0)
		name += 4;
	if (!dir || !(d = opendir(dir))) {
		fail(ERROR_FILE_NOT_FOUND);
		return INVALID_HANDLE_VALUE;
	}
	while ((entry = readdir(d)) != NULL) {
		if (strcasecmp(entry->d_name, name) == 0) {
			snprintf(path, sizeof(path), "%s/%s", dir, entry->d_name);
			fd = open(path, O_RDWR | O_NOCTTY | O_CLOEXEC);
			break;
		}
	}
	closedir(d);
	if (fd < 0) {
		fail(ERROR_FILE_NOT_FOUND);
		return INVALID_HANDLE_VALUE;
	}

	struct handle *h = calloc(1, sizeof(*h));
	h->kind = COMM;
	h->fd = fd;
	h->listener = -1;
	return add(h);
}

int ClearCommError(HANDLE value, int *errors, void *stat)
{
	struct handle *h = use(value, COMM);
	if (!h)
		return 0;
	*errors = 0;
	return done(h, 1);
}

int PurgeComm(HANDLE value, DWORD flags)
{
	struct handle *h = use(value, COMM);
	if (!h)
		return 0;
	if (flags & PURGE_RXCLEAR)
		tcflush(h->fd, TCIFLUSH);
	if (flags & PURGE_TXCLEAR)
		tcflush(h->fd, TCOFLUSH);
	return done(h, 1);
}

int GetCommState(HANDLE value, DCB *dcb)
{
	struct handle *h = use(value, COMM);
	struct termios t;
	if (!h)
		return 0;
	if (tcgetattr(h->fd, &t) != 0)
		return done(h, fail(ERROR_GEN_FAILURE));
	memset(dcb, 0, sizeof(*dcb));
	dcb->DCBlength = sizeof(*dcb);
	dcb->Flags = 1;	/* fBinary */
	for (size_t i = 0; i < SPEEDS; i++)
		if (speeds[i].speed == cfgetospeed(&t))
			dcb->BaudRate = speeds[i].baud;
	dcb->ByteSize = (t.c_cflag & CSIZE) == CS5 ? 5 : (t.c_cflag & CSIZE) == CS6 ? 6 : (t.c_cflag & CSIZE) == CS7 ? 7 : 8;
	if (t.c_cflag & PARENB)
		dcb->Parity = (t.c_cflag & CMSPAR) ? ((t.c_cflag & PARODD) ? 3 : 4) : ((t.c_cflag & PARODD) ? 1 : 2);
	dcb->StopBits = (t.c_cflag & CSTOPB) ? 2 : 0;
	return done(h, 1);
}

/* Takes the "baud=9600 parity=N data=8 stop=1" form. */
int BuildCommDCB(const char *def, DCB *dcb)
{
	char copy[256], *save, *item;
	snprintf(copy, sizeof(copy), "%s", def);
	dcb->StopBits = 0;
	for (item = strtok_r(copy, " ", &save); item; item = strtok_r(NULL, " ", &save)) {
		char *value = strchr(item, '=');
		if (!value)
			return fail(ERROR_INVALID_PARAMETER);
		*value++ = '\0';
		if (strcasecmp(item, "baud") == 0)
			dcb->BaudRate = atoi(value);
		else if (strcasecmp(item, "data") == 0)
			dcb->ByteSize = atoi(value);
		else if (strcasecmp(item, "stop") == 0)
			dcb->StopBits = strcmp(value, "2") == 0 ? 2 : strcmp(value, "1.5") == 0 ? 1 : 0;
		else if (strcasecmp(item, "parity") == 0 && value[0] && strchr("NOEMSnoems", value[0]))
			dcb->Parity = strchr("NOEMS", toupper((unsigned char)value[0])) - "NOEMS";
		else
			return fail(ERROR_INVALID_PARAMETER);
	}
	return 1;
}

int SetCommState(HANDLE value, DCB *dcb)
{
	static const tcflag_t sizes[] = { CS5, CS6, CS7, CS8 };
	static const tcflag_t parities[] = { 0, PARENB | PARODD, PARENB, PARENB | PARODD | CMSPAR, PARENB | CMSPAR };
	struct handle *h = use(value, COMM);
	struct termios t;
	size_t i;
	if (!h)
		return 0;
	for (i = 0; i < SPEEDS && speeds[i].baud != dcb->BaudRate; i++)
		;
	if (i == SPEEDS || dcb->ByteSize < 5 || dcb->ByteSize > 8 || dcb->Parity > 4 || dcb->StopBits > 2 || tcgetattr(h->fd, &t) != 0)
		return done(h, fail(ERROR_INVALID_PARAMETER));
	cfmakeraw(&t);
	cfsetspeed(&t, speeds[i].speed);
	t.c_cflag &= ~(CSIZE | PARENB | PARODD | CMSPAR | CSTOPB);
	t.c_cflag |= CLOCAL | CREAD | sizes[dcb->ByteSize - 5] | parities[dcb->Parity] | (dcb->StopBits ? CSTOPB : 0);
	t.c_cc[VMIN] = 0;
	t.c_cc[VTIME] = 0;
	if (tcsetattr(h->fd, TCSANOW, &t) != 0)
		return done(h, fail(ERROR_GEN_FAILURE));
	return done(h, 1);
}

int GetCommTimeouts(HANDLE value, COMMTIMEOUTS *timeouts)
{
	struct handle *h = use(value, COMM);
	if (!h)
		return 0;
	*timeouts = h->timeouts;
	return done(h, 1);
}

int SetCommTimeouts(HANDLE value, COMMTIMEOUTS *timeouts)
{
	struct handle *h = use(value, COMM);
	if (!h)
		return 0;
	h->timeouts = *timeouts;
	return done(h, 1);
}

int SetCommMask(HANDLE value, DWORD mask)
{
	struct handle *h = use(value, COMM);
	if (!h)
		return 0;
	return done(h, 1);
}

/* Reads as Win32 does with the port's timeouts: up to the total timeout, and after the first
   byte until the interval between two bytes passes. */
static BOOL read_comm(struct handle *h, unsigned char *buffer, DWORD size, DWORD *bytesRead)
{
	COMMTIMEOUTS t = h->timeouts;
	DWORD total = t.ReadTotalTimeoutMultiplier * size + t.ReadTotalTimeoutConstant;
	long long deadline = now_ms() + total;
	DWORD got = 0;

	while (got < size && !h->closed) {
		long long wait = total ? deadline - now_ms() : -1;
		if (t.ReadIntervalTimeout == UINT32_MAX && total == 0)
			wait = 0;
		else if (got && t.ReadIntervalTimeout && (wait < 0 || wait > t.ReadIntervalTimeout))
			wait = t.ReadIntervalTimeout;
		if (wait < 0 && total)
			wait = 0;

		struct pollfd p = { h->fd, POLLIN, 0 };
		int ready = poll(&p, 1, (int)wait);
		if (ready < 0 && errno == EINTR)
			continue;
		if (ready <= 0)
			break;
		ssize_t n = read(h->fd, buffer + got, size - got);
		if (n <= 0) {
			if (got == 0)
				return fail(ERROR_GEN_FAILURE);
			break;
		}
		got += n;
	}
	*bytesRead = got;
	last_error = 0;
	return 1;
}

BOOL ReadFile(HANDLE value, unsigned char *buffer, DWORD size, DWORD *bytesRead, void *overlapped)
{
	struct handle *h = use(value, 0);
	*bytesRead = 0;
	if (!h)
		return 0;
	if (h->kind == COMM)
		return done(h, read_comm(h, buffer, size, bytesRead));

	ssize_t n = h->fd < 0 ? -1 : recv(h->fd, buffer, size, 0);
	if (n <= 0)
		return done(h, fail(ERROR_BROKEN_PIPE));
	*bytesRead = n;
	last_error = 0;
	return done(h, 1);
}

BOOL WriteFile(HANDLE value, const unsigned char *buffer, DWORD size, DWORD *bytesWritten, void *overlapped)
{
	struct handle *h = use(value, 0);
	DWORD put = 0;
	*bytesWritten = 0;
	if (!h)
		return 0;
	if (h->kind == PIPE) {
		if (h->fd < 0 || send(h->fd, buffer, size, MSG_NOSIGNAL) != (ssize_t)size)
			return done(h, fail(ERROR_NO_DATA));
		put = size;
	}
	while (put < size) {
		ssize_t n = write(h->fd, buffer + put, size - put);
		if (n < 0 && errno == EINTR)
			continue;
		if (n <= 0)
			return done(h, fail(ERROR_GEN_FAILURE));
		put += n;
	}
	*bytesWritten = put;
	last_error = 0;
	return done(h, 1);
}

/* Named pipes */

/* Maps \\.\pipe\NAME to the socket path; only the local machine has pipes. */
static BOOL pipe_address(const char *name, struct sockaddr_un *addr)
{
	const char *dir = getenv("TMPDIR");
	memset(addr, 0, sizeof(*addr));
	addr->sun_family = AF_UNIX;
	if (strncasecmp(name, "\\\\.\\pipe\\", 9) != 0 || strchr(name + 9, '/'))
		return fail(ERROR_INVALID_NAME);
	if ((size_t)snprintf(addr->sun_path, sizeof(addr->sun_path), "%s/pipe-%s", dir ? dir : "/tmp", name + 9) >= sizeof(addr->sun_path))
		return fail(ERROR_INVALID_NAME);
	return 1;
}

HANDLE CreateNamedPipe(const char *name, DWORD openMode, DWORD pipeMode, DWORD maxInstances, DWORD outSize, DWORD inSize, DWORD defaultTimeout, void *security)
{
	struct handle *h = calloc(1, sizeof(*h));
	h->kind = PIPE;
	h->fd = -1;
	h->listener = -1;
	if (!pipe_address(name, &h->addr)) {
		free(h);
		return INVALID_HANDLE_VALUE;
	}
	int fd = socket(AF_UNIX, SOCK_SEQPACKET | SOCK_CLOEXEC, 0);
	unlink(h->addr.sun_path);
	if (fd < 0 || bind(fd, (struct sockaddr *)&h->addr, sizeof(h->addr)) != 0 || listen(fd, 16) != 0) {
		if (fd >= 0)
			close(fd);
		free(h);
		fail(ERROR_INVALID_NAME);
		return INVALID_HANDLE_VALUE;
	}
	h->listener = fd;
	return add(h);
}

/* Waits up to a second for a client; the instance then serves that client alone. */
BOOL ConnectNamedPipe(HANDLE value, void *overlapped)
{
	struct handle *h = use(value, PIPE);
	if (!h)
		return 0;
	if (h->fd >= 0)
		return done(h, fail(ERROR_PIPE_CONNECTED));

	struct pollfd p = { h->listener, POLLIN, 0 };
	if (poll(&p, 1, 1000) <= 0)
		return done(h, fail(WAIT_TIMEOUT));
	int fd = accept4(h->listener, NULL, NULL, SOCK_CLOEXEC);
	if (fd < 0)
		return done(h, fail(WAIT_TIMEOUT));
	h->fd = fd;
	close(h->listener);
	unlink(h->addr.sun_path);
	h->listener = -1;
	last_error = 0;
	return done(h, 1);
}

BOOL DisconnectNamedPipe(HANDLE value)
{
	struct handle *h = use(value, PIPE);
	if (!h)
		return 0;
	if (h->fd >= 0)
		shutdown(h->fd, SHUT_RDWR);
	return done(h, 1);
}

BOOL GetOverlappedResult(HANDLE value, void *overlapped, DWORD *bytes, BOOL wait)
{
	/* Every call here completes before it returns, so nothing is ever pending. */
	return fail(ERROR_INVALID_PARAMETER);
}

/* Connects to an instance, waiting for one up to the timeout, writes the request as one
   message and reads the reply. A connection dropped before any reply came had reached no
   instance, so it is tried again. */
BOOL CallNamedPipe(const char *name, const void *in, DWORD inSize, void *out, DWORD outSize, DWORD *bytesRead, DWORD timeout)
{
	struct sockaddr_un addr;
	long long deadline = now_ms() + timeout;
	*bytesRead = 0;
	if (!pipe_address(name, &addr))
		return 0;
	for (;;) {
		int fd = socket(AF_UNIX, SOCK_SEQPACKET | SOCK_CLOEXEC, 0);
		ssize_t n = -1;
		if (fd >= 0 && connect(fd, (struct sockaddr *)&addr, sizeof(addr)) == 0 && send(fd, in, inSize, MSG_NOSIGNAL) == (ssize_t)inSize)
			n = recv(fd, out, outSize, 0);
		if (fd >= 0)
			close(fd);
		if (n > 0) {
			*bytesRead = n;
			last_error = 0;
			return 1;
		}
		if (now_ms() >= deadline)
			return fail(ERROR_SEM_TIMEOUT);
		usleep(10000);
	}
}

/* Performance counter */

BOOL QueryPerformanceFrequency(int64_t *frequency)
{
	*frequency = 10000000;
	return 1;
}

BOOL QueryPerformanceCounter(int64_t *count)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	*count = ts.tv_sec * 10000000LL + ts.tv_nsec / 100;
	return 1;
}

/* INI files */

static char *trim(char *s)
{
	char *end = s + strlen(s);
	while (isspace((unsigned char)*s))
		s++;
	while (end > s && isspace((unsigned char)end[-1]))
		*--end = '\0';
	return s;
}

/* Copies the value of key in section into value; 0 when the file, section or key is missing. */
static int find_profile_value(const char *section, const char *key, const char *file, char *value, size_t size)
{
	FILE *f = (section && key && file) ? fopen(file, "r") : NULL;
	char *line = NULL, *s, *eq;
	size_t capacity = 0;
	int inSection = 0, found = 0;
	if (!f)
		return 0;
	while (!found && getline(&line, &capacity, f) >= 0) {
		s = trim(line);
		if (*s == '[' && (eq = strchr(s, ']')) != NULL) {
			*eq = '\0';
			inSection = strcasecmp(trim(s + 1), section) == 0;
		} else if (inSection && *s != ';' && (eq = strchr(s, '=')) != NULL) {
			*eq = '\0';
			if (strcasecmp(trim(s), key) == 0) {
				snprintf(value, size, "%s", trim(eq + 1));
				found = 1;
			}
		}
	}
	free(line);
	fclose(f);
	return found;
}

DWORD GetPrivateProfileString(const char *section, const char *key, const char *defaultValue, char *returned, int size, const char *file)
{
	if (size <= 0)
		return 0;
	if (!find_profile_value(section, key, file, returned, size))
		snprintf(returned, size, "%s", defaultValue ? defaultValue : "");
	return strlen(returned);
}

int GetPrivateProfileInt(const char *section, const char *key, int defaultValue, const char *file)
{
	char value[64];
	if (!find_profile_value(section, key, file, value, sizeof(value)))
		return defaultValue;
	return (int)strtol(value, NULL, 10);
}
