/*
 * WebSocket frame opcodes in hex; 0x3 to 0x7 are absent, and the control frames start at 0x8.
 */
namespace BestHTTP.WebSocket
{
    public enum WebSocketFrameTypes
    {
        Continuation    = 0x0,
        Text            = 0x1,
        Binary          = 0x2,

        ConnectionClose = 0x8,
        Ping            = 0x9,
        Pong            = 0xA
    }
}
