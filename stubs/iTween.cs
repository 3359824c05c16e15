// Stand-in for the iTween tweening library (not the library itself): a small working replacement
// with only what the scripts call. ValueTo runs as a component on its target: each frame it advances
// by Time.deltaTime, sends the eased value to onupdate, ends on exactly "to", then sends oncomplete
// and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutQuad }

	Hashtable args;
	float elapsed;

	/// <summary>A Hashtable from name, value, name, value, ...</summary>
	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Tweens a float from "from" to "to" over "time" seconds.</summary>
	public static void ValueTo (GameObject target, Hashtable args) {
		target.AddComponent<iTween>().args = args;
	}

	void Update () {
		float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
		float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
		elapsed += Time.deltaTime;
		float t = time > 0 ? Math.Min(elapsed / time, 1) : 1;
		if (args["easetype"] is EaseType.easeOutQuad) t = t * (2 - t);
		bool done = elapsed >= time;
		Send("onupdate", done ? to : from + (to - from) * t);
		if (done) {
			Send("oncomplete", null);
			Destroy(this);
		}
	}

	void Send (string callback, object value) {
		if (args[callback] is string method) (args[callback + "target"] as GameObject ?? gameObject).SendMessage(method, value);
	}
}
