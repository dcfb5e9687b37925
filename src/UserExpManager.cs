/*
 * Animates the user's experience gain on the end-of-quest screen. Awake shows the nick and sets
 * the bar to the first segment's starting fraction. Each time the component is enabled, it steps
 * through every segment in End_quest.User_won_experience, handing each to ExpScreenManager to
 * animate two bars while a sound loop runs, and stops that sound at the end.
 */
using UnityEngine;
using System.Collections;

public class UserExpManager : MonoBehaviour {
	public UIProgressBar progressBarUserInformation;
	public UILabel labelUserExp;
	public UIProgressBar progressBarUser;
	public GameObject gameObjectLevelUp;
	public ExpScreenManager scriptExpScreenManager;
	void Awake() {
		labelUserExp.text = Singleton<User>.Instance.Nick;

		// Entry 0 is read without a length check, so the array must not be empty.
		float exp = Singleton<End_quest>.Instance.User_won_experience [0].Experience;
		float maxExp = Singleton<End_quest>.Instance.User_won_experience [0].Max_experience;
		progressBarUser.value = exp / maxExp;
	}

	void OnEnable() {
		StartCoroutine(increaseExperienceBar());
	}

	private IEnumerator increaseExperienceBar() {
		// The total gain is the sum of Experience_won minus Experience over all segments. Each
		// segment's share of it is passed on as percentOfExp, so gains of 30 and 70 give 0.3 and
		// 0.7.
		int totalWonExperience = 0;
		foreach (Response_experience itemExperience in Singleton<End_quest>.Instance.User_won_experience) {
			totalWonExperience += itemExperience.Experience_won - itemExperience.Experience;
		}

		scriptExpScreenManager.StartCoroutine("soundIncreaseBar");

		int indexLevel = 0;
		while (indexLevel < Singleton<End_quest>.Instance.User_won_experience.Length ) {

			float oldValue = Singleton<End_quest>.Instance.User_won_experience [indexLevel].Experience;
			float maxValueAtCurrentLevel = Singleton<End_quest>.Instance.User_won_experience [indexLevel].Max_experience;
			float newValue = Singleton<End_quest>.Instance.User_won_experience [indexLevel].Experience_won;
			float percentOfExp = (newValue - oldValue) / totalWonExperience;
			int nextLevel = Singleton<End_quest>.Instance.User_won_experience [indexLevel].Level + 1;

			// The information bar is started without waiting and is given the next level. The
			// awaited main-bar call decides when the loop advances, so segments play one after
			// another.
			StartCoroutine (scriptExpScreenManager.increaseExperienceBar (oldValue, maxValueAtCurrentLevel, newValue, progressBarUserInformation, null, percentOfExp, -1, nextLevel));

			yield return StartCoroutine (scriptExpScreenManager.increaseExperienceBar (oldValue, maxValueAtCurrentLevel, newValue, progressBarUser, gameObjectLevelUp, percentOfExp, -1,-1));
			indexLevel++;
		}

		scriptExpScreenManager.stopCoroutineAndsetSemSoundIncreaseBat ();
	}
}
