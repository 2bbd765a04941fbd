// Builds in code, with blank placeholder art, what the Unity scene "Play" and its prefabs hold:
// no Unity scene or prefab files here.
using UnityEngine;

public static class Scene {
	/// <summary>Loads "Play" and returns its Mgr_Play; the player loop starts it.</summary>
	public static Mgr_Play Load() {
		// LoadLevel empties Engine.Roots, so it has to come before anything is built; every root
		// added after it belongs to the new scene.
		Application.LoadLevel("Play");
		Object[] numbers = new Object[30];
		// Thirty sprites named by their index 0 to 29, so the names a digit board shows tell which
		// entry of the table it picked.
		for (int i = 0; i < numbers.Length; i++) { numbers[i] = new Sprite { name = i.ToString() }; }
		Resources.Assets["Img/number"] = numbers;

		// Prefabs are never added to Engine.Roots: Find and the player loop do not see them until
		// Instantiate copies them in as roots named with "(Clone)".
		GameObject user = Prefab("pfUser1", "Player");
		user.AddComponent<Animator>();
		user.AddComponent<User>();
		// oPunch needs its own Collider2D because Program.Hit passes the touching object's
		// Collider2D, and the PUNCH tag sits on this child, not on a Prefab.
		Child(user, "oPunch", "PUNCH").AddComponent<Collider2D>();
		// The user is at the origin with no turn, so this is stored as local (0, 0.4); clones keep
		// it, and it turns with the player's aim.
		Child(user, "Point", "Untagged").transform.position = new Vector3(0, 0.4f, 0);
		// Resources.Load hands back the first element of this array.
		Resources.Assets["Prefabs/pfUser1"] = new Object[] { user };
		Resources.Assets["Prefabs/pfBombCircle"] = new Object[] { new GameObject("pfBombCircle") };

		GameObject hit = new GameObject("pfHit");
		hit.AddComponent<ParticleSystem>();
		hit.AddComponent<Renderer>();
		hit.AddComponent<ParticleSortingLayer>();
		GameObject zombie = Prefab("pfZombie", "Untagged");
		Child(zombie, "oBody", "Untagged");
		Zombie z = zombie.AddComponent<Zombie>();
		z.User1 = user.transform;
		z.trHit = hit.transform;
		z.trNum = new GameObject("pfPoints").transform;
		z.trHeart = new GameObject("pfHeartLost").transform;
		Clips(z);

		Mgr_Play m = Root("Mgr_Play").AddComponent<Mgr_Play>();
		m.oZombie = zombie;
		m.oMissile01 = Prefab("pfMissile", "Ball");
		m.oBomb = Prefab("pfBomb", "Ball_Bomb");
		m.pGunFlame = new GameObject("pfGunFlame").AddComponent<ParticleEmitter>();
		m.oHumanMan = new GameObject("pfHumanMan");
		m.oHumanWoman = new GameObject("pfHumanWoman");
		Clips(m);
		m.oHeart = Root("Heart");
		// Hearts are numbered H1 to H3, the numbering Program.Shown reads from 1.
		for (int i = 1; i <= 3; i++) { Child(m.oHeart, "H" + i, "Untagged"); }
		m.oDoorL = Root("oDoorL");
		m.oDoorL.AddComponent<Animator>();
		m.oDoorR = Root("oDoorR");
		m.oDoorR.AddComponent<Animator>();
		m.Canvas_PlayMenu = Root("Canvas_PlayMenu").AddComponent<Canvas>();
		m.Canvas_PauseMenu = Root("Canvas_PauseMenu").AddComponent<Canvas>();
		// Slot counts are 10, 10, 3 and 2. Each T must declare public fields pfNum0 up to
		// pfNum(slots - 1), or GetField gives null and SetValue throws.
		Board<ScoreBoard>(10);
		Board<ScoreBoard_H>(10);
		Board<Score_Ball>(3);
		Board<Score_Bomb>(2);
		return m;
	}

	/// <summary>
	/// Only objects added to Engine.Roots, as here, are part of the scene.
	/// </summary>
	static GameObject Root(string name) {
		GameObject go = new GameObject(name);
		Engine.Roots.Add(go);
		return go;
	}
	/// <summary>
	/// Every prefab gets a Collider2D, so Program.Hit finds one on whichever tagged clone is
	/// newest.
	/// </summary>
	static GameObject Prefab(string name, string tag) {
		GameObject go = new GameObject(name) { tag = tag };
		go.AddComponent<Collider2D>();
		return go;
	}
	/// <summary>
	/// Parented right after creation. Transform.parent keeps local values, so positions set later
	/// count from the parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name, string tag) {
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent.transform;
		return go;
	}
	/// <summary>Each AudioClip field gets a blank clip named after the field.</summary>
	static void Clips(object behaviour) {
		// GetFields() with no arguments lists public fields only, so a non-public AudioClip field
		// stays null.
		foreach (var field in behaviour.GetType().GetFields()) {
			if (field.FieldType == typeof(AudioClip)) { field.SetValue(behaviour, new AudioClip { name = field.Name }); }
		}
	}
	/// <summary>A digit board with its slots, each a child with a SpriteRenderer, set into pfNum0, pfNum1, ...</summary>
	static void Board<T>(int slots) where T : MonoBehaviour, new() {
		// The board is named after its type, and that is the name Program.Digits finds it by.
		GameObject board = Root(typeof(T).Name);
		T b = board.AddComponent<T>();
		for (int i = 0; i < slots; i++) {
			GameObject slot = Child(board, "Num" + i, "Untagged");
			slot.AddComponent<SpriteRenderer>();
			typeof(T).GetField("pfNum" + i).SetValue(b, slot);
		}
	}
}
