/*
 * Stand-in for the two kernel32.dll functions that BCReport's first run calls, for running it
 * under Mono on Linux, where there is no kernel32 and no WOW64: the process is never a 32-bit
 * process on 64-bit Windows, so IsWow64Process answers FALSE, and there is no file system
 * redirection to turn off. stubs/host builds it and preloads it.
 */
int IsWow64Process(void *process, int *wow64Process)
{
    (void)process;
    *wow64Process = 0;
    return 1;
}

int Wow64DisableWow64FsRedirection(void **oldValue)
{
    *oldValue = 0;
    return 1;
}
