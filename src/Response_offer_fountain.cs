/*
 * Applies a fountain offer result. Crystals are set, and the captured runemal is recorded on the
 * screen's manager, logged into the shared dictionary and flagged as new. The tutorial step, a
 * rebuilt team, achievements and the hunter score follow.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Response_offer_fountain{

    public int Crystals
    {
        get;
        set;
    }

    public Response_runemal Captured_runemal
    {
        get;
        set;
    }

    public User.Tutorial_step_enum Tutorial_step
    {
        get;
        set;
    }
    
    public Response_runemal[] Team
    {
        get;
        set;
    }

    public SocialAchievements.RunemalAchievement[] achievements_won 
    {
        get;
        set;
    }

    public void ActualizaDatos()
    {
        Singleton<User>.Instance.Crystals = this.Crystals;

        // Needs a GameObject tagged Screen with a NextStepInventoryAndShopManager component in the
        // scene; without one this line throws.
        GameObject.FindGameObjectWithTag("Screen").GetComponent<NextStepInventoryAndShopManager> ().userRunemalIdCapturedOfferFountain = this.Captured_runemal.User_runemal_id;
        Captured_runemal.login();

        NewRunemalsPlayerPrefs.add(this.Captured_runemal.User_runemal_id);

        Singleton<User>.Instance.Tutorial_step = this.Tutorial_step;

        // The team is rebuilt after the capture, so any team entry with the captured id resolves
        // to the dictionary instance that login just set up.
        Singleton<User>.Instance.Team = new List<Runemal>(Team.Length);

        for (int i = 0; i < this.Team.Length; i++) 
        {
            this.Team[i].login();
            Singleton<User>.Instance.Team.Add(
				Singleton<Runemals>.Instance.Dictionary_runemals[ this.Team[i].User_runemal_id.ToString() ]);
        }

        Array.ForEach(this.achievements_won, 
			achievement_won => Singleton<SocialManager>.Instance.createAchievement( achievement_won ) );

		// The hunter score sent is the count of entries in the runemal dictionary, including the
		// runemal just captured.
		Singleton<SocialManager>.Instance.updateScore(
			SocialScore.RunemalScore.BEST_HUNTER, 
			Singleton<Runemals>.Instance.Dictionary_runemals.Count );
    }



}
