// Stands in for the SampleClassLibrary namespace, which the code names only in using lines (an empty namespace is not seen across assemblies, hence the marker).
namespace SampleClassLibrary
{
	internal static class NamespaceMarker
	{
	}
}
