/*
 * Builds a shop list in Awake. It sizes three arrays by numItem and fills entries 0 to 4 with
 * fixed values. It then creates one prefab copy per item under grid and writes that item's
 * description, price and quantity into child labels named "ItemText", "goldPrice" and "quantity".
 * numItem below 5 throws IndexOutOfRangeException in the fixed assignments; above 5, the extra
 * items get null text and zero values.
 */
using UnityEngine;

public class ShopScene : MonoBehaviour {
	
	public GameObject shopPrefab;
	public GameObject grid;
	public int numItem;

	private string prueba;

	private string[] descriptions;
	private int[] prices;
	private int[] quantitys;

	// Use this for initialization
	void Awake(){

		descriptions = new string[numItem];
		prices = new int[numItem];
		quantitys = new int[numItem];

		descriptions [0] = "Primera";		prices [0] = 10;	quantitys [0] = 1;
		descriptions [1] = "Segunda";		prices [1] = 20;	quantitys [1] = 2;
		descriptions [2] = "Tercera";		prices [2] = 30;	quantitys [2] = 3;
		descriptions [3] = "Cuarta";		prices [3] = 40;	quantitys [3] = 4;
		descriptions [4] = "ultima";		prices [4] = 50;	quantitys [4] = 5;

		for (int i =0; i < numItem; i++) {
						// Assigning transform.parent keeps the world scale, so localScale is reset
						// to one afterwards to keep the prefab's size under the grid.
						GameObject aux = Instantiate (shopPrefab, new Vector3 (300, 0, 0), Quaternion.identity) as GameObject;
						aux.transform.parent = grid.transform;
						aux.transform.localScale = Vector3.one;
						// The "00" format pads to two digits: i = 0 gives "ItemNum01" and i = 9
						// gives "ItemNum10".
						aux.name = "ItemNum"+(i+1).ToString("00");

						UILabel[] labels = aux.GetComponentsInChildren <UILabel> ();
						// All three arrays come from the same call on the same object, so index j
						// refers to the same label in each of them.
						UILabel[] labelsPrice = aux.GetComponentsInChildren <UILabel> ();
						UILabel[] labelsQuantity = aux.GetComponentsInChildren <UILabel> ();

						for(int j =0; j < labels.Length; j++){

							if(labels[j].gameObject.name == "ItemText"){
								labels[j].text = descriptions[i];
							}else if(labels[j].gameObject.name == "goldPrice"){
								labelsPrice[j].text = prices[i]+"";
							}else if(labels[j].gameObject.name == "quantity"){
								labelsQuantity[j].text = quantitys[i]+"";
							}
						}
			
				}
		}
		
	// Update is called once per frame
	void Update () {
			
	}
}
