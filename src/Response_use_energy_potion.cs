/*
 * Applies an energy potion result by overwriting the user's energy, its timestamp and the object
 * inventory with the server's values.
 */
using UnityEngine;
using System;

public class Response_use_energy_potion{


    public int Energy
    {
        get;
        set;
    }

    public DateTime Time_energy
    {
        get;
        set;
    }


    public Runemals_object[] Objects
    {
        get;
        set;
    }



    public void ActualizaDatos()
    {
        
        Singleton<User>.Instance.Energy = this.Energy;
        Singleton<User>.Instance.Time_Energy = this.Time_energy;
        Singleton<Runemals_objects>.Instance.Array_objects = this.Objects;


    }



}
