/*
 * Internal tag that tells plain HTTP apart from WebSocket, with HTTP as zero.
 */
using BestHTTP.Logger;

namespace BestHTTP
{
    internal enum SupportedProtocols
    {
        HTTP,
        WebSocket
    }
}
