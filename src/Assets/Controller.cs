/*
 * Runs a tap-timing game: the object spins each frame and the player taps while it overlaps the
 * "Dot" trigger, each hit counting the score down from the saved level toward a win. Awake loads
 * the level from PlayerPrefs, and Update turns each tap into Setup, Starting, Lose or HitIt
 * according to the setup and playing flags. The trigger callbacks keep winSpot true only while the
 * dot overlaps. The Lose and Win coroutines play effects and use active and cantTouch to block
 * input until they finish.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Controller : MonoBehaviour {



	public float speed;
	public bool playing = true;
	public bool winSpot;
	public int direction;
	public bool setup = true;
	public GameObject dot;
	public int level = 1;
	public int score = 1;
	public GameObject scoreUI;
	public GameObject levelUI;
	public GameObject lockObj;
	public bool active = true;
	public bool cantTouch;
	public GameObject Bonk;
	public GameObject Jingle1;
	public GameObject Jingle3;
	public GameObject LoseSFX;
	public int plays = 1;

	/// <summary>
	/// On first run it writes the marker key and level 1; later runs read the level, which only Win
	/// saves.
	/// </summary>
	void Awake(){
		if (PlayerPrefs.HasKey("previoussave"))
			{
			print("Previous save found");
			level = PlayerPrefs.GetInt("level");
			PlayerPrefs.Save();
			}
		else
			{
			print("Previous save not found - creating defaults");
			PlayerPrefs.SetString("previoussave","Save Exists");
			PlayerPrefs.SetInt("level",1);
			PlayerPrefs.Save();
			level = PlayerPrefs.GetInt("level");
			}
	}

	void Start () {
		

		// Score starts equal to the level, so level 3 needs three hits to win.
		score = level;
		scoreUI.GetComponent<UnityEngine.UI.Text>().text = score.ToString();
		levelUI.GetComponent<UnityEngine.UI.Text>().text = "LEVEL: " + level.ToString();


	}
	
	// Update is called once per frame
	void Update () {



		// active is cleared for the whole of Win, and cantTouch during the loss shake.
		if (active && !cantTouch) {

			if (playing)
				transform.Rotate (Vector3.forward * (speed * Time.deltaTime));

			if (Input.GetMouseButtonDown (0)) {
				// After a loss (setup false, playing false) a tap re-places the dot; the next tap,
				// with setup now true, starts play.
				if ((!setup && !playing)) {
					Setup ();
				} else if (!playing && setup) {
					Starting ();
				} else if (playing)
					if (!winSpot) {
						StartCoroutine (Lose ());	
					} else if (winSpot) {
						HitIt ();
					}
			}
		}

	}

	public void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Dot" && playing)
			winSpot = true;
	}

	/// <summary>
	/// Leaving the dot while still in the win spot counts as a miss.
	/// </summary>
	public void OnTriggerExit2D(Collider2D other){
		if (other.tag == "Dot" && playing && winSpot) {
			cantTouch = true;
			StartCoroutine (Cooldown ());
			StartCoroutine (Lose ());
		}
	}

	public IEnumerator Cooldown()
	{
		yield return new WaitForSeconds(0.3f);
		cantTouch = false;
	}

	/// <summary>
	/// Setup is reached from Update after a loss and from Win; it resets the score display and
	/// places a new dot.
	/// </summary>
	public void Setup(){
		
		score = level;
		scoreUI.GetComponent<UnityEngine.UI.Text>().text = score.ToString();
		levelUI.GetComponent<UnityEngine.UI.Text>().text = "LEVEL: " + level.ToString();
		Quaternion rotation = transform.rotation;
		rotation.z = 0;
		transform.rotation = rotation;
		// The int overload excludes the upper bound, so the dot lands between -120 and -41
		// degrees.
		int rand = Random.Range (-120, -40);
		Vector3 difference = dot.transform.eulerAngles;
		difference.z = rand;
		dot.transform.eulerAngles = difference;
		dot.active = true;
		setup = true;
	}

	public void Starting(){
		setup = false;
		playing = true;
	}

	/// <summary>
	/// Each loss adds one to plays, which starts at 1, so the ad plays on every sixth loss before
	/// the counter resets.
	/// </summary>
	public IEnumerator Lose(){
		plays += 1;
		LoseSFX.GetComponent<AudioSource> ().Play ();
		dot.active = false;
		cantTouch = true;
		playing = false;
		winSpot = false;
		// HitIt negates speed and toggles direction on each hit, so direction 1 means speed is
		// reversed; flipping it back restores the starting spin sense.
		if (direction == 1) {
			direction = 0;
			speed = -speed;
		}
		// Shakes the parent to +8, then -8, then 0 degrees over 0.12 s, while taps stay blocked.
		iTween.RotateTo (transform.parent.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 8), "time", 0.03f, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.03f);
		iTween.RotateTo (transform.parent.gameObject, iTween.Hash("rotation", new Vector3(0, 0, -8), "time", 0.06f, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.06f);
		iTween.RotateTo (transform.parent.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", 0.03f, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.03f);
		cantTouch = false;

		if (plays == 7) {
			plays = 1;
			GameObject.Find ("AdsObject").GetComponent<UnityAds> ().playAd ();
		}
	}

	/// <summary>
	/// Level is incremented and saved first, so quitting mid-animation still keeps the progress.
	/// </summary>
	public IEnumerator Win(){


		level += 1;
		PlayerPrefs.SetInt("level",level);
		PlayerPrefs.Save ();
		active = false;
		playing = false;
		winSpot = false;

		iTween.MoveTo (lockObj.gameObject, iTween.Hash("position", new Vector3(lockObj.transform.position.x, lockObj.transform.position.y + 1.2f, lockObj.transform.position.z), "time", 0.6f, "easetype", iTween.EaseType.easeOutBounce));
		Jingle1.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (0.1f);
		Bonk.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (0.1f);
		Jingle3.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (0.5f);
		scoreUI.active = false;
		// The camera slides 10 units left, jumps to the mirrored x, then slides back to 0. For
		// example, 0 goes to -10, then 10, then 0, so the new level comes in from the other side.
		iTween.MoveTo (Camera.main.gameObject, iTween.Hash("position", new Vector3(Camera.main.transform.position.x - 10, Camera.main.transform.position.y, Camera.main.transform.position.z), "time", 0.6f, "easetype", iTween.EaseType.easeInSine));
		yield return new WaitForSeconds (0.6f);

		Setup ();
		Camera.main.transform.position = new Vector3(-Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
		// Undoes the 1.2 unit lift from the start of Win.
		lockObj.transform.position = new Vector3(lockObj.transform.position.x, lockObj.transform.position.y - 1.2f, lockObj.transform.position.z);

		// Setup leaves direction and speed alone, so they are reset here.
		if (direction == 1) {
			direction = 0;
			speed = -speed;
		}

		score = level;
		scoreUI.GetComponent<UnityEngine.UI.Text> ().text = score.ToString ();
		levelUI.GetComponent<UnityEngine.UI.Text> ().text = "LEVEL: " + level.ToString ();
		iTween.MoveTo (Camera.main.gameObject, iTween.Hash("position", new Vector3(0, Camera.main.transform.position.y, Camera.main.transform.position.z), "time", 0.6f, "easetype", iTween.EaseType.easeOutSine));
		yield return new WaitForSeconds (0.6f);

		scoreUI.active = true;
		active = true;

		levelUI.GetComponent<UnityEngine.UI.Text> ().text = "LEVEL: " + level.ToString ();
	}

	public void HitIt(){
		score -= 1;
		scoreUI.GetComponent<UnityEngine.UI.Text>().text = score.ToString();
		// At zero the level is won; otherwise the spin reverses and the dot moves.
		if (score == 0) {
			StartCoroutine (Win ());

		} else {
			Bonk.GetComponent<AudioSource> ().Play ();
			speed = (-speed);
		winSpot = false;

		if (direction == 0)
			direction = 1;
		else
			direction = 0;


		// The dot is offset 41 to 120 degrees from the current angle, on the side set by
		// direction. For example, at z=200 with direction 1 and a draw of -80, the dot goes to
		// 280.
		if (direction == 0) {
			float rand = transform.eulerAngles.z + Random.Range (-120, -40);
			Vector3 difference = dot.transform.eulerAngles;
			difference.z = rand;
			dot.transform.eulerAngles = difference;
		} else {
			float rand = transform.eulerAngles.z - Random.Range (-120, -40);
			Vector3 difference = dot.transform.eulerAngles;
			difference.z = rand;
			dot.transform.eulerAngles = difference;
		}

		}
	}



}
