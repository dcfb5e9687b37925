/*
 * Builds the scrollable grid of runemal portraits. configureGrid stops the HP updates, destroys
 * the old portraits, filters a copy of the runemal dictionary by ShowRunemal, and orders the
 * result with team members first. It then adds one portrait per runemal, wires each click handler
 * to this screen's managers, resets the scroll view, registers itself on the user singleton and
 * restarts the HP updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using SampleClassLibrary;

public class PanelGridPortraitRunemalsManager : MonoBehaviour {
	
	public GameObject gameObjectParentPanelGridPortraitRunemals;
	public UIPanel panel;
	public GameObject gameObjectGrid;
	private ResetPositionScrollView scriptResetPositionScrollView;
	public GameObject prefabPortraitRunemal;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;
	public RunemalInformationManager scriptRunemalInformationManager;
	public TeamInformationListOfRunemals scriptTeamInformationListOfRunemals;

	/// <summary>
	/// ALL keeps everything, ALL_EXCEPT_ONE drops the given id, ALL_EXCEPT_TEAM drops team members,
	/// CAN_USE_HEAL_POTION drops runemals that are dead or at full HP, and DEAD keeps only runemals
	/// at 0 HP.
	/// </summary>
	public enum ShowRunemal {ALL, ALL_EXCEPT_ONE, ALL_EXCEPT_TEAM, CAN_USE_HEAL_POTION, DEAD};

	private void Awake () {
		panel.UpdateAnchors ();
		scriptResetPositionScrollView = gameObjectGrid.transform.parent.GetComponent<ResetPositionScrollView> ();

		if (Application.loadedLevelName == "ListOfRunemalsScreen")
			configureGrid (ShowRunemal.ALL_EXCEPT_TEAM, "-1");
	}

	/// <summary>
	/// Refreshes every portrait's HP, waits the user's secondsToUpdateHp and repeats until stopped;
	/// every grid child must carry SetPortraitRunemal.
	/// </summary>
	IEnumerator waitAndUpdateHp () {
		while (true) {
			Transform transformGrid = gameObjectGrid.transform;
			int childCount = transformGrid.childCount;

			for (int i = 0; i < childCount; i++) {
				transformGrid.GetChild (i).GetComponent<SetPortraitRunemal> ().updateHp ();
			}

			yield return new WaitForSeconds (Singleton<User>.Instance.secondsToUpdateHp);
		}
	}

	private void configureGrid (ShowRunemal showRunemal, string activeRunemalUserRunemalId) {
		// HP updates stop first, so no refresh touches portraits that are about to be destroyed.
		Singleton<User>.Instance.stoprCoroutinesUpdateHp ();

		Transform transformGrid = gameObjectGrid.transform;

		// Children are destroyed at once from the last index down, so the indices stay valid and
		// the grid is empty before new portraits are added.
		for (int i = transformGrid.childCount - 1; i >= 0; i--) {
			NGUITools.DestroyImmediate (transformGrid.GetChild (i).gameObject);
		}

		Dictionary<string, Runemal> dictionaryRunemals = generateDictionaryRunemals (showRunemal, activeRunemalUserRunemalId);
		Runemal[] sortedArrayRunemals = generateSortedArrayRunemals (dictionaryRunemals);

		for (int i = 0; i < sortedArrayRunemals.Length; i++) {
			Transform transformPortrait = NGUITools.AddChild(gameObjectGrid, prefabPortraitRunemal).transform;
			// ReferenceEquals tests for a truly unassigned field, bypassing Unity's overloaded
			// null check; the inventory manager is passed on only where one is assigned.
			if (!ReferenceEquals (scriptNextStepInventoryAndShopManager, null))
				transformPortrait.FindChild ("Portrait").GetComponent<OnClickPortraitRunemal> ().scriptNextStepInventoryAndShopManager = scriptNextStepInventoryAndShopManager;
			transformPortrait.FindChild ("Portrait").GetComponent<OnClickPortraitRunemal> ().scriptRunemalInformationManager = scriptRunemalInformationManager;
			transformPortrait.FindChild ("Portrait").GetComponent<OnClickPortraitRunemal> ().scriptTeamInformationListOfRunemals = scriptTeamInformationListOfRunemals;
			transformPortrait.GetComponent<SetPortraitRunemal> ().setPortraitRunemal (sortedArrayRunemals [i].User_runemal_id);
		}

		// The reset waits a few frames so the grid can lay out its new children first.
		StartCoroutine (scriptResetPositionScrollView.waitForEndOfFrameAndResetPosition ());
		Singleton<User>.Instance.scriptPanelGridPortraitRunemalsManager = this;
		Singleton<User>.Instance.resetCoroutinesUpdateHp ();
	}

	private Dictionary<string, Runemal> generateDictionaryRunemals (ShowRunemal showRunemal, string activeRunemalUserRunemalId) {
		// Works on a copy, so removing filtered entries leaves the shared runemal dictionary
		// unchanged.
		Dictionary<string, Runemal> dictionaryRunemals = new Dictionary<string, Runemal> (Singleton<Runemals>.Instance.Dictionary_runemals);

		if (showRunemal == ShowRunemal.ALL_EXCEPT_ONE) {
			dictionaryRunemals.Remove (activeRunemalUserRunemalId);
		} else if (showRunemal == ShowRunemal.ALL_EXCEPT_TEAM) {
			foreach (Runemal runemal in Singleton<User>.Instance.Team) {
				dictionaryRunemals.Remove (runemal.User_runemal_id.ToString());
			}
		} else if (showRunemal == ShowRunemal.CAN_USE_HEAL_POTION) {
			// Keys are collected into a list first because a dictionary cannot be changed while
			// its Values are being enumerated.
			List<string> listKeysRemove = new List<string> (from runemal in dictionaryRunemals.Values
			                                                where runemal.Hp == 0 || runemal.Hp == runemal.Default_hp_level
			                                                select runemal.User_runemal_id.ToString ());

			foreach (string key in listKeysRemove) {
				dictionaryRunemals.Remove (key);
			}
		} else if (showRunemal == ShowRunemal.DEAD) {
			List<string> listKeysRemove = new List<string> (from runemal in dictionaryRunemals.Values
			                                                where runemal.Hp > 0
			                                                select runemal.User_runemal_id.ToString ());
			
			foreach (string key in listKeysRemove) {
				dictionaryRunemals.Remove (key);
			}
		}

		return dictionaryRunemals;
	}

	/// <summary>
	/// Team members that passed the filter come first, in team order, and the rest follow by level
	/// from highest to lowest: team [A] with others at levels 5, 12 and 8 gives A, 12, 8, 5. Team
	/// entries are removed from the dictionary that is passed in.
	/// </summary>
	private Runemal[] generateSortedArrayRunemals (Dictionary<string, Runemal> dictionaryRunemals) {
		Runemal[] returnArray = new Runemal[dictionaryRunemals.Count];
		int index = 0;

		foreach (Runemal runemal in Singleton<User>.Instance.Team) {
			if (dictionaryRunemals.ContainsKey(runemal.User_runemal_id.ToString())) {
				dictionaryRunemals.Remove(runemal.User_runemal_id.ToString());

				returnArray[index] = runemal;
				index++;
			}
		}

		Runemal[] arrayRunemalsValues = new Runemal[dictionaryRunemals.Count];
		dictionaryRunemals.Values.CopyTo (arrayRunemalsValues, 0);
		Array.Sort (arrayRunemalsValues, delegate (Runemal runemal1, Runemal runemal2) {
			// Comparing runemal2 with runemal1 gives a descending order; Array.Sort is not stable,
			// so runemals of equal level may come in any order.
			return runemal2.Level.CompareTo (runemal1.Level);
		});

		arrayRunemalsValues.CopyTo (returnArray, index);

		return returnArray;
	}

	/// <summary>
	/// Activates the optional parent and this object before building, so the coroutines started in
	/// configureGrid can run.
	/// </summary>
	public void enableGameObject (ShowRunemal showRunemal, string activeRunemalUserRunemalId) {
		if (gameObjectParentPanelGridPortraitRunemals != null)
			gameObjectParentPanelGridPortraitRunemals.SetActive (true);

		gameObject.SetActive (true);
		configureGrid (showRunemal, activeRunemalUserRunemalId);
	}

	private IEnumerator waitStartEnds (ShowRunemal showRunemal, string activeRunemalUserRunemalId) {
		yield return null;
		configureGrid (showRunemal, activeRunemalUserRunemalId);
	}
}
