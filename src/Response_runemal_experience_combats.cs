/*
 * Wraps the per-runemal experience results returned after combats.
 */
using UnityEngine;

public class Response_runemal_experience_combats {
	
	public  Response_runemal_experience_combats() {
	}

	public Response_runemal_experience[] Runemals_won_experience;
	
	
}
