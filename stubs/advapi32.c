/* Stand-in for the Windows service manager's advapi32.dll under Mono:
   SetServiceStatus prints the state it is handed (dwCurrentState) to standard error and returns true. */
#include <stdio.h>

typedef struct {
    int dwServiceType, dwCurrentState, dwControlsAccepted, dwWin32ExitCode,
        dwServiceSpecificExitCode, dwCheckPoint, dwWaitHint;
} SERVICE_STATUS;

int SetServiceStatus(void *handle, SERVICE_STATUS *status)
{
    fprintf(stderr, "SetServiceStatus %d\n", status->dwCurrentState);
    fflush(stderr);
    return 1;
}
