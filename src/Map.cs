/*
 * Builds the world map screen in Awake. It parses this GameObject's name as a world index to pick
 * the background, zone and flag textures, and renames each zone child to its 1-based number.
 * Locked zones are greyed out, or hidden for the boat, and have no flag. Zones with new content
 * show an exclamation mark. When TutorialPlayerPrefs reports a newly unlocked zone, that zone
 * stays greyed and a full-colour copy is laid over it. A coroutine fades the copy in and then
 * shows the zone's flag.
 */
using UnityEngine;
using System.Collections;

public class Map : MonoBehaviour
{
	public UITexture textureBackground;
	public Transform transformZones;
	public Shader greyShaderZone;
	
	private UITexture textureZoneAnimation;
	private GameObject gameObjectFlagAnimation;
	private GameObject gameObjectExclamationAnimation;
	
	//path where find textures
	private static readonly string root = "map/";
	//names of background textures according to index of worlds map
	private static readonly string[] texturesNamesBackgrounds = 
	{
		"world_01_background.bytes"
	};
	
	//names of zones textures according to index of worlds map
	private static readonly string[] texturesNamesZones0 = 
	{
		"world_01_beach.bytes",
		"world_01_forest.bytes",
		"world_01_volcano.bytes",
		"world_01_mountain.bytes",
		"world_01_swamp.bytes",
		"world_01_ship.bytes"
	};
	/// <summary>
	/// Indexed by world and then by zone child position. Only world 0 has entries.
	/// </summary>
	private static readonly string[][] texturesNamesZones = 
	{
		texturesNamesZones0
	};
	
	//names of flag textures according to index of worlds map
	private static readonly string[] texturesNamesFlags0 = 
	{
		"flag_water.bytes",
		"flag_nature.bytes",
		"flag_fire.bytes",
		"flag_light.bytes",
		"flag_dark.bytes",
		"flag_boat.bytes"
	};
	private static readonly string[][] texturesNamesFlags = 
	{
		texturesNamesFlags0
	};
	
	//name of texture Exclamation
	private static readonly string textureNameExclamation = "flag_exclamation.bytes";
	
	private int newZone = -1;
	/// <summary>
	/// Holds one world's zone textures. They are always stored at index 0, whatever the parsed
	/// world index is.
	/// </summary>
	private UITexture[][] texturesZones = new UITexture[1][]; //[world][zones]
	
	void Awake ()
	{
		// Reading the value also resets it, so the unlock animation plays only once.
		newZone = TutorialPlayerPrefs.getNewZone();
		
		//set background texture
		Singleton<ResourceManager>.Instance.setImage(textureBackground, root + texturesNamesBackgrounds[int.Parse(name)]);
		
		texturesZones[0] = new UITexture[transformZones.childCount];
		for(int i=0 ; i<transformZones.childCount ; i++)
		{
			Transform transformZone = transformZones.GetChild(i);
			// Zone numbers start at 1. OnClickZoneButton parses this parent name to tell the
			// server which zone was chosen.
			transformZone.name = (i+1).ToString();
			UITexture textureZone = transformZone.FindChild("Texture").GetComponent<UITexture>();
			if(textureZone != null)
			{
				texturesZones[0][i] = textureZone;
				//set zone texture
				Singleton<ResourceManager>.Instance.setImage(textureZone, root + texturesNamesZones[int.Parse(name)][i]);
			}
			
			UITexture textureFlag = transformZone.FindChild("Button").GetComponent<UITexture>();
			//set flag texture
			if(textureFlag != null)
				Singleton<ResourceManager>.Instance.setImage(textureFlag, root + texturesNamesFlags[int.Parse(name)][i]);
			
			UITexture textureExclamation = transformZone.FindChild("AnimationExistNewQuest").GetComponent<UITexture>();
			//set exclamation texture
			if(textureExclamation != null)
				Singleton<ResourceManager>.Instance.setImage(textureExclamation, root + textureNameExclamation);
			
			if(newZone == i)//clone zone to show animation
			{
				GameObject gameObjectZone = NGUITools.AddChild(transformZone.gameObject);
				gameObjectZone.name = "TextureZoneAnimation";
				textureZoneAnimation = gameObjectZone.AddComponent<UITexture>();
				Singleton<ResourceManager>.Instance.setImage(textureZoneAnimation, root + texturesNamesZones[0][i]);
				textureZoneAnimation.width = texturesZones[0][i].width;
				textureZoneAnimation.height = texturesZones[0][i].height;
				textureZoneAnimation.alpha = 0;
				// The copy draws one depth above the original, and the original moves one below,
				// so the fading copy covers the greyed zone.
				textureZoneAnimation.depth = texturesZones[0][i].depth + 1;
				texturesZones[0][i].depth--;
				
				gameObjectFlagAnimation = textureFlag.gameObject;
				gameObjectExclamationAnimation = textureExclamation.gameObject;
				// The boat zone is hidden through alpha instead of being greyed out.
				if(i == 5)//boat
				{
					textureZone.alpha = 0;
				}
				else
				{
					textureZone.shader = greyShaderZone;
				}
				gameObjectFlagAnimation.SetActive(false);
				gameObjectExclamationAnimation.SetActive(false);
			}
			else
			{
				// A locked zone also loses its flag, so it offers nothing to click.
				if(!Singleton<Zones>.Instance.Array_zones[i].Unlocked)//locked
				{
					//set grey shader
					if(i == 5)//boat
					{
						textureZone.alpha = 0;
					}
					else
					{
						textureZone.shader = greyShaderZone;
					}
					textureFlag.gameObject.SetActive(false);
				}
				if(Singleton<Zones>.Instance.Array_zones[i].Has_new)
				{
					textureExclamation.gameObject.SetActive(true);
				}
			}
		}
		
		if(newZone != -1)
			showNewZone();
	}
	
	private void showNewZone() {
		StartCoroutine(coroutineShowNewZone());
	}
	private IEnumerator coroutineShowNewZone() {
		while(textureZoneAnimation.alpha < 1)
		{
			// Alpha rises by 1.2 per second, so the fade takes about 0.83 s.
			textureZoneAnimation.alpha = Mathf.MoveTowards(textureZoneAnimation.alpha, 1, 1.2f * Time.deltaTime);
			yield return null;
		}
		gameObjectFlagAnimation.SetActive(true);
	}
}
