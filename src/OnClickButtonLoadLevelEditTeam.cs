/*
 * Leaves the edit-team screen. After the animation it builds the array of the user's team runemal
 * ids and compares it with the previous team held by the back-edit-team script. It sends the team
 * to the server only if it changed, and waits for that call before navigating.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonLoadLevelEditTeam : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public bool isButtonBack;
	public bool toAddStackPreviousLevelsNames;
	public string levelName;
	public OnClickButtonBackEditTeam scriptOnClickButtonBackEditTeam;
	
	private IEnumerator OnClick()
	{
		yield return StartCoroutine (scriptButtonAnimation.play ());

		int[] team = new int[Singleton<User>.Instance.Team.Count];
		// A different length already counts as a change. Otherwise the loop compares ids in order,
		// so reordering alone also counts, e.g. [5,7] against [7,5] is modified.
		bool modifiedTeam = scriptOnClickButtonBackEditTeam.previousTeam.Length != team.Length;

		for(int i = 0; i < team.Length; i++)
		{
			team[i] = Singleton<User>.Instance.Team[i].User_runemal_id;

			if(!modifiedTeam)
			{
				modifiedTeam = scriptOnClickButtonBackEditTeam.previousTeam[i] != team[i];
			}
		}

		if(modifiedTeam)
		{
			yield return StartCoroutine (Singleton<Server_api>.Instance.set_team (team));
		}

		if (isButtonBack) {
			if (Singleton<Server_api>.Instance.stackPreviousLevelsNames.Count > 0) {
				Singleton<Server_api>.Instance.cargaScena (Singleton<Server_api>.Instance.stackPreviousLevelsNames.Pop (), false);
			} else {
				loadLevel ();
			}
		} else {
			loadLevel ();
		}
	}
	
	private void loadLevel()
	{
		// The current scene name is pushed before loading only when toAddStackPreviousLevelsNames
		// is set, so a later back button can return here.
		if(toAddStackPreviousLevelsNames)
		{
			Singleton<Server_api>.Instance.stackPreviousLevelsNames.Push(Application.loadedLevelName);
		}
		
		if(!string.IsNullOrEmpty(levelName))
		{
			Singleton<Server_api>.Instance.cargaScena(levelName);
		}
	}
}
