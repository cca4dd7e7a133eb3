/* Stands in for libs/Communicator.dll, the native client that asks the licence server for its
 * status (AskServerStatus, cdecl, 0 = the server answers). There is no licence server here: every
 * request is refused with status 1 (not reachable). */
int AskServerStatus(const char *server, int port)
{
    (void)server;
    (void)port;
    return 1;
}
