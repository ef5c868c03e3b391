// Plays the Unity player's part: builds the scenes, runs the frames, taps on Enter, prints the screen.
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	public static void Register () {
		// LoadLevel finds a scene here by name and runs its action to build it.
		Application.scenes["Splash"] = Splash;
		Application.scenes["Game"] = Game;
	}

	public static void Splash () {
		var splash = new GameObject ("Splash");
		splash.AddComponent<SpriteRenderer> ().color = new Color { r = 1, g = 1, b = 1, a = 1 };
		splash.AddComponent<SplashScreen> ();
	}

	public static void Game () {
		// Camera.main finds the camera by this tag.
		With<Camera> ("Camera").tag = "MainCamera";
		var needle = With<Collider2D> ("Needle");
		var dot = With<Collider2D> ("Dot");
		dot.tag = "Dot";
		// Random.Range excludes its maximum, so the dot starts between -120 and -41 degrees, which
		// eulerAngles reads back as 240 to 319.
		dot.transform.eulerAngles = new Vector3 (0, 0, Random.Range (-120, -40));
		needle.transform.parent = dot.transform.parent = new GameObject ("Lock").transform;
		foreach (var o in new[] { needle, dot }) {
			// Each centre sits one unit out along the object's rotated offset; with radius 0.2
			// each, needle and dot touch once their centres come within 0.4 of each other.
			o.GetComponent<Collider2D> ().radius = 0.2f;
			o.GetComponent<Collider2D> ().offset = new Vector3 (0, 1, 0);
		}
		var controller = needle.AddComponent<Controller> ();
		controller.speed = -100;
		controller.playing = false;
		controller.dot = dot;
		controller.lockObj = new GameObject ("Shackle");
		controller.scoreUI = With<Text> ("Score");
		controller.levelUI = With<Text> ("Level");
		controller.Bonk = With<AudioSource> ("Bonk");
		controller.Jingle1 = With<AudioSource> ("Jingle1");
		controller.Jingle3 = With<AudioSource> ("Jingle3");
		controller.LoseSFX = With<AudioSource> ("LoseSFX");
		With<UnityAds> ("AdsObject");
	}

	static GameObject With<T> (string name) where T : Component, new () {
		var o = new GameObject (name);
		o.AddComponent<T> ();
		return o;
	}

	/// <summary>
	/// Counted up by the input thread and down by the frame loop, one tap per frame.
	/// </summary>
	static int taps;

	public static void Main () {
		Register ();
		Application.LoadLevel ("Splash");
		var input = Task.Run (() => {
			while (System.Console.ReadLine () != null)
				Interlocked.Increment (ref taps);
		});
		var clock = Stopwatch.StartNew ();
		// Runs until standard input ends and every counted tap has been given to a frame.
		for (float last = 0, now, frames = 0; !input.IsCompleted || taps > 0; last = now) {
			Thread.Sleep (16);
			now = (float) clock.Elapsed.TotalSeconds;
			// taps is checked before the decrement, so a frame only reports a tap when one was
			// waiting.
			Application.Frame (now - last, taps > 0 && Interlocked.Decrement (ref taps) >= 0);
			// Prints every fifteenth frame, roughly four times a second with 16 ms sleeps.
			if (++frames % 15 > 0)
				continue;
			// Null while the splash scene is up, and then the splash alpha is printed instead.
			var c = GameObject.Find ("Needle")?.GetComponent<Controller> ();
			System.Console.WriteLine (c == null ? $"splash {GameObject.Find ("Splash")?.GetComponent<SpriteRenderer> ().color.a:0.00}"
				: $"needle {c.transform.eulerAngles.z:0} dot {(c.dot.active ? $"{c.dot.transform.eulerAngles.z:0}" : "hidden")} score {c.scoreUI.GetComponent<Text> ().text} {c.levelUI.GetComponent<Text> ().text}");
		}
	}
}
