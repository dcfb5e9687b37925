/*
 * Schedules local notifications when the app pauses and cancels them on resume and at Init. On a
 * pause with runemal data loaded, it computes the seconds until the last dead runemal recovers
 * (skipped in the "Combat" scene) and until energy is full, and sends one notification for each
 * positive value. Each sent ID is stored in PlayerPrefs under its type key, so
 * cancelAllLocalNotifications can cancel it and remove the key.
 */
using UnityEngine;
using System;

public class LocalNotificationsManager : Singleton <LocalNotificationsManager> {	
	
	public void Init()
	{
		cancelAllLocalNotifications();
	}
	
	private void cancelAllLocalNotifications()
	{
		if (PlayerPrefs.HasKey("revived_runemals"))
		{
			ELANManager.CancelLocalNotification(PlayerPrefs.GetInt("revived_runemals"));
			PlayerPrefs.DeleteKey("revived_runemals");
		}
		
		if (PlayerPrefs.HasKey("charged_energy"))
		{
			ELANManager.CancelLocalNotification(PlayerPrefs.GetInt("charged_energy"));
			PlayerPrefs.DeleteKey("charged_energy");
		}
		
		ELANManager.CancelAllNotifications();
	}
	
	public void OnApplicationPause (bool pause)
	{
		// Any call that is not a pause with runemals loaded, including a resume, cancels
		// everything.
		if (pause && Singleton<Runemals>.Instance.Dictionary_runemals != null)
		{
			// Create notification when the last runemal will be revived
			if (Application.loadedLevelName != "Combat")
			{
				int seconds = getSecondsToReviveLastRunemal();
				
				if (seconds > 0)
				{
					createLocalNotifications(seconds, "revived_runemals");
				}
			}
			
			// Create notification when energy will be charge
			int secondsToChargeEnergy = getSecondsToChargeEnergy();
			
			if (secondsToChargeEnergy > 0)
			{
				createLocalNotifications(secondsToChargeEnergy, "charged_energy");
			}
		}
		else
		{
			cancelAllLocalNotifications();
		}		
	}
	
	private int getSecondsToReviveLastRunemal()
	{	
		int seconds = 0;
		
		foreach (Runemal runemal in Singleton<Runemals>.Instance.Dictionary_runemals.Values)
		{	
			if (runemal.Hp == 0)
			{
				// Counts only dead runemals still within Life_refill_time plus Revive_time of
				// their Time_hp.
				if ((System.DateTime.UtcNow - runemal.Time_hp.ToUniversalTime()).TotalSeconds < Singleton<RegenerationHp>.Instance.Life_refill_time + Singleton<RegenerationHp>.Instance.Revive_time)
				{
					// Time elapsed
					TimeSpan timeElapsed = System.DateTime.UtcNow - runemal.Time_hp.ToUniversalTime();
					
					// Time to add life
					int secondsTotalToRefillLife = (int)System.Math.Ceiling((float)Singleton<RegenerationHp>.Instance.Life_refill_time / (float)runemal.Default_hp_level);						
					
					// Revival time + time to add life
					int totalSeconds = Singleton<RegenerationHp>.Instance.Revive_time + secondsTotalToRefillLife;						
					
					// Time elapsed passed in seconds
					int secondsElapsed = Convert.ToInt32(timeElapsed.TotalSeconds);						
					
					// Total seconds to reviving minus elapsed time
					totalSeconds -= secondsElapsed;
					
					// totalSeconds is Revive_time + ceil(Life_refill_time / Default_hp_level) −
					// elapsed: for example, 300 + ceil(600 / 50) − 100 = 212. The largest value
					// over all counted runemals is kept.
					if (seconds < totalSeconds)
					{
						seconds = totalSeconds;
					}
				}
			}		
		}
		
		// Returns 0 when nothing is pending, which skips the notification.
		return seconds;
	}
	
	private int getSecondsToChargeEnergy()
	{
		int seconds = 0;
		
		if (!(Singleton<User>.Instance.Energy >= Singleton<User>.Instance.Max_energy))
		{
			// Computed only while within Energy_Charging_Time of Time_Energy.
			if ((DateTime.UtcNow - Singleton<User>.Instance.Time_Energy.ToUniversalTime()).TotalSeconds < Singleton<User>.Instance.Energy_Charging_Time)
			{
				int energy = Singleton<User>.Instance.Energy;
				double energyPerSecond = (double)Singleton<User>.Instance.Max_energy / (double)Singleton<User>.Instance.Energy_Charging_Time;
				int energyRemaining = Singleton<User>.Instance.Max_energy - energy;
				// Example: Max_energy 10, Energy_Charging_Time 3600 and Energy 4 give 6 / (10 /
				// 3600) = 2160 seconds.
				seconds = Convert.ToInt32(Math.Ceiling(energyRemaining / energyPerSecond));
			}
		}
		
		return seconds;
	}
	
	private void createLocalNotifications(int seconds, string notificationType)
	{				
		// notificationType serves as both the locale key for the message and the PlayerPrefs key
		// for the ID.
		string message = Singleton<LocaleManager>.Instance.getString(notificationType);
		 
		ELANNotification notif = new ELANNotification();
		notif.title = "RUNEMALS";
		notif.message = message;		
		notif.delayTypeTime = EnumTimeType.AfterSeconds;
		notif.delay = seconds;
		notif.useSound = true;
		notif.useVibration = true;
		notif.soundName = "bing";        
		notif.fullClassName = "com.unity3d.player.UnityPlayerProxyActivity";
		notif.send();		
		
		// Stored so that a later cancel can target this notification by ID.
		PlayerPrefs.SetInt(notificationType, notif.ID);
	}
	
	void Update () {
		showAllLocalNotifications();
	}

	void showAllLocalNotifications()
	{
	}
}
