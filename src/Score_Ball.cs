/*
 * Shows the remaining shots, Mgr_Play.cnt_ball, in three slots, using the number sprites offset by
 * twenty.
 */
using UnityEngine;

public class Score_Ball : MonoBehaviour {
	public GameObject pfNum0, pfNum1, pfNum2;
	Sprite[] spNumArr;
	GameObject[] pfNumArr;
	string[] NumEachArr = new string[10];
	
	void Start () {
		spNumArr = Resources.LoadAll<Sprite>("Img/number");
		pfNumArr = new GameObject[]{pfNum0, pfNum1, pfNum2};
		for(int i=0; i<pfNumArr.Length; i++){ pfNumArr[i].SetActive(false); }
	}
	void DisplayScore(){
		string strScore = Mgr_Play.cnt_ball.ToString();
		int LenStr = strScore.Length;
		// All slots are hidden each frame because the count falls. Going from 10 to 9 would
		// otherwise leave the second slot still showing 0.
		for(int i=0; i<pfNumArr.Length; i++){ pfNumArr[i].SetActive(false); }
		for (int i=0; i<LenStr; i++) {
            pfNumArr[i].SetActive(true);
            SpriteRenderer spRen = pfNumArr[i].GetComponent<SpriteRenderer>();
            int iVal = int.Parse(strScore.Substring(i, 1));
            spRen.sprite = spNumArr[(iVal + 20)];
        }
	}
	// Update is called once per frame
	void Update () {
		DisplayScore ();
	}
}
