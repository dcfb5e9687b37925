// Runemals: edit the team, the information panel and card with their HP refresh, evolve, sell, offer at the fountain.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>A saved player arranged on the server stand-in (past the tutorials unless said) with Shally (id 1, 90 of 100
/// experience) in its team, logged in from its login reply.</summary>
public abstract class PlayerTest : GameTest
{
	/// <summary>
	/// The server-side player of the current test, set by NewPlayer. Changes made to it before
	/// LogIn are what the login reply carries.
	/// </summary>
	protected Player Player;

	/// <summary>
	/// tutorialStep defaults to 4, while the fountain tutorial test passes 3. The player is looked
	/// up by the uuid SavePlayer put in secure prefs.
	/// </summary>
	protected void NewPlayer(int tutorialStep = 4)
	{
		InstallAssets();
		SavePlayer();
		Player = Server.Game.Players[SecurePlayerPrefs.GetString("AuthDataUuid", "password")];
		Player.TutorialStep = tutorialStep;
		// The team gets id 1 rather than the id Own returned, so this relies on that runemal
		// taking id 1.
		Own(1).Exp = 90;
		Player.Team.Add(1);
	}

	/// <summary>A runemal of that species owned out of the team.</summary>
	protected OwnedRunemal Own(int species)
	{
		// NextId++ hands out the current value and then advances it, so runemals get consecutive
		// ids. HP starts full from the species catalogue.
		OwnedRunemal runemal = new OwnedRunemal { Id = Player.NextId++, S = Catalogue.Species[species], Hp = Catalogue.Species[species].Hp };
		Player.Runemals.Add(runemal);
		return runemal;
	}

	/// <summary>The server's reply to a call of this player, read into the game's response type.</summary>
	protected T Reply<T>(string call, JObject request = null)
	{
		request ??= new JObject();
		// Auth is overwritten with the game's own auth data, so every call is made as the
		// logged-in player. Any status but 200 fails the test before the body is read.
		request["Auth"] = JObject.FromObject(Singleton<Server_api>.Instance.auth_data());
		(int status, string body) = Server.Game.Handle(call, request);
		Assert.Equal(200, status);
		return JsonConvert.DeserializeObject<T>(body);
	}

	/// <summary>
	/// The login reply is applied through ActualizaDatos without loading a scene, so any
	/// server-side changes made since then are picked up.
	/// </summary>
	protected void LogIn() => Reply<Response_login>("user").ActualizaDatos();

	protected static Runemal Runemal(int id) => Singleton<Runemals>.Instance.Dictionary_runemals[id.ToString()];

	/// <summary>Time passes for a runemal's HP: its HP was set that many seconds earlier.</summary>
	protected static void Later(Runemal runemal, int seconds) => runemal.Time_hp = runemal.Time_hp.AddSeconds(-seconds);

	/// <summary>Half a second: the list is drawn again 0.2 s after a pick.</summary>
	protected static void Settle() => EngineHost.RunFrames(15);

	/// <summary>Does the action and waits for the screenshot that it writes (the game's Constants fixed its folder at the first test).</summary>
	protected static void Screenshot(string file, Action action)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// The old file is deleted first, so Until waits for the file this action writes rather
		// than a leftover.
		File.Delete(file);
		action();
		Until(() => File.Exists(file));
	}

	/// <summary>Whether the object at the path exists and is active (it may not be drawn yet).</summary>
	protected static bool Visible(string path)
	{
		Transform found = Scenes.Lookup(path);
		// Lookup can give null for a missing path, and activeInHierarchy is false when any parent
		// is inactive.
		return found != null && found.gameObject.activeInHierarchy;
	}

	protected static void ClickWhenShown(string path)
	{
		// Clicking waits until the object is active in the hierarchy, so the click never lands on
		// something still hidden.
		Until(() => Visible(path));
		Click(path);
	}
}

public class RunemalsTests : PlayerTest
{
	const string Screen = "ListOfRunemalsScreen/";

	/// <summary>
	/// NewPlayer leaves slot 1 empty, and the grid lists only runemals outside the team, in
	/// creation order.
	/// </summary>
	[Fact]
	public void AnEmptySlotTakesAPickedRunemalChangeAndClearEditTheTeamAndLeavingSavesIt()
	{
		NewPlayer();
		int fenn = Own(4).Id, keuppi = Own(7).Id;
		LogIn();
		Load("ListOfRunemalsScreen");
		Assert.True(Shown(Screen + "TeamUI/0/1"));
		Assert.True(Shown(Screen + "TeamUI/1/Empty"));
		Assert.Equal(new[] { fenn.ToString(), keuppi.ToString() }, Grid().Select(portrait => portrait.name));

		Click(Screen + "TeamUI/1/Empty");
		Until(() => Visible(Screen + "Cover"));
		// Settle lets the picker's redraw finish before a grid portrait is clicked.
		Settle();
		Click(Screen + "PanelGridPortraitRunemals/Panel/ScrollView/Grid/" + fenn + "/Portrait");
		Until(() => Visible(Screen + "TeamUI/1/" + fenn));
		// Fenn joins slot 1 and leaves the grid.
		Assert.Equal(new[] { 1, fenn }, Singleton<User>.Instance.Team.Select(runemal => runemal.User_runemal_id));
		Assert.Equal(new[] { keuppi.ToString() }, Grid().Select(portrait => portrait.name));

		// Change in slot 0 swaps in Keuppi, and Clear in slot 1 empties that slot, leaving Keuppi
		// alone in the team.
		Click(Screen + "TeamUI/0/1/Portrait");
		ClickWhenShown(Screen + "RunemalInformation/ButtonChange");
		Until(() => !Visible(Screen + "RunemalInformation"));
		Settle();
		Click(Screen + "PanelGridPortraitRunemals/Panel/ScrollView/Grid/" + keuppi + "/Portrait");
		Until(() => Visible(Screen + "TeamUI/0/" + keuppi));
		Click(Screen + "TeamUI/1/" + fenn + "/Portrait");
		ClickWhenShown(Screen + "RunemalInformation/ButtonClear");
		Until(() => Visible(Screen + "TeamUI/1/Empty"));
		Assert.False(Shown(Screen + "RunemalInformation"));
		Assert.Equal(new[] { keuppi }, Singleton<User>.Instance.Team.Select(runemal => runemal.User_runemal_id));

		// Leaving through Back is what saves the team on the server, which Player.Team then shows.
		Click(Screen + "ButtonBack");
		Until(() => Application.loadedLevelName == "Map");
		Assert.Equal(new[] { keuppi }, Player.Team);
	}

	[Fact]
	public void TheOnlyRunemalCannotBeSoldAndAnEmptySlotOffersTheFountain()
	{
		NewPlayer();
		LogIn();
		ShowCard(0, 1);
		// With a single runemal, Sell is disabled, and clicking it anyway opens no confirm pop-up.
		Assert.True(Find(Screen + "RunemalInformationCard/Sell/1").GetComponent<SetEnabledButton>().disabled);
		Click(Screen + "RunemalInformationCard/Sell/1");
		Click(Screen + "RunemalInformationCard/ButtonClose");
		ClickWhenShown(Screen + "RunemalInformation/ButtonClose");
		Until(() => !Visible(Screen + "RunemalInformation"));
		Assert.False(Shown(Screen + "PopUps/PopUpToConfirmSell"));
		// With only one runemal, the empty slot leads to the not_enough_runemals pop-up, whose
		// button loads the fountain.
		Click(Screen + "TeamUI/1/Empty");
		Until(() => Visible(Screen + "PopUps/PopUpToConfirmLoadLevel"));
		Assert.Equal(Locale("not_enough_runemals"), Text(Screen + "PopUps/PopUpToConfirmLoadLevel/Label"));
		Click(Screen + "PopUps/PopUpToConfirmLoadLevel/ButtonLoadLevel");
		Until(() => Visible("Fountain/Panel"));
	}

	[Fact]
	public void TheInformationPanelAndCardShowARunemalAndRefreshItsHpWhileShown()
	{
		NewPlayer();
		// Shally starts dead with a fresh stamp. The other runemal is opened first from the grid
		// to check that the panel shows whichever was picked.
		Player.Runemals[0].Hp = 0;
		int other = Own(7).Id;
		LogIn();
		Runemal shally = Runemal(1);
		Load("ListOfRunemalsScreen");
		ClickWhenShown(Screen + "PanelGridPortraitRunemals/Panel/ScrollView/Grid/" + other + "/Portrait");
		Until(() => Visible(Screen + "RunemalInformation"));
		Assert.Equal(Runemal(other).Name, Text(Screen + "RunemalInformation/Name"));
		Click(Screen + "RunemalInformation/ButtonClose");
		Until(() => !Visible(Screen + "RunemalInformation"));
		Click(Screen + "TeamUI/0/1/Portrait");
		Until(() => Visible(Screen + "RunemalInformation"));
		Assert.Equal(new[] { "Shally", "1" }, new[] { Text(Screen + "RunemalInformation/Name"), Text(Screen + "RunemalInformation/Level") });
		// 90 of 100 experience gives 0.9. For the dead Shally, Resurrect is fully opaque and the
		// heal potion is dimmed to 0.5.
		Assert.Equal(0.9f, Find(Screen + "RunemalInformation/ExpBar").GetComponent<UIProgressBar>().value);
		Assert.Equal("0:10", Text(Screen + "RunemalInformation/TimeToResurrect/Label"));
		Assert.Equal(1f, Find(Screen + "RunemalInformation/ButtonResurrect").GetComponent<UISprite>().alpha);
		Assert.Equal(0.5f, Find(Screen + "RunemalInformation/ButtonHealPotion").GetComponent<UISprite>().alpha);

		// After 60 s, the open panel refreshes to 0:09. Once it closes, another 60 s moves only
		// the team label to 0:08, while the hidden panel keeps 0:09.
		Later(shally, 60);
		Until(() => Text(Screen + "RunemalInformation/TimeToResurrect/Label") == "0:09", 40);
		Click(Screen + "RunemalInformation/ButtonClose");
		Until(() => !Visible(Screen + "RunemalInformation"));
		Later(shally, 60);
		Until(() => Text(Screen + "TeamUI/0/1/LabelTimeToResurrect/Label") == "0:08", 40);
		Assert.Equal("0:09", Text(Screen + "RunemalInformation/TimeToResurrect/Label"));

		Click(Screen + "TeamUI/0/1/Portrait");
		ClickWhenShown(Screen + "RunemalInformation/ButtonCard");
		Until(() => Visible(Screen + "RunemalInformationCard"));
		Assert.False(Shown(Screen + "RunemalInformation"));
		// The card reads 0/170 and hides the third ability slot. Sell is enabled because two
		// runemals are owned, and Evolve is disabled at this level.
		Assert.Equal("0/170", Text(Screen + "RunemalInformationCard/Hp"));
		Assert.Equal(new[] { Locale("abi_ability_ofe_zarpazo").ToUpper(), "60", "10" }, new[] { "Name", "ability1value", "Energy/Quantity" }.Select(part => Text(Screen + "RunemalInformationCard/Ability0/" + part)));
		Assert.False(Shown(Screen + "RunemalInformationCard/Ability2"));
		Assert.False(Find(Screen + "RunemalInformationCard/Sell/1").GetComponent<SetEnabledButton>().disabled);
		Assert.True(Find(Screen + "RunemalInformationCard/Evolve/1").GetComponent<SetEnabledButton>().disabled);
		// 60 + 60 + 590 = 710 s since death is 110 s into the refill: 110 × 170 / 1800 ≈ 10.4, so
		// 10/170.
		Later(shally, 590);
		Until(() => Text(Screen + "RunemalInformationCard/Hp") == "10/170", 40);
	}

	[Fact]
	public void EvolvingTakesTheCoinsAndPutsTheEvolvedRunemalInItsTeamSlot()
	{
		NewPlayer();
		// Level 30 makes Evolve available, and 600 coins less the 500 price leave 100.
		Player.Runemals[0].Level = 30;
		Player.Coins = 600;
		LogIn();
		ShowCard(0, 1);
		Assert.False(Find(Screen + "RunemalInformationCard/Evolve/1").GetComponent<SetEnabledButton>().disabled);
		Click(Screen + "RunemalInformationCard/Evolve/1");
		Until(() => Visible(Screen + "PopUps/PopUpToConfirmEvolve"));
		Assert.Equal(Locale("evolve").Replace("[name]", "Shally").Replace("[price]", "500"), Text(Screen + "PopUps/PopUpToConfirmEvolve/Label"));
		Assert.DoesNotContain("[", Text(Screen + "PopUps/PopUpToConfirmEvolve/Label"));
		// The confirm writes a screenshot, and Screenshot waits for that file before the labels
		// are read.
		Screenshot(Constants.SCREENSHOT_EVOLVE_FILE, () => Click(Screen + "PopUps/PopUpToConfirmEvolve/ButtonConfirm/Background"));
		Assert.Equal(Locale("evolved").Replace("[name]", "Shally").Replace("[name2]", "Shallazard"), Text(Screen + "PopUps/ConfirmedEvolution/Label"));
		Assert.Equal(100, Singleton<User>.Instance.Coins);
		Assert.Equal("Shallazard", Singleton<User>.Instance.Team[0].Name);
		Assert.True(NewRunemalsPlayerPrefs.isNew(1));

		ClickWhenShown(Screen + "PopUps/ConfirmedEvolution/ButtonContinue");
		Until(() => !Visible(Screen + "PopUps/ConfirmedEvolution"));
		// The evolved runemal keeps id 1 and its team slot, its level restarts at 1, and it is
		// marked new.
		Assert.Equal(new[] { "Shallazard", Locale("button_20") + " 1" }, new[] { Text(Screen + "RunemalInformationCard/Name"), Text(Screen + "RunemalInformationCard/Level") });
		Click(Screen + "RunemalInformationCard/ButtonClose");
		Until(() => Visible(Screen + "RunemalInformation"));
		Assert.Equal("1", Text(Screen + "TeamUI/0/1/SpriteLevel/Label"));
	}

	[Fact]
	public void ADeadRunemalOrTooFewCoinsDoNotEvolve()
	{
		NewPlayer();
		Player.Runemals[0].Level = 30;
		// Fenn is level 30 but dead, so its Evolve leads to the dead-runemal pop-up instead of the
		// price confirm.
		OwnedRunemal dead = Own(4);
		dead.Level = 30;
		dead.Hp = 0;
		Player.Team.Add(dead.Id);
		LogIn();
		ShowCard(1, dead.Id);
		Click(Screen + "RunemalInformationCard/Evolve/" + dead.Id);
		Until(() => Visible(Screen + "PopUps/PopUpEvolveDeadRunemal"));
		Assert.Equal(Locale("evolving_dead_runemal").Replace("[name]", "Fenndarell"), Text(Screen + "PopUps/PopUpEvolveDeadRunemal/Label"));

		Click(Screen + "PopUps/PopUpEvolveDeadRunemal/ButtonCancel");
		Click(Screen + "RunemalInformationCard/ButtonClose");
		ClickWhenShown(Screen + "RunemalInformation/ButtonClose");
		Until(() => !Visible(Screen + "RunemalInformation"));
		// Shally at level 30 reaches the confirm, but a new player's 100 coins (shown by the
		// selling test's 100 + 50 = 150) fall short of 500. The shop pop-up follows and opens on
		// the coins group.
		ShowCard(0, 1);
		Click(Screen + "RunemalInformationCard/Evolve/1");
		ClickWhenShown(Screen + "PopUps/PopUpToConfirmEvolve/ButtonConfirm/Background");
		Until(() => Visible(Screen + "PopUps/PopUpToConfirmShop"));
		Assert.Equal(Locale("not_have_enough").Replace("[currency]", Locale("coins").ToLower()), Text(Screen + "PopUps/PopUpToConfirmShop/Label"));
		Click(Screen + "PopUps/PopUpToConfirmShop/ButtonConfirm/Background");
		Until(() => Visible(Screen + "PopUps/GroupOfShopItem"));
		Assert.Equal(Locale("coins"), Find(Screen + "PopUps/GroupOfShopItem/ScrollViewGroupOfShopItem/Grid").transform.GetChild(0).Find("NameLabel").GetComponent<UILabel>().text);
		// The failed evolve leaves the runemal unchanged.
		Assert.Equal("Shally", Runemal(1).Name);
	}

	[Fact]
	public void SellingGivesTheCoinsAndTakesTheRunemalOutOfTheTeamAndTheList()
	{
		NewPlayer();
		int fenn = Own(4).Id;
		Player.Team.Add(fenn);
		LogIn();
		ShowCard(1, fenn);
		Click(Screen + "RunemalInformationCard/Sell/" + fenn);
		Until(() => Visible(Screen + "PopUps/PopUpToConfirmSell"));
		// The price of 50 raises the coins from 100 to 150, also shown in the header. The slot
		// empties and the card closes.
		Assert.Equal(Locale("sell").Replace("[name]", "Fenndarell").Replace("[price]", "50"), Text(Screen + "PopUps/PopUpToConfirmSell/Label"));
		Click(Screen + "PopUps/PopUpToConfirmSell/ButtonConfirm/Background");
		Until(() => Visible(Screen + "TeamUI/1/Empty"));
		Assert.Equal(150, Singleton<User>.Instance.Coins);
		Assert.False(Singleton<Runemals>.Instance.Dictionary_runemals.ContainsKey(fenn.ToString()));
		Assert.Equal(new[] { 1 }, Singleton<User>.Instance.Team.Select(runemal => runemal.User_runemal_id));
		Assert.False(Shown(Screen + "RunemalInformationCard"));
		Assert.True(Shown(Screen + "ButtonBack"));
		Assert.Equal("150", Text(Screen + "UserInformation/Coins"));
	}

	[Fact]
	public void AnOfferAtTheFountainCostsCrystalsAndShowsTheNewRunemalsCard()
	{
		NewPlayer();
		LogIn();
		Load("Fountain");
		// The offer costs 20 crystals, and 80 remain afterwards, so the player held 100 before.
		Assert.Equal("20", Text("Fountain/Panel/ButtonOffer/Cost"));
		Click("Fountain/Panel/ButtonOffer");
		Until(() => Visible("Fountain/PopUps/PopUpToConfirmOffer"));
		Assert.Equal(Locale("offer").Replace("[cost]", "20"), Text("Fountain/PopUps/PopUpToConfirmOffer/Label"));
		Screenshot(Constants.SCREENSHOT_FOUNTAIN_FILE, () => Click("Fountain/PopUps/PopUpToConfirmOffer/ButtonConfirm/Background"));
		// The server appends the new runemal, so the last entry of Player.Runemals is the offered
		// one.
		Runemal offered = Runemal(Player.Runemals.Last().Id);
		Assert.Equal(Locale("captured").Replace("[name]", offered.Name), Text("Fountain/PopUps/ConfirmedEvolution/Label"));
		Assert.Equal(80, Singleton<User>.Instance.Crystals);
		Assert.True(NewRunemalsPlayerPrefs.isNew(offered.User_runemal_id));

		ClickWhenShown("Fountain/PopUps/ConfirmedEvolution/ButtonContinue");
		Until(() => Visible("Fountain/RunemalInformationCard"));
		Assert.Equal(offered.Name, Text("Fountain/RunemalInformationCard/Name"));
	}

	[Fact]
	public void TheFirstOfferIsFreeInTheTutorialAndWithoutCrystalsTheShopIsOffered()
	{
		// At tutorial step 3 with no crystals on the server, the tutorial text goes from 39 to 40
		// and the label then reads 20. The offer goes through without a confirm pop-up, adding a
		// second runemal.
		NewPlayer(3);
		Player.Crystals = 0;
		LogIn();
		Load("Fountain");
		Assert.Equal(Locale("tutorial_39"), Text("Fountain/Tutorial/Text/Label"));
		Click("Fountain/Tutorial/Text");
		Assert.Equal(Locale("tutorial_40"), Text("Fountain/Tutorial/Text/Label"));
		Until(() => Text("Fountain/UserInformation/Crystals") == "20");
		Click("Fountain/Panel/ButtonOffer");
		Until(() => Visible("Fountain/PopUps/ConfirmedEvolution"));
		Assert.False(Shown("Fountain/Tutorial/Text"));
		Assert.Equal(2, Player.Runemals.Count);
		ClickWhenShown("Fountain/PopUps/ConfirmedEvolution/ButtonContinue");
		Until(() => Visible("Fountain/Tutorial/CardText"));
		Assert.Equal(Locale("tutorial_41"), Text("Fountain/Tutorial/CardText/Label"));
		Click("Fountain/Tutorial/CardText");
		Assert.False(Shown("Fountain/Tutorial/CardText"));

		// Logging in again applies the server's FIRST_OFFER_DONE step, and the next offer now
		// falls short and opens the shop pop-up.
		LogIn();
		Assert.Equal(User.Tutorial_step_enum.FIRST_OFFER_DONE, Singleton<User>.Instance.Tutorial_step);
		Load("Fountain");
		Click("Fountain/Panel/ButtonOffer");
		Until(() => Visible("Fountain/PopUps/PopUpToConfirmShop"));
		Assert.Equal(Locale("not_have_enough").Replace("[currency]", Locale("crystals").ToLower()), Text("Fountain/PopUps/PopUpToConfirmShop/Label"));
		Click("Fountain/PopUps/PopUpToConfirmShop/ButtonConfirm/Background");
		Until(() => Visible("Fountain/PopUps/GroupOfShopItem"));
	}

	[Fact]
	public void NewMarksOfSeveralRunemalsKeepEachIdWhole()
	{
		foreach (int id in new[] { 12, 7, 40 })
			NewRunemalsPlayerPrefs.add(id);
		NewRunemalsPlayerPrefs.delete(12);
		NewRunemalsPlayerPrefs.add(41);
		NewRunemalsPlayerPrefs.delete(40);
		NewRunemalsPlayerPrefs.add(5);
		// 12 and 40 were deleted. 741 and 415 could be formed from the neighbouring ids 7, 41 and
		// 5, so they must read as not new, which shows each id is matched whole.
		Assert.Equal(new[] { 7, 41, 5 }, new[] { 12, 7, 40, 41, 5, 741, 415 }.Where(NewRunemalsPlayerPrefs.isNew));
	}

	/// <summary>The list screen with the card of the runemal in that team slot, opened from its information panel.</summary>
	void ShowCard(int slot, int id)
	{
		// The list screen is loaded only when it is not already current, so ShowCard can be called
		// again within a test, as the failed-evolve test does.
		if (Application.loadedLevelName != "ListOfRunemalsScreen")
			Load("ListOfRunemalsScreen");
		ClickWhenShown(Screen + "TeamUI/" + slot + "/" + id + "/Portrait");
		ClickWhenShown(Screen + "RunemalInformation/ButtonCard");
		Until(() => Visible(Screen + "RunemalInformationCard"));
	}

	static Transform[] Grid()
	{
		Transform grid = Find(Screen + "PanelGridPortraitRunemals/Panel/ScrollView/Grid").transform;
		// Inactive children are skipped, and the rest keep their child order.
		return Enumerable.Range(0, grid.childCount).Select(grid.GetChild).Where(child => child.gameObject.activeSelf).ToArray();
	}
}
