/*
 * Keeps tutorial and map flags in PlayerPrefs. A tutorial counts as finished only when "tutorial"
 * plus its type holds 1. auxiliarBorrar writes 0, which marks it unfinished again. The pending
 * new-zone index is consumed when read, so Map plays its unlock animation once. The popup value is
 * read without clearing it.
 */
using UnityEngine;

public static class TutorialPlayerPrefs {
	static string key = "tutorial";
	public static string readedTutorial_38 = "readedTutorial_38";
	public static string showNewZone = "showNewZone";
	public static string showPopUpAfterFinishStory = "showPopUpAfterFinishStory";

	public static bool isFinishedTutorial(string typeTutorial){
		string playerPrefsKey = key + typeTutorial;
		if(PlayerPrefs.HasKey(playerPrefsKey) && PlayerPrefs.GetInt(playerPrefsKey) == 1){
			return true;
		}
		return false;
	}

	public static void finishTutorial(string typeTutorial){
		string playerPrefsKey = key + typeTutorial;
		PlayerPrefs.SetInt(playerPrefsKey,1);
	}

	public static void auxiliarBorrar(string typeTutorial){
		string playerPrefsKey = key + typeTutorial;
		PlayerPrefs.SetInt(playerPrefsKey,0);
	}

	/// <summary>
	/// Returns -1 when nothing is stored. A stored index other than -1 is reset to -1 as it is
	/// returned.
	/// </summary>
	public static int getNewZone(){
		if(PlayerPrefs.HasKey(showNewZone)){
			int zoneIndex = PlayerPrefs.GetInt(showNewZone);
			if(zoneIndex != -1)
			{
				setNewZone(-1);
			}
			return zoneIndex;
		}
		return -1;
	}

	public static void setNewZone(int indexNewZone){		
		PlayerPrefs.SetInt(showNewZone,indexNewZone);
	}

	/// <summary>
	/// Returns -1 when unset. Unlike getNewZone, reading this value does not clear it.
	/// </summary>
	public static int getShowPopUpAfterFinishStory(){
		if(PlayerPrefs.HasKey(showPopUpAfterFinishStory)){
			return PlayerPrefs.GetInt(showPopUpAfterFinishStory);
		}
		return -1;
	}
	
	public static void setShowPopUpAfterFinishStory(int value){		
		PlayerPrefs.SetInt(showPopUpAfterFinishStory,value);
	}
}
