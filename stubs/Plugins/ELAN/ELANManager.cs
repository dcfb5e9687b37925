// Stands in for the ELAN local notifications plug-in: scheduled notifications are kept in a list with increasing IDs; cancelling removes them.
using System.Collections.Generic;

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
	}
}

public class ELANManager
{
	public static readonly List<ELANNotification> Scheduled = new List<ELANNotification>();

	public static void CancelLocalNotification(int id)
	{
		Scheduled.RemoveAll(notification => notification.ID == id);
	}

	public static void CancelAllNotifications()
	{
		Scheduled.Clear();
	}
}
