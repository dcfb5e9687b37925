// Stands in for BestHTTP's WebSocket class, named only by the delegates in src/BestHTTP/WebSocket (nothing opens a socket).
namespace BestHTTP.WebSocket
{
	public class WebSocket
	{
	}
}
