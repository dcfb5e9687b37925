/*
 * One target of an ability in a turn reply. It holds who was hit, whether it missed, the optional
 * value, the life left afterwards and the state changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Response_target {

	public int Player {get;set;}
	public int Pos_run {get;set;}
	public bool Miss {get;set;}
	public System.Nullable<int> Value {get;set;}
	public int Life_after {get;set;}
	public List<Runemal.enum_type_state> Removed_states;
	public List<Runemal.enum_type_state> Added_states;
	public string todo_contraataque {get;set;}

	public Response_target(){}
}
