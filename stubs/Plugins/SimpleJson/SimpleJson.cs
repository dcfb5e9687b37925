// Stands in for the SimpleJson namespace, which the code names only in using lines (an empty namespace is not seen across assemblies, hence the marker).
namespace SimpleJson
{
	internal static class NamespaceMarker
	{
	}
}
