/*
 * Runs one round of the game. Start resets the shared static counters and builds the spawn tables.
 * Each physics step, FixedUpdate redraws the hearts, watches for game over, spawns zombies and
 * humans, turns the player and moves the punch. Zombie and the score boards read and change the
 * static score, ammo, heart and zombie counts. UI buttons call the fire, pause, scene and
 * leaderboard methods, and reports go through the Play Games platform that Start activates.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Mgr_Play : MonoBehaviour {
	public const int cnt_bomb_Max = 10;
	public const int cnt_ball_Max = 100;
    /// <summary>
    /// Seconds between door cycles in MakeHuman. A cycle lasts DoorCloseTime, so it ends before the
    /// next one begins.
    /// </summary>
    private const float HumanSpawnTime = 8.0f;
    /// <summary>
    /// Seconds into a door cycle when the human appears. The door closes and the side switches at
    /// DoorCloseTime.
    /// </summary>
    private const float DoorOpenTime = 2.4f;
    private const float DoorCloseTime = 4.0f;
    /// <summary>
    /// Zombie adds points only while score is below this value, and ScoreBoard_H draws the best
    /// score only below it.
    /// </summary>
    public const int MaxScore = 99999999;
    public const int maxheart = 3;
    private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

    private GameObject oUser1;
    public Canvas Canvas_PlayMenu, Canvas_PauseMenu;
    public GameObject oZombie, oMissile01, oBomb, oTxtScore, oHumanMan, oHumanWoman;
    public GameObject oHeart;
    public ParticleEmitter pGunFlame;
    public AudioClip acFire, acFire2, acBtnPress, acEmpty;
    public AudioClip acDoorOpen, acLamp;
    public GameObject oDoorL, oDoorR;
    private Animator antDoorL, antDoorR;
    private Vector2[] SpawnPosArr_Zombies;
    private Vector2[] HumanPosArr;
    private int[] MaxZombies;
    private int MaxZombie;
    /// <summary>
    /// These are static so that Zombie and the score boards can reach them without a reference.
    /// Statics keep their values across scene loads, which is why Start resets them.
    /// </summary>
    public static int score, highscore;
    public static int cnt_bomb = 5;
    public static int cnt_ball = 40;
    /// <summary>
    /// currentZombie counts live zombies against MaxZombie, and Zombie lowers it when one dies.
    /// </summary>
    public static int currentZombie, heart = maxheart;
    private float ZombieSpawnDelay;
    public static int currentHuman;
    private float HumanSpawnDelay, DoorCurrentTime;
    /// <summary>
    /// The flags run MakeHuman's door cycle: ready starts the animation, open runs the timer, and
    /// goMakeHuman limits each cycle to one human. isLeftHuman picks the door.
    /// </summary>
    private bool goReadyDoor = false, goOpenDoor = false, goCloseDoor = false;
    private bool isLeftHuman = true, goMakeHuman = false;
    private Animator ant;
    private Transform trPunch;
    /// <summary>
    /// A running sum of the punch's distance from the player. The punch ends when the sum reaches
    /// 2.
    /// </summary>
    private float PunchMoveDist = 0f; 
    private bool isPop = false;
    private bool goPunch = false, GoRotate = true;
    private Vector3 AudioPos = new Vector3(0, 0, -20);
    private string[] AchiIdArr;
    public bool Authenticated { get { return Social.Active.localUser.authenticated; } }

    private int oknum = 0;
    private float intervalmenu;
    private bool isGameOverMenu;

    void Start () {
        isLeftHuman = true;
        HumanPosArr = new Vector2[] { new Vector2(-1.44f, 3.4f), new Vector2(1.44f, 3.4f) };
        MaxZombies = new int[] {
			5,	// 1
			7, 	// 2
			9,	// 3
			11,
			13, //5
			15,
			17,
			19,
			21,
			23, //10
			25,
			27,
			30,
			35,
			40, 
			45,
			50
        };
        MaxZombie = MaxZombies[0];
        isPop = false;

        // timeScale is global and the pause menu leaves it at 0, so each round starts by restoring
        // it.
        Time.timeScale = 1f;
        currentZombie = 0; currentHuman = 0;
        HumanSpawnDelay = ZombieSpawnDelay = DoorCurrentTime = 0f;
        cnt_ball = 40; PunchMoveDist = 0; cnt_bomb = 5;
        score = 0;
        // highscore starts from the saved best. FixedUpdate raises it live, while PlayerPrefs is
        // written only by the game-over menu.
        highscore = PlayerPrefs.GetInt("my_score");
        heart = maxheart;
        Canvas_PlayMenu.gameObject.SetActive(false);
        Canvas_PauseMenu.gameObject.SetActive(false);
        // Makes Play Games the Social.Active platform. AddAchieve and ShowLeaderBoard cast
        // Social.Active to it, and that cast would throw without this call.
        PlayGamesPlatform.Activate();

        // Places the player at the origin. The punch reset in FixedUpdate relies on this, because
        // it moves the punch back to world zero.
        oUser1 = Instantiate(Resources.Load("Prefabs/pfUser1")) as GameObject;
        oUser1.transform.position = new Vector3(0, 0, 0);
        ant = oUser1.GetComponent<Animator>();
        trPunch = oUser1.transform.FindChild("oPunch");
        trPunch.gameObject.SetActive(false);
        antDoorL = oDoorL.GetComponent<Animator>();
        antDoorR = oDoorR.GetComponent<Animator>();


        // Forty spawn points: nine along the top, nine along the bottom and eleven down each side.
        // This matches Random.Range(0, 40) in MakeZombie, which returns 0 to 39.
        SpawnPosArr_Zombies = new Vector2[] {
            new Vector2(0f, 3.2f), new Vector2(-0.6f, 2.7f), new Vector2(-1.2f, 2.7f), new Vector2(-1.8f, 2.7f), new Vector2(-2.4f, 2.7f), new Vector2(0.6f, 2.7f), new Vector2(1.2f, 2.7f), new Vector2(1.8f, 2.7f),  new Vector2(2.4f, 2.7f),
			new Vector2(0f, -3.2f), new Vector2(-0.6f, -3.2f), new Vector2(-1.2f, -3.2f), new Vector2(-1.8f, -3.2f), new Vector2(-2.4f, -3.2f), new Vector2(0.6f, -3.2f), new Vector2(1.2f, -3.2f), new Vector2(1.8f, -3.2f), new Vector2(2.4f, -3.2f),
			new Vector2(-2.6f, 0f), new Vector2(-2.6f, 0.6f), new Vector2(-2.6f, 1.2f), new Vector2(-2.6f, 1.8f), new Vector2(-2.6f, 2.4f), new Vector2(-2.6f, 2.7f),  new Vector2(-2.6f, -0.6f), new Vector2(-2.6f, -1.2f), new Vector2(-2.6f, -1.8f), new Vector2(-2.6f, -2.4f), new Vector2(-2.6f, -3f),
			new Vector2(2.6f, 0f), new Vector2(2.6f, 0.6f), new Vector2(2.6f, 1.2f), new Vector2(2.6f, 1.8f), new Vector2(2.6f, 2.4f),new Vector2(2.6f, 2.7f), new Vector2(2.6f, -0.6f), new Vector2(2.6f, -1.2f),new Vector2(2.6f, -1.8f), new Vector2(2.6f, -2.4f), new Vector2(2.6f, -3f)
        };

        // Twelve ids, one for each score threshold in CheckAchievements, in the same order.
        AchiIdArr = new string[]{ 
			"YOUR_ACHIEVEMENT_ID_01", 
			"YOUR_ACHIEVEMENT_ID_02", 
			"YOUR_ACHIEVEMENT_ID_03", 
			"YOUR_ACHIEVEMENT_ID_04", 
			"YOUR_ACHIEVEMENT_ID_05", 
			"YOUR_ACHIEVEMENT_ID_06", 
			"YOUR_ACHIEVEMENT_ID_07", 
			"YOUR_ACHIEVEMENT_ID_08", 
			"YOUR_ACHIEVEMENT_ID_09", 
			"YOUR_ACHIEVEMENT_ID_10", 
			"YOUR_ACHIEVEMENT_ID_11", 
			"YOUR_ACHIEVEMENT_ID_12"
			};
    }
        	
	void FixedUpdate () {
		// Hearts and the game-over menu update before the heart check, so they keep working after
		// the last heart is lost.
		DisplayHeart ();
        Display_Canvas_PlayMenu();

        if (heart <= 0 ) {return;}
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape)) { Display_Canvas_PauseMenu(); }
		MakeZombie (); MakeHuman ();
        // Turns the player one degree clockwise per physics step. Shots and bombs leave along its
        // current rotation.
        if (GoRotate == true) { oUser1.transform.Rotate(0, 0, -1); }
		if (score >= highscore) { highscore = score;  }
		if (goPunch == true) {
			// Moves the punch along its own up at 6 units per second. Inside FixedUpdate,
			// deltaTime is the fixed step.
			trPunch.Translate(Vector2.up * Time.deltaTime*6);
			// Adds the current distance from the player rather than the step length. The total
			// therefore grows faster each step and reaches 2 before the punch has travelled 2
			// units.
			PunchMoveDist += Vector2.Distance(trPunch.position,oUser1.transform.position);
			if(PunchMoveDist >= 2.0f){ trPunch.position = Vector2.zero; goPunch = false; PunchMoveDist = 0; trPunch.gameObject.SetActive (false);}
        }
         MaxZombieSetting();
    }
	/// <summary>
	/// Maps score bands to the zombie cap. For example, score 2300 falls in the 2100 to 2800 band
	/// and gets MaxZombies[3], which is 11. Below 1000 no branch runs, so Start's cap of 5 stays.
	/// At 15500 and above, the last cap set stays.
	/// </summary>
	void MaxZombieSetting(){ 
        if (score >= 1000 && score < 1500) { MaxZombie = MaxZombies[1]; } 
        else if (score >= 1500 && score < 2100) {MaxZombie = MaxZombies[2];	} 
        else if (score >= 2100 && score < 2800) {MaxZombie = MaxZombies[3];	}
        else if (score >= 2800 && score < 3600) {MaxZombie = MaxZombies[4];	}
        else if (score >= 3600 && score < 4500) {MaxZombie = MaxZombies[5];	}
        else if (score >= 4500 && score < 5500) {	MaxZombie = MaxZombies[6];	}
        else if (score >= 5500 && score < 6500) {	MaxZombie = MaxZombies[7];	}
        else if (score >= 6500 && score < 7500) {	MaxZombie = MaxZombies[8];	}
        else if (score >= 7500 && score < 8500) { MaxZombie = MaxZombies[9]; }
        else if (score >= 8500 && score < 9500) { MaxZombie = MaxZombies[10];}
        else if (score >= 9500 && score < 10500) {	MaxZombie = MaxZombies[11];	}
        else if (score >= 10500 && score < 11500) { MaxZombie = MaxZombies[12]; }
        else if (score >= 11500 && score < 12500) { MaxZombie = MaxZombies[13]; }
        else if (score >= 12500 && score < 13500) { MaxZombie = MaxZombies[14]; }
        else if (score >= 13500 && score < 14500) { MaxZombie = MaxZombies[15]; }
        else if (score >= 14500 && score < 15500) { MaxZombie = MaxZombies[16]; }
    }
    /// <summary>
    /// After hearts reach zero, adds up two seconds of frame time and then shows the game-over
    /// canvas. isGameOverMenu then stops the count, so the canvas is shown once.
    /// </summary>
    void Display_Canvas_PlayMenu() {
        isPop = true;
        if (heart <= 0 && !isGameOverMenu) {
            intervalmenu += Time.deltaTime;
        }
        if (intervalmenu >=2)
        {
            intervalmenu = 0;
            isGameOverMenu = true;
            Canvas_PlayMenu.gameObject.SetActive(true);
            // Saves the round's score as the new best only when it beats the stored value.
            if (score > PlayerPrefs.GetInt("my_score"))
            {
                PlayerPrefs.SetInt("my_score", score);
            }
        }

    }
    /// <summary>
    /// Sets timeScale to 0, which also stops FixedUpdate calls until ReturnGame or MoveScene sets
    /// it back to 1.
    /// </summary>
    public void Display_Canvas_PauseMenu() {
        isPop = true;
        Time.timeScale = 0;
        Canvas_PauseMenu.gameObject.SetActive(true);
    }
    public void ReturnGame(){ isPop = false; Canvas_PauseMenu.gameObject.SetActive(false); Time.timeScale = 1;}
    /// <summary>
    /// Hides H1 to H3 under the Heart object, then shows H1 up to H{heart}. With heart 2, H1 and H2
    /// show; with heart 0, none do.
    /// </summary>
    void DisplayHeart(){
		for (int i = 1; i < 4; i++) {
			GameObject.Find("Heart").transform.FindChild("H"+i.ToString()).gameObject.SetActive(false);
		}
		for (int i = 1; i < heart+1; i++) {
			GameObject.Find("Heart").transform.FindChild("H"+i.ToString()).gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Spawns at a random point once more than two seconds have passed and the live count is below
	/// MaxZombie. The delay resets only on a spawn, so a capped wave refills as soon as a slot
	/// frees.
	/// </summary>
	void MakeZombie () {
		ZombieSpawnDelay += Time.deltaTime;
        if (currentZombie < MaxZombie && ZombieSpawnDelay > 2)
        {
            Vector2 vPos = SpawnPosArr_Zombies[UnityEngine.Random.Range(0, 40)];
            Instantiate(oZombie, vPos, Quaternion.identity);
            currentZombie += 1; 	ZombieSpawnDelay = 0;
        }
	}
    /// <summary>
    /// Every eight seconds the lamp sound plays and the current door opens. At 2.4 seconds a human
    /// appears at it: oHumanMan on the left, oHumanWoman on the right. At 4 seconds the door
    /// closes.
    /// </summary>
    void MakeHuman()
    {
        HumanSpawnDelay += Time.deltaTime;
        if (HumanSpawnDelay > HumanSpawnTime)
        {
            goReadyDoor = true; HumanSpawnDelay = 0;
            AudioSource.PlayClipAtPoint(acLamp, AudioPos);
        }
        // goReadyDoor is set and used up within the same call, so the open animation starts once
        // per cycle.
        if (goReadyDoor == true)
        {
            if (isLeftHuman == true) { antDoorL.SetInteger("Open", 1); } else { antDoorR.SetInteger("Open", 1); }
            goReadyDoor = false; goOpenDoor = true; goMakeHuman = true;
        }
        if (goOpenDoor == true)
        {
            DoorCurrentTime += Time.deltaTime;
            if (DoorCurrentTime >= DoorOpenTime && DoorCurrentTime < DoorCloseTime)
            {
                // This branch runs on every step between 2.4 and 4 seconds, so goMakeHuman keeps
                // the spawn to one.
                if (goMakeHuman == true)
                {
                    AudioSource.PlayClipAtPoint(acDoorOpen, AudioPos);
                    Vector2 vPosHum;
                    if (isLeftHuman == true)
                    {
                        vPosHum = HumanPosArr[0];
                        Instantiate(oHumanMan, vPosHum, Quaternion.identity);
                    } else
                    {
                        vPosHum = HumanPosArr[1];
                        Instantiate(oHumanWoman, vPosHum, Quaternion.identity);
                    }
                    goMakeHuman = false;
                }
            } else if (DoorCurrentTime >= DoorCloseTime)
            {
                // Flipping isLeftHuman makes the next cycle use the other door.
                if (isLeftHuman == true) { antDoorL.SetInteger("Open", 0); isLeftHuman = false; } else { antDoorR.SetInteger("Open", 0); isLeftHuman = true; }
                DoorCurrentTime = 0;
                goOpenDoor = false;
            }
        }
    }
    /// <summary>
    /// Restores normal time before loading, because pausing leaves the global timeScale at 0.
    /// </summary>
    public void MoveScene(string SceneName){
        Time.timeScale = 1;
		AudioSource.PlayClipAtPoint(acBtnPress, new Vector3(0, 0, -20));
		Application.LoadLevel(SceneName);
	}
	/// <summary>
	/// With shots left, fires a missile and a muzzle flame from the player's Point child along its
	/// rotation and uses one shot. With none left, plays the empty sound and starts a punch, which
	/// FixedUpdate then moves and ends.
	/// </summary>
	public void User1Fire(){
        if (heart <= 0)
        {
            return;
        }
        if (cnt_ball <= 0) {
			AudioSource.PlayClipAtPoint (acEmpty, new Vector3 (0, 0, -14));
			// User.PunchEnd sets this float back to 0.
			ant.SetFloat ("Punch", 0.1f);
			trPunch.gameObject.SetActive (true);
			goPunch = true;
		} else {
			ant.SetFloat ("Shoot", 0.1f);
			AudioSource.PlayClipAtPoint (acFire, transform.position);
			Vector2 vPos = oUser1.transform.FindChild ("Point").position;
			Instantiate (oMissile01, vPos, oUser1.transform.rotation);
			Instantiate (pGunFlame, vPos, oUser1.transform.rotation);
			if (cnt_ball > 0) {
				cnt_ball -=1;
			}
		}
	}
	/// <summary>
	/// Throws a bomb from the Point child while hearts and bombs remain, using one bomb. Otherwise
	/// it only plays the empty sound.
	/// </summary>
	public void User1FireBomb(){
		if(heart <= 0 || cnt_bomb <= 0){
			AudioSource.PlayClipAtPoint (acEmpty, new Vector3 (0, 0, -14));
		} else  {
			ant.SetFloat ("Shoot", 0.1f);
			AudioSource.PlayClipAtPoint (acFire2, new Vector3(0,0,-15));
			Vector3 vPos = oUser1.transform.FindChild ("Point").position;
			Instantiate (oBomb, vPos, oUser1.transform.rotation);
			if (cnt_bomb > 0) {
				cnt_bomb -=1;
			}
		}
       
	}

	/// <summary>
	/// Reports the best score and checks achievements straight away. A successful score report
	/// checks them once more in its callback.
	/// </summary>
	public void ConnectBoard() {
		AudioSource.PlayClipAtPoint (acBtnPress, new Vector3 (0, 0, -20));
		SaveGooglePlayData ();
        CheckAchievements();
	}
	void SaveGooglePlayData() {
		SaveScore_ViewScore (highscore);
	}
	/// <summary>
	/// The parameter hides the static score, and callers pass highscore. If no user is signed in,
	/// it signs in first, and a failed sign-in reports nothing.
	/// </summary>
	void SaveScore_ViewScore(int score) {
		if (Authenticated) {
			if (Authenticated) {
				Social.ReportScore(score, LEADERBOARD_ID, (bool success) => {
					if (success) {
						CheckAchievements();
					}
				});
			}
		} else {
			Social.localUser.Authenticate((bool loginok) => {
				if (loginok) {
					Social.ReportScore(score, LEADERBOARD_ID, (bool success) => {
						if (success) {
							CheckAchievements();
						}
					});
				}
				
			});
		}
	}
		
	
	/// <summary>
	/// Reports one achievement for every 500 points of highscore, up to 6000, each at full
	/// progress. A highscore of 1700 reports the first three ids.
	/// </summary>
	void CheckAchievements(){	
		if (highscore >= 500) { AddAchieve (AchiIdArr[0], 100f); }
		if (highscore >= 1000) { AddAchieve (AchiIdArr[1], 100f); }
		if (highscore >= 1500) { AddAchieve (AchiIdArr[2], 100f); }
		if (highscore >= 2000) { AddAchieve (AchiIdArr[3], 100f); }
		if (highscore >= 2500) { AddAchieve (AchiIdArr[4], 100f); }
		if (highscore >= 3000) { AddAchieve (AchiIdArr[5], 100f); }
		if (highscore >= 3500) { AddAchieve (AchiIdArr[6], 100f); }
		if (highscore >= 4000) { AddAchieve (AchiIdArr[7], 100f); }
		if (highscore >= 4500) { AddAchieve (AchiIdArr[8], 100f); }
		if (highscore >= 5000) { AddAchieve (AchiIdArr[9], 100f); }
		if (highscore >= 5500) { AddAchieve (AchiIdArr[10], 100f); }
		if (highscore >= 6000) { AddAchieve (AchiIdArr[11], 100f); }
	}
	/// <summary>
	/// Each successful report opens the leaderboard UI, so one check can open it once per id
	/// reported.
	/// </summary>
	void AddAchieve(string AchieveID, float Progress){
		((PlayGamesPlatform)Social.Active).ReportProgress(AchieveID, Progress, (bool success) => {
			if(success){ShowLeaderBoard(); }});
	}
	void ShowLeaderBoard(){
		((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(LEADERBOARD_ID);
	}
}
