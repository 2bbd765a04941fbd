using UnityEngine;

public class ParticleSortingLayer : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Puts the particles on the "foreground" layer at order 5, so they draw above sprites with
		// lower orders on that layer.
		particleSystem.renderer.sortingLayerName = "foreground";
		particleSystem.renderer.sortingOrder = 5;
	}
	// Update is called once per frame
	void Update () {
	}
}
