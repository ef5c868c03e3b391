/*
 * Drives the game through the stub engine at a fixed 1/60 s frame, checking the splash fade,
 * misses ending rounds with an ad on the sixth, and a saved level opening the lock. Each test
 * registers the scenes and deletes the saved marker so the game starts fresh; helpers load the
 * Game scene, step frames with an optional tap, and wait on conditions.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {
	const float frame = 1 / 60f;

	public GameTests () {
		Program.Register ();
		// The stub keeps each pref in a file named after its key, so this makes
		// HasKey("previoussave") false.
		File.Delete ("previoussave.pref");
	}

	static Controller Load () {
		Application.LoadLevel ("Game");
		// The scene is built at the end of the first frame, so Start only runs on the second.
		Run (2 * frame);
		return GameObject.Find ("Needle").GetComponent<Controller> ();
	}

	static void Run (float seconds, bool tap = false) {
		// Only the first frame of each call carries the tap.
		for (float t = 0; t < seconds; t += frame, tap = false)
			Application.Frame (frame, tap);
	}

	static void Until (Func<bool> done) {
		// Fails once 1000 frames, about 16.7 seconds, pass without the condition.
		for (int i = 0; !done (); Assert.True (++i < 1000))
			Run (frame);
	}

	static void Hit (Controller game) {
		Until (() => game.winSpot);
		Run (frame, true);
	}

	static (string, string) Texts (Controller game) => (game.scoreUI.GetComponent<Text> ().text, game.levelUI.GetComponent<Text> ().text);

	[Fact]
	public void SplashFadesInAndOutThenLoadsGame () {
		Application.LoadLevel ("Splash");
		Run (frame);
		var sprite = GameObject.Find ("Splash").GetComponent<SpriteRenderer> ();
		Assert.Equal (0, sprite.color.a);
		Run (1.5f);
		Assert.True (sprite.color.a >= 1);
		Until (() => GameObject.Find ("Needle") != null);
		Assert.True (sprite.color.a <= 0);
	}

	[Fact]
	public void MissesEndRoundsAndTheSixthShowsAnAd () {
		var output = new StringWriter ();
		Console.SetOut (output);
		var game = Load ();
		Run (0.1f, true);
		Assert.True (game.playing && game.transform.eulerAngles.z != 0);
		Run (0.5f, true);
		Assert.False (game.playing || game.dot.active);
		Run (frame, true);
		Assert.True (game.transform.eulerAngles.z == 0 && game.dot.active);
		// Random.Range(-120, -40) in Program.Game reads back as 240 to 319 here.
		Assert.InRange (game.dot.transform.eulerAngles.z, 240, 320);
		Run (frame, true);
		Until (() => game.winSpot);
		Until (() => !game.playing);
		Assert.False (game.dot.active);
		Run (0.4f);
		for (int i = 0; i < 4; i++) {
			Assert.DoesNotContain ("ad shown", output.ToString ());
			Run (frame, true);
			Run (0.1f, true);
			Run (0.4f, true);
		}
		Assert.Contains ("ad shown", output.ToString ());
		Assert.Equal (1, game.plays);
	}

	[Fact]
	public void SavedLevelLoadsAndHitsOpenTheLock () {
		Load ();
		Assert.True (PlayerPrefs.HasKey ("previoussave") && PlayerPrefs.GetInt ("level") == 1);
		PlayerPrefs.SetInt ("level", 2);
		var game = Load ();
		Assert.Equal (("2", "LEVEL: 2"), Texts (game));
		var shackle = game.lockObj.transform;
		Run (frame, true);
		Hit (game);
		Assert.True (Texts (game) == ("1", "LEVEL: 2") && game.speed > 0);
		Assert.InRange ((game.dot.transform.eulerAngles.z - game.transform.eulerAngles.z + 360) % 360, 40, 120);
		Hit (game);
		Run (0.7f);
		Assert.Equal (1.2f, shackle.position.y, 3);
		Until (() => game.active);
		Assert.Equal (3, PlayerPrefs.GetInt ("level"));
		Assert.Equal (0, shackle.position.y, 3);
		Assert.Equal (0, Camera.main.transform.position.x, 3);
		Assert.Equal (("3", "LEVEL: 3"), Texts (game));
	}
}
