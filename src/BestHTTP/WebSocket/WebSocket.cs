/*
 * Callback signatures for a WebSocket's lifecycle: opening, text and binary messages, closing and
 * errors. Each receives the socket that raised it, so one handler can serve several sockets.
 */
using System;

using BestHTTP;
using BestHTTP.Extensions;
using BestHTTP.Logger;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);

    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);

    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);

    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket);

    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);
}
