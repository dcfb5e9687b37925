// Stands in for Soomla Profile's sharing: records each share (text and image path) and prints it to the log instead of opening the system share sheet.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Profile
{
	public class SoomlaProfile
	{
		public static readonly List<KeyValuePair<string, string>> Shares = new List<KeyValuePair<string, string>>();

		public static void MultiShare(string text, string imageFilePath)
		{
			Shares.Add(new KeyValuePair<string, string>(text, imageFilePath));
			Debug.Log("Share: " + text + " (" + imageFilePath + ")");
		}
	}
}
