/*
 * Forwards a press on this rune to the combat coroutine with the rune's grid coordinates and
 * element.
 */
using UnityEngine;

public class CombatRuneCoords : MonoBehaviour {
        
    public int runeX;
    public int runeY;
	public Element_enum.element runeType;
	public CombatNoPhysics combatNoPhysics;
		
	void OnPress(bool isPressed) {
		if (isPressed) {
			StartCoroutine(combatNoPhysics.clickedRune(runeX, runeY, runeType));
		}
	}
}
