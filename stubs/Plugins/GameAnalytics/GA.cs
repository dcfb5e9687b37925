// Stands in for GameAnalytics (GA): records each business and design event in Events and prints it to the log instead of posting it.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GA
{
	public static readonly List<string> Events = new List<string>();

	public static GA_API API { get; } = new GA_API();

	static void Record(string e)
	{
		Events.Add(e);
		Debug.Log("GA event: " + e);
	}

	public class GA_API
	{
		public GA_Business Business { get; } = new GA_Business();
		public GA_Design Design { get; } = new GA_Design();
	}

	public class GA_Business
	{
		/// <summary>Recorded as "Business eventName currency amount".</summary>
		public void NewEvent(string eventName, string currency, int amount)
		{
			Record("Business " + eventName + " " + currency + " " + amount);
		}
	}

	public class GA_Design
	{
		/// <summary>Recorded as "Design eventName".</summary>
		public void NewEvent(string eventName)
		{
			Record("Design " + eventName);
		}

		/// <summary>Recorded as "Design eventName value".</summary>
		public void NewEvent(string eventName, float value)
		{
			Record("Design " + eventName + " " + value.ToString(CultureInfo.InvariantCulture));
		}
	}
}
