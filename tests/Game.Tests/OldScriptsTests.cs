// Old, prototype and cosmetic scripts that no loaded scene holds, run on the objects a scene would give them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its objects inside EngineHost.BuildScene with the Obj and Labels helpers, then
/// steps frames and reads labels, sprites and log lines by path.
/// </summary>
public class OldScriptsTests : GameTest
{
	/// <summary>
	/// These are the group names built under Enemies in the layout test. Except for Boss and
	/// 1Enemy, the leading digit is the enemy count, and the last letter becomes part of each
	/// enemy's name.
	/// </summary>
	static readonly string[] layouts = { "1Enemy", "2EnemiesA", "2EnemiesB", "3EnemiesA", "3EnemiesB", "4EnemiesA", "4EnemiesB",
		"5EnemiesA", "5EnemiesB", "6EnemiesA", "6EnemiesB", "Boss" };

	/// <summary>
	/// The shop starts active and the special-quest screen inactive, both under one ScreensManager.
	/// The button's stageName matches the quest screen's name, and clicking it is expected to hide
	/// the shop and show the filled quest grid.
	/// </summary>
	[Fact]
	public void OldScreensCountDownSwitchScreensAndFillTheirGrids()
	{
		// Declared outside the builder lambda so the test can set its timer field after the scene
		// exists.
		TimerResurrect timer = null;
		EngineHost.BuildScene(() =>
		{
			timer = Obj("Timer").AddComponent<TimerResurrect>();
			Labels(timer.gameObject, "Time");
			GameObject screens = Obj("ScreensManager");
			ShopScene shop = Obj("Shop", screens).AddComponent<ShopScene>();
			shop.grid = Obj("Grid", shop.gameObject);
			shop.numItem = 5;
			shop.shopPrefab = EngineHost.Prefab("Item", item => Labels(item, "ItemText", "goldPrice", "quantity"));
			ChooseSpecialQuest special = Obj("SpecialQuests", screens, false).AddComponent<ChooseSpecialQuest>();
			special.grid = Obj("Grid", special.gameObject);
			special.numQuest = 5;
			special.questPrefab = EngineHost.Prefab("Quest", quest =>
			{
				Labels(quest, "Description", "EnergyAmount", "RewardAmount", "Title", "TimeLeft");
				Obj("RewardSprite", quest).AddComponent<UISprite>();
				Obj("background", quest).AddComponent<UISprite>();
			});
			Obj("ButtonSpecialQuests").AddComponent<LoadQuestScreen>().stageName = "SpecialQuests";
		});
		// One Step is expected to leave the shop grid filled and the first timer text in place
		// before they are read.
		EngineHost.Step();

		Assert.Equal("1:29", Text("Timer/Time"));
		Assert.Equal(5, Find("ScreensManager/Shop/Grid").transform.childCount);
		// Grid children are found by the name ItemNum plus a two-digit index, so the third item is
		// ItemNum03.
		Assert.Equal(new[] { "Tercera", "30", "3" }, Texts("ScreensManager/Shop/Grid/ItemNum03", "ItemText", "goldPrice", "quantity"));

		Click("ButtonSpecialQuests");
		Assert.False(Shown("ScreensManager/Shop"));
		Assert.Equal(new[] { "Segunda", "20", "200", "2", "2D 4h 30m" },
			Texts("ScreensManager/SpecialQuests/Grid/QuestNum02", "Description", "EnergyAmount", "RewardAmount", "Title", "TimeLeft"));
		// Quests 1 and 2 are expected to get different reward sprites, so the sprite follows each
		// quest rather than one shared value.
		Assert.Equal("userInfoCristals", Find("ScreensManager/SpecialQuests/Grid/QuestNum02/RewardSprite").GetComponent<UISprite>().spriteName);
		Assert.Equal("natureRune", Find("ScreensManager/SpecialQuests/Grid/QuestNum02/background").GetComponent<UISprite>().spriteName);
		Assert.Equal("coinsLarge", Find("ScreensManager/SpecialQuests/Grid/QuestNum01/RewardSprite").GetComponent<UISprite>().spriteName);

		// With 2 left, the label shows a bare number rather than the colon form seen earlier.
		timer.timer = 2;
		EngineHost.Step();
		Assert.Equal("2", Text("Timer/Time"));
		// After this run of frames the label is expected to read 0, so the count stops at zero
		// instead of going negative.
		EngineHost.RunFrames(90);
		Assert.Equal("0", Text("Timer/Time"));
	}

	/// <summary>
	/// Current_combat picks the layout. Combat 1 with three enemies expects a three-enemy group
	/// whose A or B variant is not pinned, which is why only the prefix is asserted; combat 4 of 5
	/// expects Boss.
	/// </summary>
	[Theory]
	[InlineData(1, "3Enemies", "rataBajo pezGloboBajo rataBajo")]
	[InlineData(4, "Boss", "pezGloboMedio")]
	public void OldEnemiesManagerShowsOneLayoutAndSkinsItsEnemiesInOrder(int combat, string layout, string skins)
	{
		// Each texture is registered under its own name, so mainTexture.name later tells which
		// skin an enemy received.
		foreach (string texture in new[] { "rataBajo", "pezGloboBajo", "pezGloboMedio" })
			EngineHost.RegisterResource(texture, new Texture2D(1, 1) { name = texture });
		// The combat holds three null entries, matching the three skins expected when combat 1 is
		// current.
		Current_quest.Instance.Quest = new Quest { Id = 0, Num_combats = 5, Combat = new Combat(false, new List<Enemy> { null, null, null }) };
		Current_quest.Instance.Current_combat = combat;
		EngineHost.BuildScene(() =>
		{
			GameObject enemies = Obj("Enemies");
			foreach (string name in layouts)
			{
				GameObject group = Obj(name, enemies);
				// 3EnemiesA gives '3' - '0' = 3, while Boss and 1Enemy hold a single enemy.
				int count = name == "Boss" || name == "1Enemy" ? 1 : name[0] - '0';
				// 3EnemiesA gives 3 + A + Enemy = 3AEnemy, so its children are 3AEnemy3, 3AEnemy2
				// and 3AEnemy1. Boss gives Boss1 and 1Enemy gives 1Enemy1.
				string prefix = name == "Boss" ? "Boss" : name == "1Enemy" ? name : name.Substring(0, 1) + name.Substring(name.Length - 1) + "Enemy";
				// Children are created from the highest index down, so child order is the reverse
				// of name order. The ordering assertion below therefore expects the manager's list
				// in name order, not child order.
				for (int i = count; i >= 1; i--)
					Obj(prefix + i, group).AddComponent<UITexture>();
			}
			Obj("EnemiesManager").AddComponent<EnemiesManagerAntiguo>();
		});
		EngineHost.Step();

		// Exactly one layout may be active: Assert.Single fails if none or several are shown.
		string shown = Assert.Single(layouts, name => Shown("Enemies/" + name));
		Assert.StartsWith(layout, shown);
		// enemyList is a static field read after the scene has run, and each entry's texture name
		// gives its skin in list order.
		Assert.Equal(skins, string.Join(" ", EnemiesManagerAntiguo.enemyList.Select(enemy => enemy.GetComponent<UITexture>().mainTexture.name)));
		Assert.Equal(EnemiesManagerAntiguo.enemyList.Select(enemy => enemy.name).OrderBy(name => name), EnemiesManagerAntiguo.enemyList.Select(enemy => enemy.name));
		Assert.All(EnemiesManagerAntiguo.enemyList, enemy => Assert.Equal(shown, enemy.transform.parent.name));
	}

	/// <summary>
	/// Several scripts share the single Card object and find other objects by tag (Screen,
	/// MainImage, Username) or by name (exp, Evolve, PlaneRune, RoundRune), all built here before
	/// the first Step.
	/// </summary>
	[Fact]
	public void PrototypeCardsAndHelpersFillWhatTheyFindByTagAndName()
	{
		InstallAssets();
		GameObject card = null, spinner = null, retry = null, particle = null;
		PopUpImg popUp = null;
		UITexture image = null;
		EngineHost.BuildScene(() =>
		{
			card = Obj("Card", tag: "Screen");
			Labels(card, "Name", "Health", "Amount");
			Obj("Potion", card).AddComponent<UISprite>();
			Obj("exp").AddComponent<UIProgressBar>();
			Obj("Image", tag: "MainImage").AddComponent<UISprite>();
			Labels(Obj("Evolve"), "CoinsQ", "GemsQ");
			Labels(Obj("PlaneRune"), "Label");
			Labels(Obj("RoundRune"), "Label");
			Obj("Username", tag: "Username").AddComponent<UILabel>();
			card.AddComponent<SellRunemalScreen>().progressBar = 0.4f;
			card.AddComponent<UseItemScreen>();
			EvolutionScreen evolution = card.AddComponent<EvolutionScreen>();
			evolution.imgName = "evolved";
			evolution.goldCost = 250;
			evolution.gemCost = 5;
			CaptureScreen capture = card.AddComponent<CaptureScreen>();
			capture.imgName = "evolved";
			capture.planeRunesLeft = 3;
			capture.roundRunesLeft = 1;
			card.AddComponent<ChangeUsername>();
			card.AddComponent<EnemiesScript>().numEnemies = 3;
			card.AddComponent<TestBundle>();
			popUp = Obj("PopUp").AddComponent<PopUpImg>();
			popUp.gameObject.AddComponent<UISprite>();
			popUp.transform.localPosition = new Vector3(10.8f, -307.24f, 0);
			particle = Obj("Particle");
			clickGO_particles clickable = Obj("Clickable").AddComponent<clickGO_particles>();
			clickable.particula = particle;
			clickable.transform.position = new Vector3(5, 0, 0);
			GameObject waiting = Obj("Waiting", Obj("PopUpRetry"));
			WaitAndRetry waitAndRetry = waiting.AddComponent<WaitAndRetry>();
			// The spinner starts inactive and the retry button active. Right after the build,
			// before any Step, the test expects the reverse.
			waitAndRetry.gameObjectSpriteRotate = spinner = Obj("SpriteRotates", waiting, false);
			waitAndRetry.gameObjectButtonRetry = retry = Obj("ButtonRetry", waiting);
			TestResourceManager test = Obj("TestImage").AddComponent<TestResourceManager>();
			test.testImagen = test.gameObject;
			image = test.gameObject.AddComponent<UITexture>();
			test.testRunemal = 7;
			Obj("Element").AddComponent<Element>().prefab = EngineHost.Prefab("Spark", null);
			// CreateElements keeps prefab in a non-public instance field, so it is set by
			// reflection. If that field were renamed, GetField would return null and SetValue
			// would throw.
			typeof(CreateElements).GetField("prefab", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Obj("Board").AddComponent<CreateElements>(), EngineHost.Prefab("Rune", null));
		});
		Assert.True(spinner.activeSelf);
		Assert.False(retry.activeSelf);
		// These checks run before any Step: the image already has a texture, and File not found is
		// already in the log.
		Assert.NotNull(image.mainTexture);
		Assert.Contains("File not found", EngineHost.LogLines);
		EngineHost.Step();

		Assert.Equal(new[] { "Aldor", "HP - 9999/9999", "9999" }, Texts("Card", "Name", "Health", "Amount"));
		Assert.Equal(0.4f, Find("exp").GetComponent<UIProgressBar>().value);
		Assert.Equal("natureRune", Find("Card/Potion").GetComponent<UISprite>().spriteName);
		Assert.Equal("evolved", Find("Image").GetComponent<UISprite>().spriteName);
		// The gem cost 5 is shown padded to three digits as 005, while 250 already has three
		// digits.
		Assert.Equal(new[] { "250", "005" }, Texts("Evolve", "CoinsQ", "GemsQ"));
		Assert.Equal("20% (3 Left)", Text("PlaneRune/Label"));
		Assert.Equal("80% (1 Left)", Text("RoundRune/Label"));
		Assert.Equal("DemoUser", Text("Username"));
		Assert.Equal(new Vector3(10, 10, -10), Find("Spark(Clone)").transform.position);
		// Exactly 36 such lines are expected, so any change in how often this position is logged
		// breaks the count.
		Assert.Equal(36, EngineHost.LogLines.Count(line => line == "positionsZ: -50"));

		// This script is added after the first Step and is expected to overwrite Card/Name, so the
		// label holds whichever script wrote last.
		card.AddComponent<RunemalSheetScreen>();
		EngineHost.Step();
		Assert.Equal("Samplemon", Text("Card/Name"));

		// The pop-up is marked active before the click. Afterwards its y should move from -307.24
		// to -174.75, and the particle should sit at the clickable's x of 5.
		popUp.activated = true;
		Click("Clickable");
		// Frames run until the retry button appears, at which point the spinner is expected to be
		// hidden.
		Until(() => retry.activeSelf);
		Assert.False(spinner.activeSelf);
		Assert.Equal(-174.75f, popUp.transform.localPosition.y, 2);
		Assert.Equal(5, particle.transform.position.x, 2);
		Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("ERROR"));
	}

	[Fact]
	public void CombatCosmeticsSpawnParticlesThatDestroyThemselvesAndScaleShuriken()
	{
		Current_quest.Instance.Quest = new Quest { Background_quest = Quest.enum_background_quest.FOREST };
		ParticleSystem shuriken = null;
		EngineHost.BuildScene(() =>
		{
			GameObject leaf = EngineHost.Prefab("Leaf", prefab =>
			{
				prefab.AddComponent<ParticleSystem>().duration = 2;
				prefab.AddComponent<AutomaticParticleDestruction>();
			});
			BackgroundParticles background = Obj("Background").AddComponent<BackgroundParticles>();
			background.secondsBetweenBackgroundParticles = 1;
			// All five entries are the same prefab, so whichever one is picked, the clone is named
			// Leaf(Clone) and can be found by name.
			background.prefabs = Enumerable.Repeat(leaf, 5).ToArray();
			EscalarShuriken scale = Obj("Shuriken").AddComponent<EscalarShuriken>();
			// divisorEscala is non-public and set by reflection to 2. The child system's startSize
			// is then expected to read 0.5.
			typeof(EscalarShuriken).GetField("divisorEscala", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(scale, 2f);
			shuriken = Obj("Sparks", scale.gameObject).AddComponent<ParticleSystem>();
		});
		// With one second between spawns, up to 120 frames are allowed for the first clone to
		// appear.
		Until(() => GameObject.Find("Leaf(Clone)") != null, 120);
		GameObject spawned = GameObject.Find("Leaf(Clone)");

		Assert.Equal(0.5f, shuriken.startSize);
		Assert.Equal(-0.2f, spawned.transform.position.x, 3);
		Assert.InRange(spawned.transform.position.y, -0.5f, 0.5f);
		// The spawned system is played once and registered in the pause button's static particle
		// list.
		Assert.Equal(1, spawned.GetComponent<ParticleSystem>().playCount);
		Assert.Contains(spawned, OnClickButtonPauseGame.listGameObjectsParticles);
		// With a 2-second duration, the particle is expected to outlive these 50 frames and be
		// destroyed within 20 more.
		EngineHost.RunFrames(50);
		// Unity's == treats a destroyed object as null, which Assert.NotNull would not do, so the
		// comparison is written out.
		Assert.True(spawned != null);
		Until(() => spawned == null, 20);
	}

	/// <summary>
	/// The tag is set before parenting, and SetActive runs last. An object made under an inactive
	/// parent stays inactive in the hierarchy even when it is active itself.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		GameObject gameObject = new GameObject(name) { tag = tag };
		if (parent != null)
			gameObject.transform.parent = parent.transform;
		gameObject.SetActive(active);
		return gameObject;
	}

	/// <summary>
	/// Each name becomes a child holding a UILabel, which Text later reads by path.
	/// </summary>
	static void Labels(GameObject parent, params string[] names)
	{
		foreach (string name in names)
			Obj(name, parent).AddComponent<UILabel>();
	}

	/// <summary>
	/// Reads path/name for each name in the order given, so asserted arrays line up with the names
	/// passed in.
	/// </summary>
	static string[] Texts(string path, params string[] names) => names.Select(name => Text(path + "/" + name)).ToArray();
}
