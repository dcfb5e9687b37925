/*
 * Fills one grid portrait from the runemal with the given user id: new flag, evolve marker, team
 * border, image, level labels and HP state. It caches the child widgets it finds, hands several of
 * them to the portrait's click handler, and updateHp later reuses them. updateHp has no effect
 * until setPortraitRunemal has found the runemal; an id missing from the dictionary changes only
 * the new flag.
 */
using UnityEngine;
using SampleClassLibrary;

public class SetPortraitRunemal : MonoBehaviour {
	
	public Shader greyShader;
	public Shader transparentColored;
	public Transform transformPortrait;
	private Runemal runemal;
	private UIWidget widgetLifeBar;
	private UITexture texture;
	private GameObject gameObjectTimeToResurrect;
	private UILabel[] labelsTimeToResurrect;
	private BoxCollider boxCollider;
	private GameObject gameObjectLifebar;

	public void setPortraitRunemal (int userRunemalId) {
		GameObject gameObjectNew = transformPortrait.FindChild ("IsNew").gameObject;

		if (NewRunemalsPlayerPrefs.isNew (userRunemalId)) {
			Singleton<ResourceManager>.Instance.setImage(gameObjectNew.GetComponent<UITexture>(), "map/flag_exclamation.bytes");
			gameObjectNew.SetActive (true);
		} else {
			gameObjectNew.SetActive (false);
		}

		if (Singleton<Runemals>.Instance.Dictionary_runemals.ContainsKey (userRunemalId.ToString ())) {
			runemal = Singleton<Runemals>.Instance.Dictionary_runemals [userRunemalId.ToString ()];

			GameObject gameObjectCanEvolve = transformPortrait.FindChild ("CanEvolve").gameObject;
			// The evolve marker shows only from level 30 up and only when Evolves is not -1.
			if (runemal.Level < 30 || runemal.Evolves == -1) {
				gameObjectCanEvolve.SetActive (false);
			} else {
				gameObjectCanEvolve.SetActive (true);
			}

			// The click handler parses this name as its parent's name to find the runemal.
			transformPortrait.name = runemal.User_runemal_id.ToString ();

			if (Singleton<User>.Instance.Team.Contains(runemal)) {
				transformPortrait.FindChild ("BorderPortrait").GetComponent<UISprite> ().spriteName = "borderPortraitsBlue";
			} else {
				transformPortrait.FindChild ("BorderPortrait").GetComponent<UISprite> ().spriteName = "borderPortraits";
			}

			texture = transformPortrait.FindChild ("Portrait").GetComponent<UITexture> ();
			Singleton<ResourceManager>.Instance.setRunemalImage(texture, runemal.Runemal_id, ResourceManager.RunemalImageType.PORTRAIT);
			boxCollider = transformPortrait.FindChild ("Portrait").GetComponent<BoxCollider> ();
			gameObjectLifebar = transformPortrait.FindChild ("LifeBar").gameObject;
			widgetLifeBar = gameObjectLifebar.GetComponent<UIWidget> ();
			gameObjectTimeToResurrect = transformPortrait.FindChild ("LabelTimeToResurrect").gameObject;
			labelsTimeToResurrect = gameObjectTimeToResurrect.GetComponentsInChildren<UILabel> (true);
			updateHp ();

			UILabel[] labelsLevel = transformPortrait.FindChild ("SpriteLevel").GetComponentsInChildren<UILabel> (true);

			foreach (UILabel label in labelsLevel) {
				label.text = runemal.Level.ToString ();
			}

			// These references are handed over so a click can pass them on to the information
			// panel.
			OnClickPortraitRunemal scriptOnClickPortraitRunemal = transformPortrait.FindChild ("Portrait").GetComponent<OnClickPortraitRunemal> ();
			scriptOnClickPortraitRunemal.widgetLifeBar = widgetLifeBar;
			scriptOnClickPortraitRunemal.texturePanel = texture;
			scriptOnClickPortraitRunemal.gameObjectCanEvolve = gameObjectCanEvolve;
			scriptOnClickPortraitRunemal.labelsLevel = labelsLevel;
			scriptOnClickPortraitRunemal.gameObjectTimeToResurrect = gameObjectTimeToResurrect;
		}

		gameObject.SetActive (true);
	}

	public void updateHp () {
		if (runemal != null) {
			// At 0 HP the life bar is hidden, the image turns grey and the resurrect time shows;
			// any positive HP restores the normal look and re-enables the collider.
			if (runemal.Hp == 0) {
				widgetLifeBar.alpha = 0;
				texture.shader = greyShader;
				gameObjectTimeToResurrect.SetActive (true);

				foreach (UILabel label in labelsTimeToResurrect) {
					int seconds = runemal.Time_to_resurrect;
					
					// From 60 seconds up the text is hours:minutes. For 5430 s that is 1 hour with
					// 1830 s left, which gives 30 minutes and the text 1:30; below 60 it reads,
					// for example, 45s.
					if (seconds > 59) {
						// seconds / 3600 is integer division, so the hours are already floored
						// before FloorToInt.
						int hours = Mathf.FloorToInt(seconds / 3600);
						float residuo = seconds - (hours * 3600);
						int minutes = Mathf.FloorToInt (residuo / 60);
						
						string strMinutesClock = string.Format ("{0:0}:{1:00}", hours, minutes);
						
						label.text = strMinutesClock;
					} else {
						label.text = seconds.ToString () + "s";
					}
				}
			} else {
				boxCollider.enabled = true;
				widgetLifeBar.alpha = 1;
				texture.shader = transparentColored;
				gameObjectTimeToResurrect.SetActive (false);
			}

			// The bar fill is HP over the level's full HP, for example 30 of 120 gives 0.25.
			gameObjectLifebar.GetComponent<UIProgressBar> ().value = (float)runemal.Hp / (float)runemal.Default_hp_level;
		}
	}
}
