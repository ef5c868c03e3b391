using UnityEngine;
using System.Collections;

[System.Serializable]
public class SplashScreen : MonoBehaviour {

	public int taps;
	// Use this for initialization
	void Awake () {
	
		float a = 0;
		var tempColor = ((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).color;
		tempColor.a = a;
		((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).color = tempColor;
		StartCoroutine (Splash ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public IEnumerator Splash (){
	yield return new WaitForSeconds (0.5f);

		while (((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).color.a < 1) {
			var tempColor = ((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).color;
			tempColor.a = ((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).color.a + 0.02f;
			((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).color = tempColor;
			
			yield return null;
		}
		yield return new WaitForSeconds (2f);
		while (((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).color.a > 0) {
			var tempColor = ((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).color;
			tempColor.a = ((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).color.a - 0.02f;
			((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).color = tempColor;
			yield return null;
		}
	Application.LoadLevel("Game");
	}


}
