/* Stand-in for the two Windows console calls of the start, kernel32 GetConsoleWindow and
   user32 ShowWindow, reached under Mono through the dllmap in print_listener.exe.config.
   It keeps whether the one console is shown or hidden and writes that state on stderr. */
#include <stdio.h>

static int shown = 1;

void *GetConsoleWindow(void)
{
    return &shown;
}

int ShowWindow(void *window, int command)
{
    int was = shown;
    shown = command != 0;
    fprintf(stderr, "console %s\n", shown ? "shown" : "hidden");
    return was;
}
