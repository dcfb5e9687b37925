// Stands in for BestHTTP's update delegator: a kept object whose coroutines step every sent request, so callbacks of requests nobody yields on still run on the frame loop.
using System.Collections;
using UnityEngine;

namespace BestHTTP
{
	public class HTTPUpdateDelegator : MonoBehaviour
	{
		static HTTPUpdateDelegator instance;

		internal static void Drive(IEnumerator request)
		{
			if (instance == null)
			{
				GameObject holder = new GameObject("HTTP Update Delegator");
				DontDestroyOnLoad(holder);
				instance = holder.AddComponent<HTTPUpdateDelegator>();
			}
			instance.StartCoroutine(request);
		}
	}
}
