/*
 * Combat data from the server: the combat index, the boss flag and the list of enemies.
 */
using UnityEngine;
using System.Collections.Generic;

public class Response_combat {

	public Response_combat(){}

	public int Current_combat {get;set;}
	public bool Is_boss { get; set; }
	public List<Response_enemy> Enemies { get; set; }

}
