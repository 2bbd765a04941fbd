/*
 * Drives the game with xUnit: each test loads Play through Play, which first seeds the saved best
 * under my_score, then moves game time on with Program.Wait or single Engine.Frame calls and feeds
 * touches through Program.Hit. Mgr_Play's statics, Engine.Roots, Time.timeScale, PlayerPrefs and
 * the Play Games instance outlast each test, which is why tests run one at a time and reload Play
 * before using the scene. Spawned objects are found as roots named after their prefab plus
 * "(Clone)".
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// The same 0.02 s step that Program uses, so one Engine.Frame here equals one step of
	/// Program.Wait.
	/// </summary>
	const float Step = 0.02f;

	/// <summary>
	/// The best is written before Program.Load, whose first frame runs Start, so Start can read it.
	/// </summary>
	static Mgr_Play Play(int best = 0) {
		PlayerPrefs.SetInt("my_score", best);
		return Program.Load();
	}
	/// <summary>
	/// Only roots are counted, and Destroy removes a clone from Engine.Roots at once, so a
	/// destroyed clone drops out of the count.
	/// </summary>
	static GameObject[] Clones(string prefab) { return Engine.Roots.Where(g => g.name == prefab + "(Clone)").ToArray(); }
	static GameObject User() { return Clones("pfUser1").Single(); }
	static Animator Ant() { return User().GetComponent<Animator>(); }
	static bool Shows(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void StartResetsThePlayAndReadsTheBest() {
		// Leftovers from an earlier game, so the checks below show that Start resets them.
		Mgr_Play.score = 70; Mgr_Play.heart = 0; Mgr_Play.cnt_ball = 0; Mgr_Play.cnt_bomb = 0;
		Play(120);
		Assert.False(Shows("Canvas_PlayMenu"));
		Assert.False(Shows("Canvas_PauseMenu"));
		Assert.Equal(0f, User().transform.position.x);
		Assert.Equal(0f, User().transform.position.y);
		Assert.False(User().transform.FindChild("oPunch").gameObject.activeSelf);
		Assert.Equal(new[] { 0, 40, 5, 3, 120 }, new[] { Mgr_Play.score, Mgr_Play.cnt_ball, Mgr_Play.cnt_bomb, Mgr_Play.heart, Mgr_Play.highscore });
		Assert.True(Shows("H1") && Shows("H2") && Shows("H3"));
		Assert.IsType<PlayGamesPlatform>(Social.Active);
	}

	[Fact]
	public void ZombiesSpawnEveryTwoSecondsUpToTheCapOfTheScoreBand() {
		Play();
		// Program.Load already ran one frame, so 1.92 s have passed here and 2.12 s after the next
		// wait: the first zombie comes at two seconds.
		Program.Wait(1.9f);
		Assert.Empty(Clones("pfZombie"));
		Program.Wait(0.2f);
		Assert.Single(Clones("pfZombie"));
		// At one zombie per two seconds, seven would have spawned by 14.12 s. Five shows the cap
		// at score 0, and a score of 1000 lets two more come within 4.1 s.
		Program.Wait(12);
		Assert.Equal(5, Clones("pfZombie").Length);
		Mgr_Play.score = 1000;
		Program.Wait(4.1f);
		Assert.Equal(7, Clones("pfZombie").Length);
	}

	[Fact]
	public void AimTurnsOneDegreeClockwiseEachFixedStepAndStopsWhilePaused() {
		Mgr_Play play = Play();
		// One fixed step in Program.Load plus Round(0.1 / 0.02) = 5 here make six, at one degree
		// clockwise each: 360 - 6 = 354.
		Program.Wait(0.1f);
		Assert.Equal(354f, User().transform.eulerAngles.z, 3);
		play.Display_Canvas_PauseMenu();
		// With timeScale 0, Engine.Frame skips FixedUpdate and game time stands still, so the aim
		// does not move.
		Program.Wait(1);
		Assert.Equal(354f, User().transform.eulerAngles.z, 3);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shows("Canvas_PauseMenu"));
		play.ReturnGame();
		Engine.Frame(Step);
		Assert.False(Shows("Canvas_PauseMenu"));
		Assert.Equal(353f, User().transform.eulerAngles.z, 3);
		// Holding Escape for a single frame, the back key, pauses again.
		Input.Held.Add(KeyCode.Escape);
		Engine.Frame(Step);
		Input.Held.Clear();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shows("Canvas_PauseMenu"));
	}

	[Fact]
	public void FireShootsAlongTheAimThenPunchesWhenOutOfShots() {
		Mgr_Play play = Play();
		// After 26 fixed steps the aim is 334 degrees, so Point, at local (0, 0.4), lies near
		// (0.175, 0.360): x = -0.4 sin 334°, y = 0.4 cos 334°. The bounds below check this.
		Program.Wait(0.5f);
		play.User1Fire();
		GameObject missile = Clones("pfMissile").Single();
		Vector3 muzzle = User().transform.FindChild("Point").position;
		Assert.Equal(muzzle.x, missile.transform.position.x, 4);
		Assert.Equal(muzzle.y, missile.transform.position.y, 4);
		Assert.True(muzzle.x > 0.01f && muzzle.y > 0.3f);
		Assert.Equal(User().transform.eulerAngles.z, missile.transform.eulerAngles.z, 3);
		Assert.Single(Clones("pfGunFlame"));
		Assert.Equal(39, Mgr_Play.cnt_ball);
		Assert.Equal(0.1f, Ant().GetFloat("Shoot"));
		Engine.Frame(Step);
		// No animation plays here, so the test sends the ShootEnd event itself.
		User().SendMessage("ShootEnd");
		Assert.Equal(0f, Ant().GetFloat("Shoot"));

		Mgr_Play.cnt_ball = 0;
		// With no shots left, firing punches instead. No second missile appears, and the punch
		// collider shows for a window that ends between 0.1 and 0.12 s.
		play.User1Fire();
		Assert.Single(Clones("pfMissile"));
		Assert.Equal(0.1f, Ant().GetFloat("Punch"));
		Transform punch = User().transform.FindChild("oPunch");
		Program.Wait(0.1f);
		Assert.True(punch.gameObject.activeSelf);
		Program.Wait(0.02f);
		Assert.False(punch.gameObject.activeSelf);
		User().SendMessage("PunchEnd");
		Assert.Equal(0f, Ant().GetFloat("Punch"));
	}

	[Fact]
	public void BombFiresOnlyWithBombsAndHeartsLeft() {
		Mgr_Play play = Play();
		// Starts with 5 bombs. The later refusals leave the bomb clone count at one, so a refused
		// bomb spawns nothing.
		play.User1FireBomb();
		Assert.Single(Clones("pfBomb"));
		Assert.Equal(4, Mgr_Play.cnt_bomb);
		Mgr_Play.cnt_bomb = 0;
		play.User1FireBomb();
		Assert.Equal(0, Mgr_Play.cnt_bomb);
		Mgr_Play.cnt_bomb = 3; Mgr_Play.heart = 0;
		play.User1FireBomb();
		Assert.Single(Clones("pfBomb"));
		Assert.Equal(3, Mgr_Play.cnt_bomb);
	}

	[Fact]
	public void ZombiesCreepAtThePlayerAndShotsAndBombsScore() {
		Mgr_Play play = Play();
		// Spawns at 2, 4 and 6 s leave three zombies. Over 1 s, or 50 steps, the first closes 0.16
		// units on the origin, where the player stands.
		Program.Wait(6.1f);
		GameObject zombie = Clones("pfZombie")[0];
		float before = Vector2.Distance(zombie.transform.position, Vector2.zero);
		Program.Wait(1);
		Assert.Equal(before - 0.16f, Vector2.Distance(zombie.transform.position, Vector2.zero), 2);

		play.User1Fire();
		// Hit picks the newest active Ball, the missile just fired. The kill scores 10 and removes
		// the missile, and currentZombie is expected to read 2.
		Program.Hit(0, "Ball");
		Assert.Equal(10, Mgr_Play.score);
		Assert.Empty(Clones("pfMissile"));
		Assert.Equal(2, Mgr_Play.currentZombie);
		Engine.Frame(Step);
		// Checked only after a frame, once the hit effect clone's behaviours have started.
		Renderer hit = Clones("pfHit").Single().GetComponent<Renderer>();
		Assert.Equal("foreground", hit.sortingLayerName);
		Assert.Equal(5, hit.sortingOrder);

		play.User1FireBomb();
		Program.Hit(0, "Ball_Bomb");
		Assert.Equal(20, Mgr_Play.score);
		// Ten circle clones turned 0, 36, ..., 324 degrees, 360 / 10 apart. The bomb kill leaves
		// one of the three zombies.
		Assert.Equal(Enumerable.Range(0, 10).Select(i => 36f * i), Clones("pfBombCircle").Select(c => c.transform.eulerAngles.z));
		Assert.Single(Clones("pfZombie"));
	}

	[Fact]
	public void TouchingThePlayerCostsAHeartAndAPunchKnocksTheZombieBack() {
		Mgr_Play play = Play();
		// The zombie that touches the player is removed without scoring, a heart is lost, and H3
		// hides on the next frame.
		Program.Wait(4.1f);
		Program.Hit(0, "Player");
		Assert.Equal(2, Mgr_Play.heart);
		Assert.Equal(0, Mgr_Play.score);
		Assert.Single(Clones("pfZombie"));
		Assert.Single(Clones("pfHeartLost"));
		Engine.Frame(Step);
		Assert.True(Shows("H1") && Shows("H2") && !Shows("H3"));

		Mgr_Play.cnt_ball = 0;
		play.User1Fire();
		Engine.Frame(Step);
		GameObject zombie = Clones("pfZombie").Single();
		// Only the first punch scores. The knocked-back zombie ignores a second punch and a touch
		// of the player, moves 0.08 away in one step and tilts its body 10 degrees. It is still
		// there 0.92 s after the punch and gone by 1.12 s.
		Program.Hit(0, "PUNCH");
		Assert.Equal(10, Mgr_Play.score);
		Program.Hit(0, "PUNCH");
		Program.Hit(0, "Player");
		Assert.Equal(new[] { 10, 2 }, new[] { Mgr_Play.score, Mgr_Play.heart });
		Vector3 at = zombie.transform.position;
		Engine.Frame(Step);
		Assert.Equal(0.08f, Vector2.Distance(zombie.transform.position, at), 3);
		Assert.Equal(10f, (zombie.transform.FindChild("oBody").eulerAngles.z - zombie.transform.eulerAngles.z + 360) % 360, 3);
		Program.Wait(0.9f);
		Assert.Contains(zombie, Engine.Roots);
		Program.Wait(0.2f);
		Assert.DoesNotContain(zombie, Engine.Roots);
	}

	[Fact]
	public void GameOverShowsOnceAfterTwoSecondsAndSavesOnlyABeatenBest() {
		// The best of 5 is beaten by 30, so 30 is saved. Losing the last heart starts a two-second
		// wait for the game over menu: hidden at 1.9 s, shown at 2.1 s.
		Mgr_Play play = Play(5);
		Program.Wait(4.1f);
		Mgr_Play.score = 30; Mgr_Play.heart = 1;
		Program.Hit(0, "Player");
		GameObject zombie = Clones("pfZombie").Single();
		Vector3 at = zombie.transform.position;
		Program.Wait(1.9f);
		Assert.False(Shows("Canvas_PlayMenu"));
		Program.Wait(0.2f);
		Assert.True(Shows("Canvas_PlayMenu"));
		Assert.Equal(30, PlayerPrefs.GetInt("my_score"));
		Assert.False(Shows("H1"));
		// Once hidden by hand, the menu does not return. After game over the zombie stays put and
		// none spawn. Firing does nothing, and a touch neither costs a heart nor removes the
		// zombie.
		GameObject.Find("Canvas_PlayMenu").SetActive(false);
		Program.Wait(2.1f);
		Assert.False(Shows("Canvas_PlayMenu"));
		Assert.Equal(at, zombie.transform.position);
		Assert.Single(Clones("pfZombie"));
		play.User1Fire();
		Assert.Empty(Clones("pfMissile"));
		Program.Hit(0, "Player");
		Assert.Equal(0, Mgr_Play.heart);
		Assert.Contains(zombie, Engine.Roots);

		// A best of 500 is not beaten by 30, so it stays saved.
		Play(500);
		Mgr_Play.score = 30; Mgr_Play.heart = 0;
		Program.Wait(2.1f);
		Assert.True(Shows("Canvas_PlayMenu"));
		Assert.Equal(500, PlayerPrefs.GetInt("my_score"));
	}

	[Fact]
	public void DoorsOpenEveryEightSecondsAndAlternateSides() {
		// Counting from load, the left door opens by 8.12 s. A man is out between 10.32 and 10.52
		// s at x = -1.44, and the door is shut by 12.12 s. The right door is open by 16.22 s, with
		// a woman at x = +1.44.
		Play();
		Animator left = GameObject.Find("oDoorL").GetComponent<Animator>(), right = GameObject.Find("oDoorR").GetComponent<Animator>();
		Program.Wait(8.1f);
		Assert.Equal(1, left.GetInteger("Open"));
		Program.Wait(2.2f);
		Assert.Empty(Clones("pfHumanMan"));
		Program.Wait(0.2f);
		Assert.Equal(1.44f, -Clones("pfHumanMan").Single().transform.position.x, 3);
		Program.Wait(1.6f);
		Assert.Equal(0, left.GetInteger("Open"));
		Program.Wait(4.1f);
		Assert.Equal(1, right.GetInteger("Open"));
		Program.Wait(2.4f);
		Assert.Equal(1.44f, Clones("pfHumanWoman").Single().transform.position.x, 3);
		Assert.Single(Clones("pfHumanMan"));
	}

	[Fact]
	public void MoveSceneRestoresTimeAndLoadsTheLevel() {
		Mgr_Play play = Play();
		play.Display_Canvas_PauseMenu();
		// Even from pause, MoveScene restores timeScale 1. LoadLevel clears Engine.Roots, and only
		// Play gets built.
		play.MoveScene("Menu");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Empty(Engine.Roots);
	}

	[Fact]
	public void ConnectBoardReportsTheBestAndEachAchievementReached() {
		// Activate keeps one static platform for every test, so its achievements are cleared
		// first. Its Scores keep the highest value ever reported.
		Mgr_Play play = Play(1700);
		PlayGamesPlatform games = (PlayGamesPlatform)Social.Active;
		games.Achievements.Clear();
		StringWriter output = new StringWriter();
		// Output is captured to count the leaderboard lines. It is then restored to standard
		// output with AutoFlush, so later writes are not held in a buffer.
		System.Console.SetOut(output);
		play.ConnectBoard();
		System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.True(games.localUser.authenticated);
		Assert.Equal(1700, games.Scores["YOUR_LEADERBOARD_ID"]);
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_01", "YOUR_ACHIEVEMENT_ID_02", "YOUR_ACHIEVEMENT_ID_03" }, games.Achievements.Keys.OrderBy(k => k));
		Assert.All(games.Achievements.Values, a => Assert.True(a.IsUnlocked));
		Assert.Equal(6, output.ToString().Split('\n').Count(l => l.StartsWith("leaderboard YOUR_LEADERBOARD_ID")));

		play = Play(0);
		games.Achievements.Clear();
		play.ConnectBoard();
		// With a best of 0, no achievement is reported.
		Assert.Empty(games.Achievements);
	}

	[Fact]
	public void DigitBoardsDrawEachNumberWithItsSpriteSet() {
		Play();
		// Each board draws from its own run of the 30 sprites: score from 0, ScoreBoard_H from 10,
		// shots from 20. So 1234 reads 1 2 3 4 and 11 12 13 14, 10 shots read 21 20, and a
		// one-digit count uses a single slot.
		Mgr_Play.score = 1234; Mgr_Play.cnt_ball = 10;
		Engine.Frame(Step);
		Assert.Equal("1 2 3 4", Program.Digits("ScoreBoard"));
		Assert.Equal("11 12 13 14", Program.Digits("ScoreBoard_H"));
		Assert.Equal("21 20", Program.Digits("Score_Ball"));
		Assert.Equal("25", Program.Digits("Score_Bomb"));
		Mgr_Play.cnt_ball = 9; Mgr_Play.cnt_bomb = 10;
		Engine.Frame(Step);
		Assert.Equal("29", Program.Digits("Score_Ball"));
		Assert.Equal("21 20", Program.Digits("Score_Bomb"));
		Mgr_Play.cnt_bomb = 9;
		Engine.Frame(Step);
		Assert.Equal("29", Program.Digits("Score_Bomb"));
	}

	[Fact]
	public void AchievementTextShowsTypeAndSteps() {
		// IsIncremental gives the INCREMENTAL type text, while a default Achievement reads
		// STANDARD.
		Achievement a = new Achievement { Id = "a1", Name = "First", IsIncremental = true, CurrentSteps = 3, TotalSteps = 10 };
		Assert.Contains("type=INCREMENTAL", a.ToString());
		Assert.Contains("steps=3/10", a.ToString());
		Assert.Contains("type=STANDARD", new Achievement().ToString());
	}
}
