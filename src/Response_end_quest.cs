/*Contiene informacion sobre el fin de una mision*/
public class Response_end_quest {

	public Response_end_quest(){}

	/*Si el jugador ha ganado la mision estas zonas se desbloquean */
	public Zone[] Zones_unlock;
	
	/*Monedas ganadas*/
	public int Coins { get; set; }

	/*Cristales ganados*/
	public int Crystals { get; set; }

	/*Items ganados por ganar la mision*/
	public Runemals_object_end_quest[] Objects { get;set;}

	/*Experiencia ganada por el usuario y su nivel actual*/
	public Response_experience[] User_won_experience { get; set;}

	/*Experiencia ganada por los runemales y el número de combates ganados*/
	public Response_runemal_experience_combats[] Runemals_won_experience_combats { get; set;}

	/*Equipo */
	public Response_runemal[] Team { get; set; }
	
	/*Si la mision tiene posiblidad de capturar runemal*/
	public bool Can_capture { get; set; }

	/*ID del runemal capturable*/
	public int Id_runemal { get; set; }

	/*Nombre del runemal capturable*/
	public string Name { get; set; }

	/*Elemento del runemal capturable*/
	public Element_enum.element Element { get; set; }

	/*Probabilidad de captura de runa normal de 0-10000*/
	public int Regular_rune_probability { get; set; }

	/*Probabilidad de captura de runa especial de 0-10000*/
	public int Special_rune_probability { get; set; }

	/*Paso del tutorial si lo ha superado*/
	public User.Tutorial_step_enum Tutorial_step { get; set; }

	/*Paso del modo historia*/
	public int story_mode_step { get; set; }

    /*Nos indica si tenemos o no ganar en modo historia*/
    public bool Sa { get; set; }

    /*Logros desbloqueados*/
    public SocialAchievements.RunemalAchievement[] achievements_won{ get; set; }

    /*Actualiza los datos en el juego*/
    public void ActualizaDatos()
	{
		// Marks the quest as over before anything else is applied.
		Singleton<RegenerationHp> .Instance.StartedQuest = false;
		Singleton<Zones>.Instance.Array_zones = Zones_unlock;
		// Only while the tutorial step is still the default: the placeholder runemal with id 999
		// is dropped from the dictionary and the team.
		if (Singleton<User>.Instance.Tutorial_step == default(User.Tutorial_step_enum)) {
			Singleton<Runemals>.Instance.Dictionary_runemals.Remove ("999");
			Singleton<User>.Instance.Team.RemoveAll (x => x.User_runemal_id == 999);
		}
		if(Singleton<User>.Instance.Tutorial_step == User.Tutorial_step_enum.FIRST_COMBAT) {
			TutorialPlayerPrefs.setNewZone(1);
		}
		// Rewards, experience and capture data are applied only when the enemies died, which means
		// the quest was won.
		if (Singleton<Information_turn>.Instance.Died_enemies_runemals) {
			Singleton<End_quest>.Instance.Coins = Coins;
			Singleton<End_quest>.Instance.Crystals = Crystals;
			Singleton<End_quest>.Instance.Objects = Objects;
			 // Translate data from server to client
			Singleton<End_quest>.Instance.User_won_experience = new Response_experience[User_won_experience.Length];
            int sumWonExp = 0;
			for (int x = 0; x < User_won_experience.Length; x++) {
				Singleton<End_quest>.Instance.User_won_experience [x] = translate_experience_from_server (User_won_experience [x]);
                sumWonExp += User_won_experience[x].Experience_won;
            }
            Singleton<ShareManager>.Instance.QuestXP = sumWonExp;
            // Final level and experience come from the last entry; an empty User_won_experience
            // array throws here.
            Singleton<End_quest>.Instance.User_final_level = Singleton<End_quest>.Instance.User_won_experience [User_won_experience.Length - 1].Level;
			Singleton<End_quest>.Instance.User_final_experience = Singleton<End_quest>.Instance.User_won_experience [User_won_experience.Length - 1].Experience_won;
			Singleton<End_quest>.Instance.User_final_max_experience = Singleton<End_quest>.Instance.User_won_experience [User_won_experience.Length - 1].Max_experience;
			Singleton<End_quest>.Instance.Runemals_won_experience_combats = new Response_runemal_experience_combats[Runemals_won_experience_combats.Length];
			for (int x = 0; x < Runemals_won_experience_combats.Length; x++) {
				Singleton<End_quest>.Instance.Runemals_won_experience_combats [x] = new Response_runemal_experience_combats ();
				// Sized to the team, not to the reply, so entries are placed by team position and
				// positions with no matching id stay null.
				Singleton<End_quest> .Instance.Runemals_won_experience_combats[x].Runemals_won_experience = new Response_runemal_experience[Singleton<User>.Instance.Team.Count];
				for (int y = 0; y < Runemals_won_experience_combats [x].Runemals_won_experience.Length; y++) {
					int pos = -1;
					// Search for position on team (translate from id to position)
					for (int z = 0; z < Singleton<User>.Instance.Team.Count; z++) {
						// Maps the server's runemal id to its team slot; an id not on the team is
						// skipped.
						if (Singleton<User>.Instance.Team [z].User_runemal_id == Runemals_won_experience_combats [x].Runemals_won_experience [y].Id_user_runemal) {
							pos = z;
							Singleton<End_quest>.Instance.Runemals_won_experience_combats [x].Runemals_won_experience [pos] = new Response_runemal_experience ();
							Singleton<End_quest>.Instance.Runemals_won_experience_combats [x].Runemals_won_experience [pos].Id_user_runemal = Runemals_won_experience_combats [x].Runemals_won_experience [y].Id_user_runemal;
							Singleton<End_quest>.Instance.Runemals_won_experience_combats [x].Runemals_won_experience [pos].Alive = Runemals_won_experience_combats [x].Runemals_won_experience [y].Alive;
							Singleton<End_quest>.Instance.Runemals_won_experience_combats [x].Runemals_won_experience [pos].Won_experience = new Response_experience[Runemals_won_experience_combats [x].Runemals_won_experience [y].Won_experience.Length];
							for (int w = 0; w < Runemals_won_experience_combats [x].Runemals_won_experience [y].Won_experience.Length; w++) {
								Singleton<End_quest>.Instance.Runemals_won_experience_combats [x].Runemals_won_experience [pos].Won_experience [w] = translate_experience_from_server (Runemals_won_experience_combats [x].Runemals_won_experience [y].Won_experience [w]);
							}
						}
					}
				}
			}
            Singleton<End_quest>.Instance.Team = this.Team;
			Singleton<End_quest>.Instance.Can_capture = Can_capture;
			Singleton<End_quest>.Instance.Id_runemal = Id_runemal;
			Singleton<End_quest>.Instance.Name = Name;
			Singleton<End_quest>.Instance.Element = Element;
			Singleton<End_quest>.Instance.Regular_rune_probability = Regular_rune_probability;
			Singleton<End_quest>.Instance.Special_rune_probability = Special_rune_probability;
			Singleton<User>.Instance.Tutorial_step = Tutorial_step;
			Singleton<User>.Instance.Story_mode_step = story_mode_step;	
            Singleton<SocialManager>.Instance.updateScore(SocialScore.RunemalScore.BEST_TRAINERS, Singleton<End_quest>.Instance.User_final_experience);
        }
        else if (Singleton<Current_quest>.Instance.Quest.Id == 56)
        {
            Singleton<User>.Instance.Story_mode_step = story_mode_step;
        }

        Singleton<End_quest>.Instance.Sa = Sa;
        foreach (SocialAchievements.RunemalAchievement achievement in this.achievements_won)
        {
            Singleton<SocialManager>.Instance.createAchievement(achievement);
        }
        int val = 0;
        // The counter of quests played is stored as text; a missing or unreadable value starts
        // from zero, so the first quest counts as 1.
        if (int.TryParse(SecurePlayerPrefs.GetString("questplayed", "password"), out val))
        {
            val++;
        }
        else
        {
            UnityEngine.Debug.Log("First quest played");
            val++;
        }
        SecurePlayerPrefs.SetString("questplayed", val.ToString(), "password");
        Singleton<SocialManager>.Instance.updateScore(SocialScore.RunemalScore.MOST_DEDICATED, val);
    }

	/// <summary>
	/// Rebases server totals to the level's minimum, e.g. min 100, max 300, exp 150, won 20 gives
	/// max 200, exp 50, won 70.
	/// </summary>
	private Response_experience translate_experience_from_server(Response_experience response_experience_from_server)
	{
		int min_experience = response_experience_from_server.Min_experience;
		Response_experience response_experience = new Response_experience();
		response_experience.Level = response_experience_from_server.Level;
		response_experience.Max_experience = response_experience_from_server.Max_experience - min_experience;
		response_experience.Experience = response_experience_from_server.Experience - min_experience;
		// Experience_won here holds the total after the quest, not the gain, which is why the
		// final experience above is read from it.
		response_experience.Experience_won = response_experience.Experience + response_experience_from_server.Experience_won;
		return response_experience;
	}
}
