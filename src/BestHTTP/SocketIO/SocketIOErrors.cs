/*
 * Socket.IO error kinds, numbered 0 to 5 in declared order from UnknownTransport to User.
 */
namespace BestHTTP.SocketIO
{
    public enum SocketIOErrors
    {
        UnknownTransport,
        UnknownSid,
        BadHandshakeMethod,
        BadRequest,
        Internal,
        User
    }
}
