// Combat jobs, part 3: next combat, end of quest, the tutorial combats of the first two quests.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class CombatEndTests : GameTest
{
	static Runemal Member(int id) => new Runemal(id, 1, "M", "desc", Element_enum.element.RED, 1, 100, 50, DateTime.UtcNow, 0, new Ability[0], new List<Runemal.enum_type_state>());

	static Response_end_quest EndQuestReply(int tutorialStep, int storyStep) => JsonConvert.DeserializeObject<Response_end_quest>(
		"{\"Zones_unlock\":[{\"Unlocked\":true},{\"Unlocked\":true,\"Has_new\":true}],\"Coins\":40,\"Crystals\":5,\"Objects\":[{\"Type_object\":1,\"Subtype\":1,\"Quantity\":1}],"
		+ "\"User_won_experience\":[{\"Level\":3,\"Max_experience\":300,\"Experience\":250,\"Experience_won\":50,\"Min_experience\":200},{\"Level\":4,\"Max_experience\":400,\"Experience\":300,\"Experience_won\":10,\"Min_experience\":300}],"
		+ "\"Runemals_won_experience_combats\":[{\"Runemals_won_experience\":[{\"Id_user_runemal\":8,\"Alive\":false,\"Won_experience\":[{\"Level\":1,\"Max_experience\":100,\"Experience\":0,\"Experience_won\":10}]}]}],"
		+ "\"Team\":[],\"Can_capture\":true,\"Id_runemal\":4,\"Name\":\"Fenndarell\",\"Element\":1,\"Tutorial_step\":" + tutorialStep + ",\"story_mode_step\":" + storyStep + ",\"achievements_won\":[]}");

	[Fact]
	public void AWonQuestFillsTheRewardsAndStepsALostOneOnlyEndsTheQuest()
	{
		User.Instance.Team = new List<Runemal> { Member(999), Member(8) };
		User.Instance.Story_mode_step = 1;
		Current_quest.Instance.Quest = new Quest { Id = 12 };
		RegenerationHp.Instance.StartedQuest = true;
		Information_turn.Instance.Died_enemies_runemals = true;

		EndQuestReply(1, 5).ActualizaDatos();

		End_quest end = End_quest.Instance;
		Assert.False(RegenerationHp.Instance.StartedQuest);
		Assert.True(Zones.Instance.Array_zones[1].Has_new);
		Assert.Equal(new[] { 8 }, User.Instance.Team.Select(member => member.User_runemal_id));
		Assert.Equal((40, 5, 4, 10), (end.Coins, end.Crystals, end.User_final_level, end.User_final_experience));
		Assert.Equal(100, end.User_final_max_experience);
		Assert.Equal(8, end.Runemals_won_experience_combats[0].Runemals_won_experience[0].Id_user_runemal);
		Assert.Equal((true, 4, "Fenndarell"), (end.Can_capture, end.Id_runemal, end.Name));
		Assert.Equal((User.Tutorial_step_enum.FIRST_COMBAT, 5), (User.Instance.Tutorial_step, User.Instance.Story_mode_step));
		Assert.Equal("1", SecurePlayerPrefs.GetString("questplayed", "password"));

		Information_turn.Instance.Died_enemies_runemals = false;
		end.Coins = 0;
		EndQuestReply(2, 8).ActualizaDatos();
		Assert.Equal((0, User.Tutorial_step_enum.FIRST_COMBAT, 5), (end.Coins, User.Instance.Tutorial_step, User.Instance.Story_mode_step));
		Current_quest.Instance.Quest.Id = 56;
		EndQuestReply(2, 16).ActualizaDatos();
		Assert.Equal((User.Tutorial_step_enum.FIRST_COMBAT, 16), (User.Instance.Tutorial_step, User.Instance.Story_mode_step));
		Assert.Equal("3", SecurePlayerPrefs.GetString("questplayed", "password"));
	}
}
