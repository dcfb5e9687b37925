public class Response_capture_runemal {

	public Response_capture_runemal(){}

	/*True si ha capturado el runemal false en caso contrario*/
	public bool Captured { get; set; }

	/*Runemal capturado*/
	public Response_runemal Captured_runemal { get; set; }

	/*Objetos del usuario tras la captura*/
	public Runemals_object[] objects { get; set; }

	/*Paso del tutorial si lo ha superado*/
	public User.Tutorial_step_enum Tutorial_step { get; set; }

	/*Enseña el equipo*/
	public Response_runemal[] Team { get; set;}

    /*Logros desbloqueados por la captura*/
    public SocialAchievements.RunemalAchievement[] achievements_won { get; set; }

    /*Actualiza los datos en el juego*/
    public void ActualizaDatos()
    {
        // Captured and objects are applied even when the capture fails.
        Singleton<Capture_runemal>.Instance.Captured = Captured;
        Singleton<Runemals_objects>.Instance.Array_objects = this.objects;
        if (Captured)
        {
            // Registers the new runemal before its id is used, so the dictionary count below
            // already includes it.
            Captured_runemal.login();
            Singleton<Capture_runemal>.Instance.User_runemal_id = Captured_runemal.User_runemal_id;
            NewRunemalsPlayerPrefs.add(Captured_runemal.User_runemal_id);
            Singleton<SocialManager>.Instance.updateScore(SocialScore.RunemalScore.BEST_HUNTER, Singleton<Runemals>.Instance.Dictionary_runemals.Count);
        }
        Singleton<User>.Instance.Tutorial_step = Tutorial_step;
        // The team is rebuilt from the reply; each id must exist in the dictionary after login(),
        // or the lookup throws.
        Singleton<User>.Instance.Team = new System.Collections.Generic.List<Runemal>();
        for (int i = 0; i < Team.Length; i++)
        {
            Team[i].login();
            Singleton<User>.Instance.Team.Add(Singleton<Runemals>.Instance.Dictionary_runemals[Team[i].User_runemal_id.ToString()]);
        }
        // A null achievements array would throw here, so the server must send an empty array.
        foreach(SocialAchievements.RunemalAchievement achievement in this.achievements_won)
        {
            Singleton<SocialManager>.Instance.createAchievement(achievement);
        }
    }
}
