/* Stand-in for Windows' Kernel32 SetConsoleCtrlHandler, the one Kernel32 function 003_PrintEngine calls
 * (Program.cs). Built as libKernel32.so beside PrintEngine.exe, the file Mono loads for
 * [DllImport("Kernel32")] on Linux.
 * SetConsoleCtrlHandler(handler, add) adds or removes a handler. SIGINT (Ctrl+C) calls the handlers,
 * the last added first, with CTRL_C_EVENT (0); SIGTERM with CTRL_SHUTDOWN_EVENT (6), as SIGTERM is the
 * system's request to end the process (shutdown, kill); a closed terminal would be SIGHUP. The signal
 * handler only writes the signal to a pipe; a thread of its own calls the handlers. When none returns
 * true, the process ends by the signal, as Windows' default handler ends it: exit status 128+signal. */
#include <pthread.h>
#include <signal.h>
#include <unistd.h>

typedef int (*HandlerRoutine)(int ctrlType);

static HandlerRoutine handlers[32];
static int count;
static int pipeFds[2] = { -1, -1 };
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static void onSignal(int sig)
{
    unsigned char c = (unsigned char)sig;
    (void)write(pipeFds[1], &c, 1);
}

static void *dispatch(void *arg)
{
    unsigned char sig;
    while (read(pipeFds[0], &sig, 1) == 1)
    {
        HandlerRoutine copy[32];
        pthread_mutex_lock(&lock);
        int n = count;
        for (int i = 0; i < n; i++) copy[i] = handlers[i];
        pthread_mutex_unlock(&lock);

        int handled = 0;
        for (int i = n - 1; i >= 0 && !handled; i--) handled = copy[i](sig == SIGINT ? 0 : 6);
        if (!handled)
        {
            signal(sig, SIG_DFL);
            raise(sig);
        }
    }
    return arg;
}

int SetConsoleCtrlHandler(HandlerRoutine handler, int add)
{
    pthread_mutex_lock(&lock);
    if (pipeFds[0] < 0 && pipe(pipeFds) == 0)
    {
        pthread_t thread;
        pthread_create(&thread, NULL, dispatch, NULL);
        signal(SIGINT, onSignal);
        signal(SIGTERM, onSignal);
    }
    int ok = 1;
    if (add && count < 32) handlers[count++] = handler;
    else if (add) ok = 0;
    else
    {
        int j = 0;
        for (int i = 0; i < count; i++) if (handlers[i] != handler) handlers[j++] = handlers[i];
        ok = j < count;
        count = j;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}
