/*
 * Stand-in for the licence library ElteLorPp.dll, which is not here. McScanner calls it through
 * DllImport (FreeImage.FVXv3, MachineID, Test); under Mono it is found as libElteLorPp.so beside
 * the exe. It always refuses: FVXv3 never gives the reply the program expects, whatever the key.
 * Returned strings are malloc'ed, since the runtime frees them.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

char *FVXv3(const char *productId, const char *regKey, const char *ctrl)
{
    return strdup("False");
}

/* The id of this machine: /etc/machine-id, else the host id. */
char *MachineID(void)
{
    char id[64] = "";
    FILE *f = fopen("/etc/machine-id", "r");
    if (f) {
        if (fscanf(f, "%63s", id) != 1)
            id[0] = '\0';
        fclose(f);
    }
    if (id[0] == '\0')
        snprintf(id, sizeof id, "%08lx", gethostid());
    return strdup(id);
}

void Test(void)
{
}
