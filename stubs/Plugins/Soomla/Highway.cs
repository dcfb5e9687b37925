// Stands in for Soomla Highway (the link to the Soomla cloud): there is no cloud to join, so Initialize does nothing.
namespace Soomla.Highway
{
	public class SoomlaHighway
	{
		public static void Initialize() { }
	}
}
