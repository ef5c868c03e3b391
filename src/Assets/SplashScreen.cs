/*
 * Fades the sprite in from alpha 0 by 0.02 per frame (about 50 frames), holds it for 2 s, fades it
 * out at the same rate, then loads the "Game" scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SplashScreen : MonoBehaviour {

	public int taps;
	// Use this for initialization
	void Awake () {
	
		// Alpha starts at 0 so the half-second wait shows nothing.
		var tempColor = GetComponent<SpriteRenderer> ().color;
		tempColor.a = 0;
		GetComponent<SpriteRenderer> ().color = tempColor;
		StartCoroutine (Splash ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public IEnumerator Splash (){
	yield return new WaitForSeconds (0.5f);

		while (GetComponent<SpriteRenderer> ().color.a < 1) {
			var tempColor = GetComponent<SpriteRenderer> ().color;
			tempColor.a = GetComponent<SpriteRenderer> ().color.a + 0.02f;
			GetComponent<SpriteRenderer> ().color = tempColor;
			
			yield return null;
		}
		yield return new WaitForSeconds (2f);
		// The loop stops once alpha reaches 0 or less.
		while (GetComponent<SpriteRenderer> ().color.a > 0) {
			var tempColor = GetComponent<SpriteRenderer> ().color;
			tempColor.a = GetComponent<SpriteRenderer> ().color.a - 0.02f;
			GetComponent<SpriteRenderer> ().color = tempColor;
			yield return null;
		}
	// Loads the scene by name, so a scene called "Game" must be in the build.
	Application.LoadLevel("Game");
	}


}
