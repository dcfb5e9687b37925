/*
 * Builds the enemy formation for the current combat when the scene starts. It looks up fixed
 * layout objects by name, hides them all, then shows one of two things: the boss on the quest's
 * last combat, or else the layout for the combat's enemy count, picking its A or B variant at
 * random. It then gathers the active UITextures under the Enemies object and orders them with
 * sortEnemyLabel by the digit that ends each name. Each slot whose name matches the current quest
 * id and combat index gets a texture and is appended to the static enemyList. Everything reads
 * Current_quest.Instance, which must already hold the quest and combat index before Start runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemiesManagerAntiguo : MonoBehaviour
{
	/// <summary>
	/// Layout shown when the current combat has exactly one enemy.
	/// </summary>
	private GameObject enemy1;
	/// <summary>
	/// Each pair holds the A and B variants of the layout for that many enemies. Start shows at
	/// most one object of all these fields: variant A when random is 0 to 5, variant B when it is 6
	/// to 9.
	/// </summary>
	private GameObject enemy2A, enemy2B;
	private GameObject enemy3A, enemy3B;
	private GameObject enemy4A, enemy4B;
	private GameObject enemy5A, enemy5B;
	private GameObject enemy6A, enemy6B;
	/// <summary>
	/// Parent named "Enemies". Its active UITexture descendants become the enemy slots that Start
	/// orders, textures and lists.
	/// </summary>
	private GameObject enemiesObject;
	/// <summary>
	/// Shown instead of any layout when the current combat is the quest's last one.
	/// </summary>
	private GameObject boss;

	public int Boss;
	/// <summary>
	/// Read from the current combat's Enemies count. Only the values 1 to 6 select a layout; any
	/// other value leaves every layout hidden.
	/// </summary>
	private int numberOfEnemies; //max number of enemies
	/// <summary>
	/// Drawn once per layout choice. Values 0 to 5 pick variant A and 6 to 9 pick B, so A comes up
	/// 6 times in 10.
	/// </summary>
	private int random; //random number between 0 and 9
	/// <summary>
	/// Static, so one list is shared by every instance. Each Start assigns a new empty list, so
	/// slots gathered by an earlier Start are not kept. Entries follow the sorted slot order, for
	/// example 3AEnemy1, 3AEnemy2, 3AEnemy3.
	/// </summary>
	public static List<GameObject> enemyList;
    /// <summary>
    /// Filled by Resources.Load in Start. The as cast leaves a field null when the asset is missing
    /// or is not a Texture2D, and that null is then assigned to the matching slots.
    /// </summary>
    private Texture2D textureRataBajo,texturePezGloboBajo,texturePezGloboMedio;
    private Texture2D textureMantisBajo,textureEscorpionBajo,textureEscorpionAlto;


	/// <summary>
	/// The order of steps matters. Textures load and enemyList is reset first. All objects are then
	/// looked up while still active, then hidden, then at most one is shown. Only after that are
	/// the active slots gathered, so the gathering sees just the shown layout or the boss.
	/// </summary>
	private void Start ()
    {	
        textureRataBajo = Resources.Load("rataBajo") as Texture2D;
        texturePezGloboBajo = Resources.Load("pezGloboBajo") as Texture2D;
        texturePezGloboMedio = Resources.Load("pezGloboMedio") as Texture2D;
        textureMantisBajo = Resources.Load("mantisBajo") as Texture2D;
        textureEscorpionBajo = Resources.Load("escorpionBajo") as Texture2D;
        textureEscorpionAlto = Resources.Load("escorpionAlto") as Texture2D;
        
        enemyList = new List<GameObject> ();


		// Enemies is a collection, so its Count sets how many slots the layout must have. For
		// example, a combat with 4 enemies selects enemy4A or enemy4B.
		numberOfEnemies = Current_quest.Instance.Quest.Combat.Enemies.Count;

		// GameObject.Find returns only active objects, so every layout and the boss must be active
		// in the scene when Start runs. Finding all of them before the first SetActive(false)
		// keeps an earlier hide from making a later Find return null, which would throw at
		// SetActive.
		enemy1 = GameObject.Find ("1Enemy");

		enemy2A = GameObject.Find ("2EnemiesA");
		enemy2B = GameObject.Find ("2EnemiesB");

		enemy3A = GameObject.Find ("3EnemiesA");
		enemy3B = GameObject.Find ("3EnemiesB");

		enemy4A = GameObject.Find ("4EnemiesA");
		enemy4B = GameObject.Find ("4EnemiesB");

		enemy5A = GameObject.Find ("5EnemiesA");
		enemy5B = GameObject.Find ("5EnemiesB");

		enemy6A = GameObject.Find ("6EnemiesA");
		enemy6B = GameObject.Find ("6EnemiesB");

		boss = GameObject.Find ("Boss");

		// Hide every candidate first, so that after the branch below at most one layout or the
		// boss is visible.
		enemy1.SetActive (false);

		enemy2A.SetActive (false);
		enemy2B.SetActive (false);

		enemy3A.SetActive (false);
		enemy3B.SetActive (false);

		enemy4A.SetActive (false);
		enemy4B.SetActive (false);	

		enemy5A.SetActive (false);
		enemy5B.SetActive (false);	

		enemy6A.SetActive (false);
		enemy6B.SetActive (false);	

		boss.SetActive (false);

		enemiesObject = GameObject.Find ("Enemies");

        // The last combat has index Num_combats - 1. With Num_combats 5, the boss is shown at
        // combat 4 and no layout is activated, whatever the enemy count.
        if(Current_quest.Instance.Current_combat == Current_quest.Instance.Quest.Num_combats -1)
        {
            boss.SetActive(true);
        }
        else
        {
            // Counts outside 1 to 6, including 0, match no branch and leave every layout hidden,
            // so the texture loop finds no layout slots for that combat.
            if(numberOfEnemies == 1)
            {
                // The texture loop has no branch for enemy1's slots, so this layout is shown with
                // whatever textures the scene gave it and adds nothing to enemyList.
                enemy1.SetActive(true);
            }
            else if(numberOfEnemies == 2)
            {
                // Random.Range with int arguments excludes the upper bound, giving 0 to 9. The two
                // tests below split that range without overlap, so exactly one variant is shown,
                // for example 7 shows enemy2B.
                random = Random.Range(0,10);
                if(random <= 5)
                {
                    enemy2A.SetActive(true);
                }
                if(random >= 6)
                {
                    enemy2B.SetActive(true);
                }   
            }
            else if (numberOfEnemies == 3)
            {
                // Same 60 to 40 split between the A and B variants, here for three enemies; the
                // branches for four to six enemies repeat it.
                random = Random.Range(0,10);
                if (random <= 5)
                {
                    enemy3A.SetActive(true);
                }
                if (random >= 6)
                {
                    enemy3B.SetActive(true);
                }               
            }

            else if (numberOfEnemies == 4)
            {
                random = Random.Range(0,10);
                if (random <= 5)
                {
                    enemy4A.SetActive(true);
                }
                if (random >= 6)
                {
                    enemy4B.SetActive(true);
                }               
            }

            else if (numberOfEnemies == 5)
            {
                random = Random.Range(0,10);
                if (random <= 5)
                {
                    enemy5A.SetActive(true);
                }
                if (random >= 6)
                {
                    enemy5B.SetActive(true);
                }                
            }

            else if (numberOfEnemies == 6)
            {
                random = Random.Range(0,10);
                if (random <= 5)
                {
                    enemy6A.SetActive(true);
                }
                if (random >= 6)
                {
                    enemy6B.SetActive(true);
                }                
            }
        }
		//extracts the enemies from the hierarchy in order
		Component[] enemiesComponents = sortEnemyLabel(enemiesObject.GetComponentsInChildren <UITexture> ());


		//assigns textures for different combats

		for (int i = 0; i < enemiesComponents.Length; i++) 
        {	
			//RATA

            if (Current_quest.Instance.Quest.Id == 0 && Current_quest.Instance.Current_combat == 0) 
            {
                // enemiesComponents holds only active UITextures, because GetComponentsInChildren
                // skips inactive objects by default, so only the shown layout's slots are present.
                // This test passes whenever enemy2A was found, active or not; the name checks are
                // what select this layout's slots. For quest 0, combat 0 both slots of either
                // variant get textureRataBajo.
                if(enemy2A)
                {
                    // A matching slot both gets its texture and is appended to enemyList. The
                    // outer loop walks the sorted array, so the list order follows the final digit
                    // of each name.
                    if(enemiesComponents[i].gameObject.name == "2AEnemy1")
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureRataBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if(enemiesComponents[i].gameObject.name == "2AEnemy2")
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureRataBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }
                // Variant B is checked the same way. Only one variant is active, so at most one of
                // these two blocks finds matching slots.
                if(enemy2B)
                {
                    if(enemiesComponents[i].gameObject.name == "2BEnemy1")
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureRataBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if(enemiesComponents[i].gameObject.name == "2BEnemy2")
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureRataBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }
            }

            //RATA + PEZGLOBO FIRST ENCOUNTER

            if (Current_quest.Instance.Quest.Id == 0 && Current_quest.Instance.Current_combat == 1)
            {
                // Quest 0, combat 1 expects the three-enemy layout: slots 1 and 3 get
                // textureRataBajo and slot 2 gets texturePezGloboBajo. If that combat's enemy
                // count is not 3, another layout is active, no name here matches and nothing is
                // added to enemyList.
                if (enemy3A)
                {
                    if (enemiesComponents[i].gameObject.name == "3AEnemy1")
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureRataBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "3AEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "3AEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureRataBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }

                if (enemy3B)
                {
                    if (enemiesComponents[i].gameObject.name == "3BEnemy1") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureRataBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "3BEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "3BEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureRataBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }
            }

            //MANTIS SECOND ENCOUNTER

            if (Current_quest.Instance.Quest.Id == 1 && Current_quest.Instance.Current_combat == 0) 
            {
                // Quest 1, combat 0 reuses the three-enemy slot names with textureMantisBajo on
                // all three. The quest and combat test keeps it from running together with the
                // quest 0 branch above, which matches the same names.
                if (enemy3A)
                {
                    if (enemiesComponents[i].gameObject.name == "3AEnemy1")
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "3AEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "3AEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }

                if (enemy3B)
                {
                    if (enemiesComponents[i].gameObject.name == "3BEnemy1") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "3BEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "3BEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }
            }

            // -> PEZGLOBO GRUPO

            if (Current_quest.Instance.Quest.Id == 0 && Current_quest.Instance.Current_combat == 2) 
            {
                // Quest 0, combat 2 expects four enemies; every slot of either variant gets
                // texturePezGloboBajo.
                if (enemy4A)
                {
                    if (enemiesComponents[i].gameObject.name == "4AEnemy1")
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "4AEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "4AEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "4AEnemy4") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }

                if (enemy4B)
                {
                    if (enemiesComponents[i].gameObject.name == "4BEnemy1") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "4BEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "4BEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "4BEnemy4") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }


            }

            // The five-enemy layouts have no quest or combat test and set no texture. Their active
            // slots are added to enemyList in any quest and keep whatever texture the scene gave
            // them.
            if(enemy5A)
            {
                if(enemiesComponents[i].gameObject.name == "5AEnemy1")
                {
                    enemyList.Add(enemiesComponents[i].gameObject);
                }
                if(enemiesComponents[i].gameObject.name == "5AEnemy2")
                {
                    enemyList.Add(enemiesComponents[i].gameObject);
                }
                if(enemiesComponents[i].gameObject.name == "5AEnemy3")
                {
                    enemyList.Add(enemiesComponents[i].gameObject);
                }
                if(enemiesComponents[i].gameObject.name == "5AEnemy4")
                {
                    enemyList.Add(enemiesComponents[i].gameObject);
                }
                if(enemiesComponents[i].gameObject.name == "5AEnemy5")
                {
                    enemyList.Add(enemiesComponents[i].gameObject);
                }
            }
            // Variant B of the five-enemy layout is gathered the same way, again without a texture
            // or quest test.
            if(enemy5B)
            {
                if(enemiesComponents[i].gameObject.name == "5BEnemy1")
                {
                    enemyList.Add(enemiesComponents[i].gameObject);
                }
                if(enemiesComponents[i].gameObject.name == "5BEnemy2")
                {
                    enemyList.Add(enemiesComponents[i].gameObject);
                }
                if(enemiesComponents[i].gameObject.name == "5BEnemy3")
                {
                    enemyList.Add(enemiesComponents[i].gameObject);
                }
                if(enemiesComponents[i].gameObject.name == "5BEnemy4")
                {
                    enemyList.Add(enemiesComponents[i].gameObject);
                }
				if(enemiesComponents[i].gameObject.name == "5BEnemy5")
                {
                    enemyList.Add(enemiesComponents[i].gameObject);
                }
            }

			//PEZ 6 ENEMIGOS

            if (Current_quest.Instance.Quest.Id == 0 && Current_quest.Instance.Current_combat == 3) 
            {
                // Quest 0, combat 3 expects six enemies: slots 3 and 5 get textureRataBajo and
                // slots 1, 2, 4 and 6 get texturePezGloboBajo, in both variants.
                if (enemy6A)
                {
                    if (enemiesComponents[i].gameObject.name == "6AEnemy1")
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureRataBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy4") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy5") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureRataBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy6") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }

                }

                if (enemy6B)
                {
                    if (enemiesComponents[i].gameObject.name == "6BEnemy1") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureRataBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy4") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy5") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureRataBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy6") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }

                }
            }

			//MANTIS 6 COMBATE

            if (Current_quest.Instance.Quest.Id == 1 && Current_quest.Instance.Current_combat == 1) 
            {
                // Quest 1, combat 1 expects six enemies: slots 3 and 6 get textureEscorpionBajo
                // and the other four get textureMantisBajo.
                if (enemy6A)
                {
                    if (enemiesComponents[i].gameObject.name == "6AEnemy1")
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy4") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy5") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy6") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }

                if (enemy6B)
                {
                    if (enemiesComponents[i].gameObject.name == "6BEnemy1") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy4") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy5") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy6") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }
            }

            // Quest 1, combat 2 also uses the six-enemy layout: slots 2, 3 and 6 get
            // textureEscorpionBajo and slots 1, 4 and 5 get textureMantisBajo.
            if (Current_quest.Instance.Quest.Id == 1 && Current_quest.Instance.Current_combat == 2) 
            {
                if (enemy6A)
                {
                    if (enemiesComponents[i].gameObject.name == "6AEnemy1")
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy4") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy5") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy6") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }

                if (enemy6B)
                {
                    if (enemiesComponents[i].gameObject.name == "6BEnemy1") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy4") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy5") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureMantisBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy6") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }
            }
            // Quest 1, combat 3 gives all six slots textureEscorpionBajo. Quest 1 combats 1 to 3
            // therefore all require combat data with exactly 6 enemies.
            if (Current_quest.Instance.Quest.Id == 1 && Current_quest.Instance.Current_combat == 3) 
            {
                if (enemy6A)
                {
                    if (enemiesComponents[i].gameObject.name == "6AEnemy1")
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy4") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy5") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6AEnemy6") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }

                if (enemy6B)
                {
                    if (enemiesComponents[i].gameObject.name == "6BEnemy1") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy2") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy3") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy4") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy5") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                    if (enemiesComponents[i].gameObject.name == "6BEnemy6") 
                    {
                        enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionBajo;
                        enemyList.Add(enemiesComponents[i].gameObject);
                    }
                }
            }

            // This test passes whenever Boss was found. Boss1 is matched only at combat index 4,
            // so it is textured and listed only when 4 is also the last combat (Num_combats 5) and
            // the boss was therefore shown. Quest 0 gives it texturePezGloboMedio and quest 1
            // gives it textureEscorpionAlto; any other quest id leaves it untextured and unlisted.
            // Its name ends in 1, so sortEnemyLabel puts it at index 0.
            if (boss) 
            {
                if (Current_quest.Instance.Quest.Id == 0 && Current_quest.Instance.Current_combat == 4 && enemiesComponents[i].gameObject.name == "Boss1")
                {
                    enemiesComponents[i].GetComponent<UITexture>().mainTexture = texturePezGloboMedio;
                    enemyList.Add(enemiesComponents[i].gameObject);
                }

                if (Current_quest.Instance.Quest.Id == 1 && Current_quest.Instance.Current_combat == 4 && enemiesComponents[i].gameObject.name == "Boss1")
                {
                    enemiesComponents[i].GetComponent<UITexture>().mainTexture = textureEscorpionAlto;
                    enemyList.Add(enemiesComponents[i].gameObject);
                }
            }

		}
	}

	void Update () 
	{
	}

	//sorts label with intrinsic .num "labelnameXENEMIES_NUMBER"
	public static Component[] sortEnemyLabel(Component[] originalsComponents)
	{
		// Places each component at the index one below the digit that ends its GameObject name.
		// For example, 3AEnemy2, 3AEnemy1, 3AEnemy3 come back as 3AEnemy1, 3AEnemy2, 3AEnemy3. The
		// result has the input's length, so only final digits from 1 to Length can find a slot.
		Component[] result = new Component[originalsComponents.Length];

		foreach (Component component in originalsComponents)
		{
			for (int i = 0; i < result.Length; i++) 
			{
				// char.GetNumericValue gives -1 for a non-digit and 0 for '0', and neither equals
				// any i + 1, so such a component is dropped and a slot stays null. Two names with
				// the same final digit land in the same slot: the later one wins and another slot
				// stays null. Start reads .gameObject from every slot, so a null slot throws
				// there. Only one character is read, so a name ending in 10 counts as 0, and an
				// empty name throws on the index -1.
				if ((int)char.GetNumericValue (component.gameObject.name [component.gameObject.name.Length - 1]) == i + 1) 
				{
					result [i] = component;
				}
			}
		}
		// A new array is returned, and the input array keeps its order.
		return result;
	}
}
