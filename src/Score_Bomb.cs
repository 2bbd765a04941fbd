/*
 * Shows Mgr_Play.cnt_bomb in two slots every frame, with the same offset-by-twenty sprites as the
 * shot counter. The starting count of 5 draws spNumArr[25] in the first slot.
 */
using UnityEngine;

public class Score_Bomb : MonoBehaviour {
	public GameObject pfNum0, pfNum1;
	Sprite[] spNumArr;
	GameObject[] pfNumArr;
	string[] NumEachArr = new string[10];
	void Start () {
		spNumArr = Resources.LoadAll<Sprite>("Img/number");
        pfNumArr = new GameObject[] { pfNum0, pfNum1};
        for (int i = 0; i < pfNumArr.Length; i++) { pfNumArr[i].SetActive(false); }
	}
	/// <summary>
	/// Each call rebuilds the slots from the count's decimal string, one slot per digit.
	/// </summary>
	void DisplayScore(){
        string strScore = Mgr_Play.cnt_bomb.ToString();
        int LenStr = strScore.Length;
        // Hides every slot first because the count falls, as on the shot board.
        for (int i = 0; i < pfNumArr.Length; i++) { pfNumArr[i].SetActive(false); }
			for (int i=0; i<LenStr; i++) {
                pfNumArr[i].SetActive(true);
                SpriteRenderer spRen = pfNumArr[i].GetComponent<SpriteRenderer>();
                int iVal = int.Parse(strScore.Substring(i, 1));
                spRen.sprite = spNumArr[(iVal + 20)];
			}
	}
	void Update () {
		DisplayScore ();
	}
}
