/*
 * Rebuilds a four-row leaderboard every frame from three fixed scores plus the player's high
 * score, sorted ascending so that row 0 holds the lowest. Each row gets its name and score, its
 * Image background is made fully transparent, and its Photo is set to the icon matching the name.
 * The player's own icon comes from playerIconList, indexed by the selected character's ID.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class FakeLeaderboard : MonoBehaviour {
	public GameObject[] players;

	public Sprite[] playerIconList;

	private Sprite icon;

	public Sprite luckyIcon;
	public Sprite rajIcon;
	public Sprite tinaIcon;
	public Sprite marthiGirlIcon;

	void Start () {
	}

	// Update is called once per frame
	void Update () {
		icon = playerIconList[Core.Singleton<CharacterManager>.Instance.SelectedCharacter.ID];
		createLeaderboard ();
	}

	private void createLeaderboard(){
		
		var dict = new Dictionary<string, ulong>{
			{"Lucky",500},
			{"Tina",2000},
			{"Raj",5000},
			{"You",Core.Singleton<Metrics>.Instance.HighScore},
		};
		var valueList = new List<ulong>();
		var keyList = new List<string>();
		// Ascending order maps the lowest score to players[0]. For example, a high score of 3000
		// gives the rows Lucky 500, Tina 2000, You 3000, Raj 5000; players needs at least four
		// entries.
		foreach(var item in (dict.OrderBy(key=> key.Value)))
			{
			valueList.Add (item.Value);
			keyList.Add (item.Key);
		}

		// Each row is written independently, so running the loop backwards gives the same result
		// as running it forwards.
		for (int i=valueList.Count-1;i>=0;i--){
			
			players [i].transform.Find ("Name").GetComponent <Text>().text = (keyList[i]).ToString();
			players [i].transform.Find ("Score").GetComponent <Text>().text = valueList[i].ToString();
			if (keyList [i].ToString () == "You") {
				var t = players[i].transform.Find ("Image").GetComponent <Image>().color;
				t.a = 0;
				players[i].transform.Find ("Image").GetComponent <Image>().color = t;

				players [i].transform.Find ("Photo").GetComponent <Image> ().sprite = icon;
			}
			if (keyList [i].ToString () == "Lucky") {
				var t = players[i].transform.Find ("Image").GetComponent <Image>().color;
				t.a = 0;
				players[i].transform.Find ("Image").GetComponent <Image>().color = t;

				players [i].transform.Find ("Photo").GetComponent <Image> ().sprite = luckyIcon;
			}
			if (keyList [i].ToString () == "Tina") {
				var t = players[i].transform.Find ("Image").GetComponent <Image>().color;
				t.a = 0;
				players[i].transform.Find ("Image").GetComponent <Image>().color = t;
				players [i].transform.Find ("Photo").GetComponent <Image> ().sprite = tinaIcon;
			}
			if (keyList [i].ToString () == "Raj") {
				var t = players[i].transform.Find ("Image").GetComponent <Image>().color;
				t.a = 0;
				players[i].transform.Find ("Image").GetComponent <Image>().color = t;
				players [i].transform.Find ("Photo").GetComponent <Image> ().sprite = rajIcon;
			}
	} 
}
}
