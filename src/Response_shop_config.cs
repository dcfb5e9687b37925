/*
 * Loads the shop configuration: currency sprite names go to Currencies_sprites, and the item
 * groups replace the Shop singleton's array.
 */
using UnityEngine;
using System;

public class Response_shop_config{

    public string[] Sprites_currencies
    {
        get;
        set;
    }


    public Group_of_shop_items[] Group_of_shop_items
    {
        get;
        set;
    }



    public void ActualizaDatos()
    {

        Singleton<Currencies_sprites>.Instance.Array = this.Sprites_currencies;

        Singleton<Shop>.Instance.Array_shop = this.Group_of_shop_items;


    }



}
