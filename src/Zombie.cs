/*
 * Moves a zombie toward the player each frame and handles what hits it. A shot, a bomb, the player
 * or the punch frees a spawn slot in Mgr_Play, and every hit except the player's touch adds
 * points. A punch does not remove the zombie at once; it sends it flying for a second first.
 */
using UnityEngine;

public class Zombie : MonoBehaviour {
	public Transform User1;
	public AudioClip acDead, acBomb, acZombie, acDeadZom;
	Vector3 AudioPos; Quaternion qtnZombieRot;
	public Transform trHit, trNum, trHeart;
	float speed = 0.16f, dead_speed = 4;
	bool HitPunch = false;

	void Start () {
		AudioPos = new Vector3 (0, 0, -20);
	}
	Vector3 v_diff;
	float atan2;

	void Update () {
		if (Mgr_Play.heart == 0) {return;}
		if (HitPunch == false) {
			// Turns the zombie so its local down points at the player, then walks down at 0.16
			// units per second. With the player straight to the right, atan2 is 0, the rotation is
			// 90, and -up is (1, 0).
			v_diff = (User1.position - transform.position);
			atan2 = Mathf.Atan2 (v_diff.y, v_diff.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler (0, 0, atan2 + 90);
			transform.Translate (-Vector3.up * Time.deltaTime * speed);
		} else {
			// A punched zombie keeps the punch's rotation, flies along its up at 4 units per
			// second and spins its oBody child until the delayed destroy.
			transform.rotation = qtnZombieRot;
			transform.Translate (Vector3.up * Time.deltaTime * dead_speed);
			transform.FindChild ("oBody").Rotate (0, 0, 10);
		}
	}
	/// <summary>
	/// Shots, bombs and contact with the player destroy the zombie at once. Only shots and bombs
	/// add 10 points; contact with the player costs a heart instead. A punched zombie takes no more
	/// touches.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
        if (Mgr_Play.heart == 0 || HitPunch) { return; }
		if (col.tag == "Ball") {
			AudioSource.PlayClipAtPoint (acDead, AudioPos);
			AudioSource.PlayClipAtPoint (acDeadZom, AudioPos);
		} else if (col.tag == "Ball_Bomb") {
			AudioSource.PlayClipAtPoint (acBomb, AudioPos);
			AudioSource.PlayClipAtPoint (acDeadZom, AudioPos);
			MakeBombCircle (col);
		} else if (col.tag == "Player") {
			AudioSource.PlayClipAtPoint (acDead, AudioPos);
			Instantiate (trHit, transform.position, Quaternion.identity);
			Instantiate (trHeart, col.transform.position, Quaternion.identity);
			Mgr_Play.heart--;
		}
		if (col.tag == "Ball" || col.tag == "Ball_Bomb" || col.tag == "Player") {
			if (Mgr_Play.currentZombie > 0) { Mgr_Play.currentZombie -= 1; }
			if (col.tag == "Ball" || col.tag == "Ball_Bomb") {
				Instantiate (trHit, transform.position, Quaternion.identity);
				Instantiate (trNum, transform.position, Quaternion.identity);
				if (Mgr_Play.score < Mgr_Play.MaxScore) {
					Mgr_Play.score += 10;
				}
				Destroy (col.gameObject);
			}
			Destroy (gameObject);
		}
		if (col.tag == "PUNCH") {
			if (Mgr_Play.currentZombie > 0) { Mgr_Play.currentZombie -= 1; }
			AudioSource.PlayClipAtPoint (acDeadZom, AudioPos);
			Instantiate (trHit, transform.position, Quaternion.identity);
			Instantiate (trNum, transform.position, Quaternion.identity);
			if (Mgr_Play.score < Mgr_Play.MaxScore) {
				Mgr_Play.score += 10;
			}
			// Saves the punch's rotation for the flight in Update. HitPunch then blocks any
			// further triggers.
			qtnZombieRot = Quaternion.Euler(col.transform.eulerAngles);
			Destroy (gameObject, 1.0f);
			HitPunch = true;
		}
	}
	/// <summary>
	/// Spawns ten bomb-circle clones at 36-degree steps from 0 to 324, keeping the zombie's x and y
	/// angles, then moves each clone to the zombie's position.
	/// </summary>
	void MakeBombCircle(Collider2D col){
		for (int i = 0; i < 10; i++) {
			Vector3 eularAngle = transform.rotation.eulerAngles;
			eularAngle.z = 36*i;
			GameObject oClone =  Instantiate (Resources.Load ("Prefabs/pfBombCircle"), col.transform.position, Quaternion.Euler(eularAngle)) as GameObject;
			oClone.transform.position = transform.position;
		}
	}
}
