/*
 * Network role: disconnected, client, or server.
 */
namespace SeltaVel.Core
{
    public enum NetworkType
    {
        Disconnected,
        Client,
        Server
    }
}
