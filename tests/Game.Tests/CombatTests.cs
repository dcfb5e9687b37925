// Combat jobs, part 1: the scene set-up, the gate and the timer, the rune puzzle and its rules.
using System.Collections;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
	/// <summary>
	/// A player past the tutorial with its first runemal, started as the game starts (Loader, then the start screen logs in),
	/// then in quest `quest` of zone 1 as the quest list starts it: start_quest, then the scene "Combat".
	/// </summary>
	protected void EnterCombat(int quest = 101, int tutorialStep = 4)
	{
		InstallAssets();
		SavePlayer();
		JObject auth = new JObject { ["Auth_data"] = new JObject { ["uuid"] = SecurePlayerPrefs.GetString("AuthDataUuid", "password"), ["pass"] = SecurePlayerPrefs.GetString("AuthDataPass", "password") } };
		Server.Game.Handle("firstrunemal", new JObject { ["Auth"] = auth, ["Selected"] = 0 });
		Server.Game.Players[(string)auth["Auth_data"]["uuid"]].TutorialStep = tutorialStep;
		Application.targetFrameRate = 30;
		Load("Loader");
		Server_api api = Singleton<Server_api>.Instance;
		Until(() => api.logedIn);
		api.StartCoroutine(StartQuest(api, quest));
		Until(() => Application.loadedLevelName == "Combat");
	}

	static IEnumerator StartQuest(Server_api api, int quest)
	{
		yield return api.StartCoroutine(api.start_quest(quest, 1, true));
		api.cargaScena("Combat");
	}

	static Quest Quest => Singleton<Current_quest>.Instance.Quest;

	[Fact]
	public void CombatStartsWithNoEnergyTheTeamTheBackgroundAndTheEnemiesAppearing()
	{
		EnterCombat();
		Assert.Equal(new int[5], CombatData.energyQuantities);
		Assert.Equal("0", Text("Combat/Energy/3/Quantity"));
		Assert.Equal("0", Text("Combat/Energy/3/Quantity/Background"));
		Assert.Equal(CombatData.StatesCombat.waitStartPuzzle, CombatData.state);
		Assert.True(Shown("Combat/WaitStartPuzzle"));
		Assert.False(Shown("Combat/Puzzle"));
		Assert.True(Find("Combat/Gate").GetComponent<BoxCollider>().enabled);

		Runemal member = Singleton<User>.Instance.Team[0];
		Assert.True(Shown("Combat/Team/0/Slot"));
		Assert.False(Shown("Combat/Team/1/Slot"));
		Assert.Equal(member.Element_sprite_name, Find("Combat/Team/0/Slot/Element").GetComponent<UISprite>().spriteName);
		Assert.Equal(1f, Find("Combat/Team/0/Slot/LifeBar").GetComponent<UIProgressBar>().value);
		Assert.NotNull(Find("Combat/Team/0/Slot/Runemal").GetComponent<UITexture>().mainTexture);
		Assert.NotNull(Find("Combat/Background").GetComponent<UITexture>().mainTexture);
		Assert.Equal(Quest.enum_background_quest.BEACH, Quest.Background_quest);
		Assert.True(Shown("Combat/CombatMeter/CombatMeterBoss"));
		Assert.Equal(0f, Find("Combat/CombatMeter/Bar").GetComponent<UISprite>().fillAmount);

		Until(() => !Shown("Combat/Enemies/5/Slot"));
		Assert.Single(Quest.Combat.Enemies);
		Assert.True(Shown("Combat/Enemies/0/Slot"));
		Until(() => Find("Combat/Enemies/0/Slot/ParentEnemy/Enemy").GetComponent<UITexture>().alpha == 1);
		Assert.Equal(1f, Find("Combat/Enemies/0/Slot/LifeBar").GetComponent<UIProgressBar>().value);
		Assert.False(Shown("Combat/Enemies/1/Slot"));
	}
}
