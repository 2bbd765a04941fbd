// The start: plays Unity's part on the stand-ins of stubs/. It loads the scene "Play", runs the
// player loop and delivers the player's buttons and keys and the physics engine's touches, read
// from standard input one command a line, and prints the state after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	const string Usage = "commands: wait S | fire | bomb | pause | resume | board | scene NAME | back | hit N TAG | event NAME";
	const float FixedStep = 0.02f;

	public static void Main() {
		Mgr_Play play = Load();
		Show();
		string line;
		while (Application.loadedLevelName == "Play" && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string command = words.Length > 0 ? words[0] : "";
			float seconds;
			int n;
			if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
				Wait(seconds);
			} else if (command == "fire") { play.User1Fire(); }
			else if (command == "bomb") { play.User1FireBomb(); }
			else if (command == "pause") { play.Display_Canvas_PauseMenu(); }
			else if (command == "resume") { play.ReturnGame(); }
			else if (command == "board") { play.ConnectBoard(); }
			else if (command == "scene" && words.Length == 2) {
				play.MoveScene(words[1]);
				if (Application.loadedLevelName == "Play") { play = Load(); }
			} else if (command == "back") {
				Input.Held.Add(KeyCode.Escape);
				Engine.Frame(FixedStep);
				Input.Held.Remove(KeyCode.Escape);
			} else if (command == "hit" && words.Length == 3 && int.TryParse(words[1], out n)) {
				Console.WriteLine(Hit(n, words[2]));
			} else if (command == "event" && words.Length == 2) { GameObject.Find("pfUser1(Clone)").SendMessage(words[1]); }
			else {
				Console.WriteLine(Usage);
				continue;
			}
			if (Application.loadedLevelName == "Play") { Show(); }
			else { Console.WriteLine("level " + Application.loadedLevelName + " loaded; this project holds only Play"); }
		}
	}

	/// <summary>Loads Play and runs its first frame.</summary>
	public static Mgr_Play Load() {
		Mgr_Play play = Scene.Load();
		Engine.Frame(FixedStep);
		return play;
	}
	/// <summary>Runs the player loop for that many seconds, in fixed steps.</summary>
	public static void Wait(float seconds) {
		for (int i = 0; i < Math.Round(seconds / FixedStep); i++) { Engine.Frame(FixedStep); }
	}

	/// <summary>The physics engine's part: zombie n is touched by the newest active object tagged tag.</summary>
	public static string Hit(int n, string tag) {
		Zombie[] zombies = UnityEngine.Object.FindObjectsOfType<Zombie>();
		GameObject[] tagged = GameObject.FindGameObjectsWithTag(tag);
		if (n < 0 || n >= zombies.Length) { return "no zombie " + n; }
		if (tagged.Length == 0) { return "no active object tagged " + tag; }
		zombies[n].gameObject.SendMessage("OnTriggerEnter2D", tagged.Last().GetComponent<Collider2D>());
		return "zombie " + n + " touched by " + tagged.Last().name;
	}

	static void Show() {
		Console.WriteLine("time {0:0.00}  score {1}  best {2}  shots {3}  bombs {4}  hearts {5} ({6})", Engine.time, Mgr_Play.score,
			Mgr_Play.highscore, Mgr_Play.cnt_ball, Mgr_Play.cnt_bomb, Mgr_Play.heart, string.Join(" ", Shown("Heart", "H", 1).Select(t => t.gameObject.name)));
		Console.WriteLine("boards  score [{0}]  best [{1}]  shots [{2}]  bombs [{3}]", Digits("ScoreBoard"), Digits("ScoreBoard_H"), Digits("Score_Ball"), Digits("Score_Bomb"));
		Console.WriteLine("game over menu {0}  pause menu {1}  timeScale {2}  level {3}", GameObject.Find("Canvas_PlayMenu") != null,
			GameObject.Find("Canvas_PauseMenu") != null, Time.timeScale, Application.loadedLevelName);
		GameObject user = GameObject.Find("pfUser1(Clone)");
		Animator ant = user.GetComponent<Animator>();
		Console.WriteLine("player  Shoot {0}  Punch {1}  punch shows {2}  aim {3:0}", ant.GetFloat("Shoot"), ant.GetFloat("Punch"),
			user.transform.FindChild("oPunch").gameObject.activeSelf, user.transform.eulerAngles.z);
		Console.WriteLine("doors  left Open {0}  right Open {1}", Open("oDoorL"), Open("oDoorR"));
		GameObject hit = Engine.Roots.LastOrDefault(g => g.name == "pfHit(Clone)");
		if (hit != null) { Console.WriteLine("hit effect  layer {0}  order {1}", hit.GetComponent<Renderer>().sortingLayerName, hit.GetComponent<Renderer>().sortingOrder); }
		Console.WriteLine("clones  " + string.Join("  ", Engine.Roots.Where(g => g.name.EndsWith("(Clone)")).GroupBy(g => g.name).Select(g => g.Key + " x" + g.Count())));
		Zombie[] zombies = UnityEngine.Object.FindObjectsOfType<Zombie>();
		for (int i = 0; i < zombies.Length; i++) {
			Vector3 p = zombies[i].transform.position;
			Console.WriteLine("zombie {0} at ({1:0.00}, {2:0.00})", i, p.x, p.y);
		}
	}
	/// <summary>The children named prefix and a number from first on that show, in order.</summary>
	static Transform[] Shown(string name, string prefix, int first) {
		Transform parent = GameObject.Find(name).transform;
		return Enumerable.Range(first, 10).Select(i => parent.FindChild(prefix + i)).Where(t => t != null && t.gameObject.activeSelf).ToArray();
	}
	/// <summary>The sprite names a digit board shows, left to right.</summary>
	public static string Digits(string board) { return string.Join(" ", Shown(board, "Num", 0).Select(t => t.GetComponent<SpriteRenderer>().sprite.name)); }
	static int Open(string door) { return GameObject.Find(door).GetComponent<Animator>().GetInteger("Open"); }
}
