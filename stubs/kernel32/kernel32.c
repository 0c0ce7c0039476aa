/*
 * Stand-in for kernel32's console calls that AgentServiceHostedService makes, for systems other
 * than Windows. The service's build compiles it into its output folder as kernel32.dll.so, a name
 * that .NET probes for "kernel32.dll". Ctrl+C to an attached process becomes SIGINT.
 */
#include <signal.h>
#include <sys/types.h>

#define CTRL_C_EVENT 0

static pid_t attached;

int AttachConsole(unsigned int processId)
{
    if (attached != 0)
        return 0;
    attached = (pid_t)processId;
    return 1;
}

int GenerateConsoleCtrlEvent(unsigned int ctrlEvent, unsigned int processGroupId)
{
    (void)processGroupId;
    if (attached == 0 || ctrlEvent != CTRL_C_EVENT)
        return 0;
    return kill(attached, SIGINT) == 0;
}

int SetConsoleCtrlHandler(void *handlerRoutine, int add)
{
    (void)handlerRoutine;
    (void)add;
    return 1;
}

int FreeConsole(void)
{
    attached = 0;
    return 1;
}
