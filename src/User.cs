/*
 * Resets the Shoot and Punch animator floats to 0 after Mgr_Play sets them to 0.1 when firing.
 */
using UnityEngine;

public class User : MonoBehaviour {
    private Animator ant;
    void Start() {
        ant = GetComponent<Animator>();
    }
    void Update () {
		
	}
    public void ShootEnd() { ant.SetFloat("Shoot", 0f); }
    public void PunchEnd() { ant.SetFloat("Punch", 0f); }
}
