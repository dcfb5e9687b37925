/*
 * Handles a quest-selection click. After the button animation it checks the player's energy
 * against the quest's requirement, then whether the team is ready. Only when both checks pass does
 * it save the quest widget's screen area as a PNG, play a sound, store the localized quest name
 * for sharing, and ask the server to start the quest. The Combat scene loads only if the server's
 * last response is OK; otherwise the player stays on this screen.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class OnClickButtonChooseQuest : MonoBehaviour
{
	public ButtonAnimation scriptButtonAnimation;
	public int indexQuest;
	public GameObject gameObjectPopUpTeamNotReady;
	public UILabel labelPopUpTeamNotReady;
	public UserInformation scriptUserInformation;
	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;

	private IEnumerator OnClick()
	{
		Quest quest = Singleton<Quests>.Instance.Array_quests[indexQuest];

		yield return StartCoroutine (scriptButtonAnimation.play ());

		// Energy is checked first, so a player short on both energy and a ready team sees only the
		// energy pop-up.
		if(Singleton<User>.Instance.Energy < quest.Requirements.Energy)
		{
			scriptNextStepInventoryAndShopManager.configurePopUpToConfirmUseEnergy ();
		}
		else if(Singleton<User>.Instance.Team.Count == 0 || Singleton<User>.Instance.Team.Exists(x => x.Hp == 0))
		{
			// Reached when the team is empty or any member has exactly zero HP.
			configurePopUpTeamNotReady ();
		}
		else
		{
			// ReadPixels reads the rendered frame, so the capture waits until rendering of this
			// frame has finished.
			yield return new WaitForEndOfFrame ();
			capturaQuest ();
			Singleton<AudioManager>.Instance.playSFX ("quest_normal");
			Singleton<ShareManager>.Instance.QuestName = Singleton<LocaleManager>.Instance.getString(quest.Name);
			yield return StartCoroutine (Singleton<Server_api>.Instance.start_quest (quest.Id, quest.Zone, true));
			
			if(Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
			{
				scriptUserInformation.setUserInformation(true);
				yield return new WaitForSeconds(0.5f);

				Singleton<Server_api>.Instance.cargaScena ("Combat");
			}
		}
	}

	private void capturaQuest()
	{
		// The button's parent widget sets the area that is captured.
		UIWidget uiw = transform.parent.GetComponent<UIWidget>();

		float x,y,w,h;
		
		// NGUI corner 0 is bottom-left and corner 2 is top-right. Their screen-space difference
		// gives the size, e.g. corners at (100,200) and (300,260) give a 200 by 60 rectangle.
		Vector3 coordenadas = UICamera.currentCamera.WorldToScreenPoint(uiw.worldCorners[0]);
		Vector3 coordenadasDch = UICamera.currentCamera.WorldToScreenPoint(uiw.worldCorners[2]);
		
		x = coordenadas.x;
		y = coordenadas.y;
		w = coordenadasDch.x - x;
		h = coordenadasDch.y - y;
		
		Texture2D foto = new Texture2D((int)w,(int)h);
		
		foto.ReadPixels(new Rect(x,y,w,h),0,0);
		
		foto.Apply();
		
		byte[] bytes = foto.EncodeToPNG ();
		
		// Only the PNG bytes are kept, so the texture is destroyed straight after encoding.
		Destroy(foto);

		// File.WriteAllBytes overwrites any earlier screenshot at this path.
		File.WriteAllBytes (Constants.SCREENSHOT_QUEST_FILE, bytes);
	}

	private void configurePopUpTeamNotReady()
	{
		labelPopUpTeamNotReady.text = Singleton<LocaleManager>.Instance.getString ("team_not_ready");

		gameObjectPopUpTeamNotReady.SetActive (true);
	}
}
