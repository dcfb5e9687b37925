using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's data, filled by the Response_* classes, and the hub that starts and stops the HP
/// refresh of the screens registered on it.
/// </summary>
public class User : Singleton<User>
{
	/// <summary>
	/// The tutorial stage the player is at. FIRST_LOGIN and ACCESS_KINGDOM share the default 0:
	/// a new player sees the welcome pop-up and then the first quest's tutorial at that stage.
	/// </summary>
	public enum Tutorial_step_enum
	{
		FIRST_LOGIN = 0,
		ACCESS_KINGDOM = 0,
		FIRST_COMBAT,
		FIRST_CAPTURE,
		FIRST_OFFER,
		FIRST_OFFER_DONE
	};

	public List<Runemal> Team { get; set; }
	public Tutorial_step_enum Tutorial_step { get; set; }
	public int Story_mode_step { get; set; }
	public int Energy { get; set; }
	public int Max_energy { get; set; }
	public DateTime Time_Energy { get; set; }
	public int Energy_Charging_Time { get; set; }
	public int Coins { get; set; }
	public int Crystals { get; set; }
	public string Nick { get; set; }
	public string Verification_code { get; set; }
	public Auth_data Auth_data { get; set; }
	public int Experience { get; set; }
	public int Max_experience { get; set; }
	public int Level { get; set; }
	public int Daily_Login_Count { get; set; }
	public int Cost_offer_fountain { get; set; }
	public int Min_value_sell_runemal { get; set; }
	public DateTime Date_offset { get; set; }
	/// <summary>
	/// Seconds by which the local clock is ahead of the server's (see Response_login).
	/// </summary>
	public int seconds_offset { get; set; }

	public TeamInformationListOfRunemals scriptTeamInformationListOfRunemals { get; set; }
	public PanelGridPortraitRunemalsManager scriptPanelGridPortraitRunemalsManager { get; set; }
	public RunemalInformationManager scriptRunemalInformationManager { get; set; }
	public RunemalInformationCard scriptRunemalInformationCard { get; set; }

	/// <summary>
	/// Interval of the screens' waitAndUpdateHp loops.
	/// </summary>
	public float secondsToUpdateHp
	{
		get { return 1f; }
	}

	/// <summary>
	/// Restarts the waitAndUpdateHp loop of every registered screen that still exists and is
	/// active.
	/// </summary>
	public void resetCoroutinesUpdateHp()
	{
		stoprCoroutinesUpdateHp();
		foreach (MonoBehaviour script in scriptsUpdateHp())
		{
			if (script != null && script.gameObject.activeInHierarchy)
			{
				script.StartCoroutine("waitAndUpdateHp");
			}
		}
	}

	public void stoprCoroutinesUpdateHp()
	{
		foreach (MonoBehaviour script in scriptsUpdateHp())
		{
			if (script != null)
			{
				script.StopCoroutine("waitAndUpdateHp");
			}
		}
	}

	private MonoBehaviour[] scriptsUpdateHp()
	{
		return new MonoBehaviour[] { scriptTeamInformationListOfRunemals, scriptPanelGridPortraitRunemalsManager, scriptRunemalInformationManager, scriptRunemalInformationCard };
	}
}
