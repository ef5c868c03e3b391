// A small working replacement for iTween, which no registry serves.
using System;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutBounce, easeInSine, easeOutSine }

	object[] args;
	Vector3 from;
	float start;

	// Names and values in turn.
	public static object[] Hash (params object[] args) => args;

	/// <summary>
	/// Reads the value that follows a name in the flat array; iTween's Hash instead builds a
	/// Hashtable.
	/// </summary>
	object Get (string name) => args[Array.IndexOf (args, name) + 1];

	public static void MoveTo (GameObject target, object[] args) => Tween (target, args, target.transform.position);

	public static void RotateTo (GameObject target, object[] args) => Tween (target, args, target.transform.eulerAngles);

	static void Tween (GameObject target, object[] args, Vector3 from) {
		var tween = target.GetComponent<iTween> () ?? target.AddComponent<iTween> ();
		(tween.args, tween.from, tween.start) = (args, from, Time.time);
	}

	void Update () {
		if (args == null)
			return;
		float p = Math.Min (1, (Time.time - start) / (float) Get ("time"));
		bool rotate = Array.IndexOf (args, "rotation") >= 0;
		var to = (Vector3) Get (rotate ? "rotation" : "position");
		if (rotate)
			to.z = from.z + ((to.z - from.z) % 360 + 540) % 360 - 180;
		var now = p < 1 ? from + (to - from) * Ease ((EaseType) Get ("easetype"), p) : to;
		if (rotate)
			transform.eulerAngles = now;
		else
			transform.position = now;
		if (p == 1)
			args = null;
	}

	static float Ease (EaseType ease, float p) => ease switch {
		EaseType.linear => p,
		EaseType.easeInSine => 1 - (float) Math.Cos (p * Math.PI / 2),
		EaseType.easeOutSine => (float) Math.Sin (p * Math.PI / 2),
		_ => Bounce (p * 2.75f)
	};

	// Arcs of a parabola between these ends.
	static float Bounce (float x) {
		float[] ends = { -1, 1, 2, 2.5f, 2.75f };
		int i = Array.FindIndex (ends, e => x <= e);
		float half = (ends[i] - ends[i - 1]) / 2;
		x -= ends[i] - half;
		return 1 - half * half + x * x;
	}
}
