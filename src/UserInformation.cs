/*
 * Keeps the user header (coins, crystals, energy, level, experience and nick) in step with the
 * User singleton. setUserInformation pauses the periodic loop, runs an animated refresh that plays
 * a sound and adds a particle for each changed value, then restarts the loop. Every ten seconds
 * the loop redraws only the energy and asks the optional quest popup and story screen to re-check
 * their state.
 */
using UnityEngine;
using System.Collections;

public class UserInformation : MonoBehaviour {
	public UILabel coins;
	public UILabel crystals;
	public UILabel level;
	public UIProgressBar userExperience;
	public UILabel nick;
	public UILabel energy;
	public GameObject particleModifiedCoins;
	public GameObject particleModifiedCrystals;
	public GameObject particleModifiedEnergy;
	public PopUpStartQuestManager scriptPopUpStartQuestManager;
	public StoryModeScreenManager scriptStoryModeScreenManager;

	void Awake() {
		setUserInformation(false);
	}

	private IEnumerator waitAndSetUserInformation() {
		while (true) {
			yield return new WaitForSeconds(10f);
			// Energy is the only value re-read in the loop, and its label turns green exactly when
			// it equals Max_energy.
			int auxEnergy = Singleton<User>.Instance.Energy;
			if (auxEnergy == Singleton<User>.Instance.Max_energy) {
				energy.color = Color.green;
			} else {
				energy.color = Color.white;
			}
			energy.text = auxEnergy.ToString();
			if (scriptPopUpStartQuestManager != null) {
				scriptPopUpStartQuestManager.configureGameObjectInside();
			}
			if (scriptStoryModeScreenManager != null) {
				scriptStoryModeScreenManager.setCanStartStory();
			}
		}
	}

	public void setUserInformation(bool modifiedEnergy) {
		StartCoroutine(coroutineSetUserInformation(modifiedEnergy));
	}

	private IEnumerator coroutineSetUserInformation(bool modifiedEnergy) {
		// Stopping by name only affects coroutines started by name, as below, so the periodic
		// loop is paused while the animated refresh runs and exactly one loop is restarted after
		// it.
		StopCoroutine("waitAndSetUserInformation");
		yield return StartCoroutine(showUserInformation(modifiedEnergy));
		StartCoroutine("waitAndSetUserInformation");
	}

	private IEnumerator showUserInformation(bool modifiedEnergy) {
		bool played = false;
		// The previous value is parsed from the label's current text, so each label must hold an
		// integer. A label reading -1 is refreshed with no sound or particle.
		played = playSFXAndParticle(int.Parse(crystals.text), Singleton<User>.Instance.Crystals, "ganar_cristales", "crystal_spend", crystals.gameObject, particleModifiedCrystals);
		crystals.text = Singleton<User>.Instance.Crystals.ToString();
		// The short pause follows only a crystal change, which staggers the crystal and coin
		// effects.
		if (played) {
			yield return new WaitForSeconds(0.2f);
		}

		playSFXAndParticle(int.Parse(coins.text), Singleton<User>.Instance.Coins, "get_gold", "gold_spend", coins.gameObject, particleModifiedCoins);
		coins.text = Singleton<User>.Instance.Coins.ToString();

		// Energy effects play only when the caller says energy changed; otherwise the label is
		// simply overwritten.
		if (modifiedEnergy) {
			playSFXAndParticle(int.Parse(energy.text), Singleton<User>.Instance.Energy, "magic_aura", "energy_spend", energy.gameObject, particleModifiedEnergy);
		}
		if (Singleton<User>.Instance.Energy == Singleton<User>.Instance.Max_energy) {
			energy.color = Color.green;
		} else {
			energy.color = Color.white;
		}
		energy.text = Singleton<User>.Instance.Energy.ToString();
		level.text = Singleton<LocaleManager>.Instance.getString("button_20") + " " + Singleton<User>.Instance.Level;
		userExperience.value = (float) Singleton<User>.Instance.Experience / (float) Singleton<User>.Instance.Max_experience;
		nick.text = Singleton<User>.Instance.Nick;
		yield return null;
	}

	/// <summary>
	/// Returns true when the value changed. A gain plays the get sound and a loss plays the spend
	/// sound, except for energy, which stays silent. Either way a particle is added under the
	/// label, shifted by 28 and -7, so 100 coins becoming 80 plays gold_spend and adds a particle.
	/// </summary>
	private bool playSFXAndParticle(int previous, int current, string nameSFXGet, string nameSFXSpend, GameObject parentParticle, GameObject particle) {
		bool played = false;
		if (previous != -1) {
			if (previous != current) {
				if (previous < current) {
					Singleton<AudioManager>.Instance.playSFX(nameSFXGet);
				}else if (previous > current && nameSFXSpend != "energy_spend") {
					Singleton<AudioManager>.Instance.playSFX(nameSFXSpend);
				}
				GameObject particleInformation = NGUITools.AddChild(parentParticle, particle);
				particleInformation.transform.localPosition += new Vector3 (28f, -7f, 0f);
				played = true;
			}
		}
		return played;
	}
}
