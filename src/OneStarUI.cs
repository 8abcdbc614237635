/*
 * A MonoBehaviour whose Start and Update bodies are empty, so it runs no code.
 */
using UnityEngine;

public class OneStarUI : MonoBehaviour {
	void Start () {
	}

	void Update () {
	}
}
