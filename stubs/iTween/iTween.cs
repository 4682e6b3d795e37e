// Stand-in for Pixelplacement's iTween (Hash, MoveBy, RotateBy): a component that moves or turns its object over time with iTween's delay, loop and ease rules.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, pingPong }

	public string type;
	public Vector3 amount;          // move: units; rotate: degrees
	public float time = 1f;
	public float delay;
	public LoopType loopType = LoopType.none;
	public string easeType = "easeOutExpo";

	Vector3 mStart;
	float mWait;
	float mRunningTime;
	bool mReverse;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) table.Add(args[i], args[i + 1]);
		return table;
	}

	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", 1f); }

	// Amounts are fractions of a whole turn.
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", 360f); }

	static void Launch(GameObject target, Hashtable args, string type, float unit)
	{
		// iTween takes the keys in any case.
		Hashtable lowerArgs = new Hashtable();
		foreach (DictionaryEntry e in args) lowerArgs[e.Key.ToString().ToLowerInvariant()] = e.Value;

		Vector3 amount = lowerArgs.Contains("amount") ? (Vector3)lowerArgs["amount"] : Vector3.zero;
		if (lowerArgs.Contains("x")) amount.x = Convert.ToSingle(lowerArgs["x"]);
		if (lowerArgs.Contains("y")) amount.y = Convert.ToSingle(lowerArgs["y"]);
		if (lowerArgs.Contains("z")) amount.z = Convert.ToSingle(lowerArgs["z"]);

		iTween tw = target.AddComponent<iTween>();
		tw.type = type;
		tw.amount = amount * unit;
		if (lowerArgs.Contains("time")) tw.time = Convert.ToSingle(lowerArgs["time"]);
		if (lowerArgs.Contains("delay")) tw.delay = Convert.ToSingle(lowerArgs["delay"]);
		if (lowerArgs.Contains("looptype")) tw.loopType = (LoopType)Enum.Parse(typeof(LoopType), lowerArgs["looptype"].ToString(), true);
		if (lowerArgs.Contains("easetype")) tw.easeType = lowerArgs["easetype"].ToString();
		tw.mStart = type == "move" ? target.transform.localPosition : target.transform.localEulerAngles;
		tw.mWait = tw.delay;
		Console.Error.WriteLine("[iTween] " + type + " " + target.name + " by " + tw.amount + " in " + tw.time + "s, delay " + tw.delay + ", " + tw.loopType + ", " + tw.easeType);
	}

	void Update()
	{
		float delta = Time.deltaTime;
		if (mWait > 0f)
		{
			mWait -= delta;
			if (mWait > 0f) return;
			delta = -mWait;
			mWait = 0f;
		}
		mRunningTime += delta;
		float percent = time > 0f ? Mathf.Clamp01(mRunningTime / time) : 1f;
		Apply(Ease(mReverse ? 1f - percent : percent));
		if (percent < 1f) return;

		// One pass done: stop, or start the next one (after the delay again) as the loop type says.
		if (loopType == LoopType.none)
		{
			Destroy(this);
			return;
		}
		mReverse = !mReverse;
		mRunningTime = 0f;
		mWait = delay;
	}

	void Apply(float f)
	{
		if (type == "move") transform.localPosition = mStart + amount * f;
		else transform.localRotation = Quaternion.Euler(mStart + amount * f);
	}

	// iTween's curves for the eases the game asks for; any other name runs linear.
	float Ease(float v)
	{
		const float s = 1.70158f * 1.525f;
		switch (easeType.ToLowerInvariant())
		{
			case "easeoutexpo":
				return -Mathf.Pow(2f, -10f * v) + 1f;
			case "easeinoutexpo":
				v *= 2f;
				if (v < 1f) return 0.5f * Mathf.Pow(2f, 10f * (v - 1f));
				return 0.5f * (-Mathf.Pow(2f, -10f * (v - 1f)) + 2f);
			case "easeinoutback":
				v *= 2f;
				if (v < 1f) return 0.5f * (v * v * ((s + 1f) * v - s));
				v -= 2f;
				return 0.5f * (v * v * ((s + 1f) * v + s) + 2f);
			default:
				return v;
		}
	}
}
