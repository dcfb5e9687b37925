// Stands in for BestHTTP's HTTPRequestStates: where a request stands.
namespace BestHTTP
{
	public enum HTTPRequestStates
	{
		Initial,
		Processing,
		Finished,
		Error,
		TimedOut
	}
}
