/*
 * Draws the current score every frame as digit sprites. Start loads the number sprites and hides
 * all ten slots. Then each digit of Mgr_Play.score, read from the left, turns on its slot and uses
 * the sprite at that digit's index, so a score of 230 shows sprites 2, 3 and 0.
 */
using UnityEngine;

public class ScoreBoard : MonoBehaviour {
	public GameObject pfNum0, pfNum1, pfNum2,pfNum3, pfNum4, pfNum5, pfNum6,pfNum7, pfNum8, pfNum9;
	Sprite[] spNumArr;
	GameObject[] pfNumArr;
	string[] NumEachArr = new string[10];
	
	void Start () {
		spNumArr = Resources.LoadAll<Sprite>("Img/number");
		pfNumArr = new GameObject[]{pfNum0, pfNum1, pfNum2, pfNum3, pfNum4, pfNum5, pfNum6, pfNum7, pfNum8, pfNum9};
		for(int i=0; i<pfNumArr.Length; i++){ pfNumArr[i].SetActive(false); }
	}
	void DisplayScore(){
		string strScore = Mgr_Play.score.ToString();
		int LenStr = strScore.Length;
		for (int i=0; i<LenStr; i++) {
            pfNumArr[i].SetActive(true);
            SpriteRenderer spRen = pfNumArr[i].GetComponent<SpriteRenderer>();
            int iVal = int.Parse(strScore.Substring(i, 1));
            spRen.sprite = spNumArr[(iVal)];
		}
	}
	// Update is called once per frame
	void Update () {
		DisplayScore ();
	}
}
