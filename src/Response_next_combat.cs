/*
 * Sets up the next combat of the current quest. The combat index is copied, and each server enemy
 * becomes an Enemy in order. A new Combat built with the boss flag then replaces the quest's
 * combat.
 */
using UnityEngine;
using System.Collections.Generic;

public class Response_next_combat{


    public Response_combat Combat
    {
        get;
        set;
    }



    public void ActualizaDatos()
    {

        Singleton<Current_quest>.Instance.Current_combat = this.Combat.Current_combat;

        List<Enemy> enemies = new List<Enemy>();
        foreach (Response_enemy re in this.Combat.Enemies)
        {
            enemies.Add(re.createEnemy());
        }

        Singleton<Current_quest>.Instance.Quest.Combat = 
            new Combat(this.Combat.Is_boss, enemies);
    }



}
