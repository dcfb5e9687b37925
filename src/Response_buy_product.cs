/*
 * Applies a purchase result. ActualizaDatos writes coins, crystals and the object array into the
 * User and Runemals_objects singletons, then passes each won achievement to SocialManager.
 */
using UnityEngine;
using System;

public class Response_buy_product{


    public int coins
    {
        get;
        set;
    }

    public int crystals
    {
        get;
        set;
    }

    public Runemals_object[] objects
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
        Singleton<User>.Instance.Coins = this.coins;
        Singleton<User>.Instance.Crystals = this.crystals;
        Singleton<Runemals_objects>.Instance.Array_objects = this.objects;
        // Array.ForEach throws on a null array, so achievements_won must be set, even when empty.
        Array.ForEach(this.achievements_won, 
			achievement_won => Singleton<SocialManager>.Instance.createAchievement( achievement_won ) );
    }



}
