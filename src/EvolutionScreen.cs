/*
 * On Start, sets the sprite of the UISprite tagged MainImage to imgName, then writes goldCost and
 * gemCost into the CoinsQ and GemsQ labels found under the Evolve object.
 */
using System;
using UnityEngine;

public class EvolutionScreen : MonoBehaviour
{
    private UISprite img;

    public String imgName;

    private GameObject evolve;

    public int goldCost;

    public int gemCost;

	// Use this for initialization
	void Start ()
	{
	    img = GameObject.FindWithTag("MainImage").GetComponent<UISprite>();
        img.spriteName = imgName;

	    evolve = GameObject.Find("Evolve");

	    UILabel[] lb = evolve.GetComponentsInChildren<UILabel>();

	    for (int i = 0; i < lb.Length; i++)
	    {
	        if (lb[i].gameObject.name == "CoinsQ")
	        {
                lb[i].text = goldCost.ToString();
	        }
	        else if (lb[i].gameObject.name == "GemsQ")
	        {
	            // The format "000" pads to at least three digits, so 7 shows as 007 and 1234 as
	            // 1234.
	            lb[i].text = gemCost.ToString("000");
	        }
	    }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
