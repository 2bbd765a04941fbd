/*
 * Draws Mgr_Play.highscore every frame in the same way as the score board, but with sprite indices
 * offset by ten, so digit 7 uses spNumArr[17].
 */
using UnityEngine;

public class ScoreBoard_H : MonoBehaviour {
	public GameObject pfNum0, pfNum1, pfNum2,pfNum3, pfNum4, pfNum5, pfNum6,pfNum7, pfNum8, pfNum9;
	Sprite[] spNumArr;
	GameObject[] pfNumArr;
	string[] NumEachArr = new string[10];
	void Start () {
		spNumArr = Resources.LoadAll<Sprite>("Img/number");
        pfNumArr = new GameObject[] { pfNum0, pfNum1, pfNum2, pfNum3, pfNum4, pfNum5, pfNum6, pfNum7, pfNum8, pfNum9 };
        for (int i = 0; i < pfNumArr.Length; i++) { pfNumArr[i].SetActive(false); }
	}
	void DisplayScore(){
		// Drawing is skipped at MaxScore or above, which keeps the number to at most eight digits
		// in the ten slots.
		if (Mgr_Play.highscore < Mgr_Play.MaxScore) {
			string strScore = Mgr_Play.highscore.ToString ();
			int LenStr = strScore.Length;
			for (int i=0; i<LenStr; i++) {
				pfNumArr[i].SetActive(true);
				SpriteRenderer spRen = pfNumArr[i].GetComponent<SpriteRenderer>();
				int iVal = int.Parse(strScore.Substring(i, 1));
				spRen.sprite = spNumArr[(iVal+10)];	
			}
		}
	}
	void Update () {
		DisplayScore ();
	}
}
