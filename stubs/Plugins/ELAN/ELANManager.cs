// Stands in for the ELAN local notifications plug-in: scheduled notifications are kept in a list with increasing IDs; cancelling removes them; both are printed to the log.
using System.Collections.Generic;
using UnityEngine;

public enum EnumTimeType
{
	AfterSeconds
}

public class ELANNotification
{
	static int lastId;

	public int ID;
	public string title;
	public string message;
	public EnumTimeType delayTypeTime;
	public long delay;
	public bool useSound;
	public bool useVibration;
	public string soundName;
	public string fullClassName;

	public void send()
	{
		ID = ++lastId;
		ELANManager.Scheduled.Add(this);
		Debug.Log("Notification " + ID + " scheduled in " + delay + " s: " + title + ": " + message);
	}
}

public class ELANManager
{
	public static readonly List<ELANNotification> Scheduled = new List<ELANNotification>();

	public static void CancelLocalNotification(int id)
	{
		Scheduled.RemoveAll(notification => notification.ID == id);
		Debug.Log("Notification " + id + " cancelled");
	}

	public static void CancelAllNotifications()
	{
		Scheduled.Clear();
		Debug.Log("All notifications cancelled");
	}
}
