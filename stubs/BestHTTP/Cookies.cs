// Stands in for BestHTTP's Cookies namespace, named only by a using line in src/BestHTTP/HTTPRequest.cs.
namespace BestHTTP.Cookies
{
}
