// Stand-in for iTween (the tweening library from the Unity asset store), not the real product: move, scale,
// rotate and value tweens in game time, as far as the game's scripts use them. Each running tween is an
// iTween component on the tweened object, so it waits (its delay too) while that object is inactive.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutQuad,
		easeInOutQuad,
		easeInQuart,
		easeOutQuart,
		easeInBack,
		easeOutBack,
		easeInBounce
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	const float Eps = 0.0001f;

	// The kind is "move", "scale", "rotate" (RotateTo and RotateBy) or "value"; one of each kind runs per object.
	string kind;
	bool by, isLocal, begun, backwards, inert;
	Vector3 target, from, to;
	float valueFrom, valueTo, time, delay, waited, run;
	EaseType ease;
	LoopType loop;
	string onComplete, onUpdate;
	GameObject completeTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", false, "position"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", false, "scale"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", false, "rotation"); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", true, "amount"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", false, null); }

	// Ends every tween of the object where it stands, without oncomplete.
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (Component component in target.components.ToArray())
		{
			if (component is iTween) End((iTween)component);
		}
	}

	static void End(iTween tween)
	{
		if (tween.inert) return;
		tween.inert = true;
		Destroy(tween);
	}

	static void Launch(GameObject obj, Hashtable args, string kind, bool by, string key)
	{
		foreach (Component component in obj.components.ToArray())
		{
			iTween old = component as iTween;
			if (old != null && old.kind == kind) End(old);
		}
		iTween tween = (iTween)obj.AddComponent(typeof(iTween));
		tween.kind = kind;
		tween.by = by;
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		if (key != null && args.Contains(key)) tween.target = (Vector3)args[key];
		tween.valueFrom = Number(args, "from", 0f);
		// from and to are read as single numbers only, whereas iTween's ValueTo also takes
		// vectors, colors and rects.
		tween.valueTo = Number(args, "to", 0f);
		tween.time = Number(args, "time", 1f);
		tween.delay = Number(args, "delay", 0f);
		// With no easetype the tween runs linear here, whereas iTween's own default ease is
		// easeOutExpo.
		tween.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.loop = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween.onComplete = args["oncomplete"] as string;
		tween.onUpdate = args["onupdate"] as string;
		tween.completeTarget = (args["oncompletetarget"] as GameObject) ?? obj;
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	void Update()
	{
		if (inert)
		{
			Destroy(this);
			return;
		}
		if (!begun)
		{
			waited += Time.deltaTime;
			if (waited < delay - Eps) return;
			Begin();
			run = Math.Max(0f, waited - delay);
		}
		else
		{
			run += Time.deltaTime;
		}
		if (run < time - Eps)
		{
			Apply(run / time);
			return;
		}
		if (loop == LoopType.none)
		{
			Apply(1f);
			if (inert) return;
			inert = true;
			Destroy(this);
			if (onComplete != null && completeTarget != null)
			{
				completeTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		run = Math.Max(0f, run - time);
		if (loop == LoopType.pingPong) backwards = !backwards;
		Apply(time > 0f ? run / time : 0f);
	}

	// The start values are taken when the delay ends.
	void Begin()
	{
		begun = true;
		Transform t = transform;
		if (kind == "move")
		{
			from = isLocal ? t.localPosition : t.position;
			to = target;
		}
		else if (kind == "scale")
		{
			from = t.localScale;
			to = target;
		}
		else if (kind == "rotate" && by)
		{
			from = t.localEulerAngles;
			to = from + target * 360f;
		}
		else if (kind == "rotate")
		{
			from = isLocal ? t.localEulerAngles : t.rotation.eulerAngles;
			to = from + new Vector3(Turn(target.x - from.x), Turn(target.y - from.y), Turn(target.z - from.z));
		}
		else
		{
			from = new Vector3(valueFrom, 0f, 0f);
			to = new Vector3(valueTo, 0f, 0f);
		}
	}

	// The shortest way round, in degrees from -180 to 180.
	static float Turn(float degrees)
	{
		return (degrees % 360f + 540f) % 360f - 180f;
	}

	void Apply(float progress)
	{
		Vector3 v = from + (to - from) * Ease(ease, backwards ? 1f - progress : progress);
		Transform t = transform;
		if (kind == "move")
		{
			if (isLocal) t.localPosition = v;
			else t.position = v;
		}
		else if (kind == "scale")
		{
			t.localScale = v;
		}
		else if (kind == "rotate")
		{
			if (by || isLocal) t.localEulerAngles = v;
			else t.rotation = Quaternion.Euler(v);
		}
		else if (onUpdate != null)
		{
			gameObject.SendMessage(onUpdate, v.x, SendMessageOptions.DontRequireReceiver);
		}
	}

	static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		float u = 1f - t;
		switch (type)
		{
			case EaseType.easeOutQuad: return 1f - u * u;
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutQuart: return 1f - u * u * u * u;
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: return 1f - u * u * ((s + 1f) * u - s);
			case EaseType.easeInBounce: return 1f - Bounce(u);
			default: return t;
		}
	}

	// Reaches 1, then dips and comes back to it three times, less each time.
	static float Bounce(float t)
	{
		const float k = 7.5625f;
		if (t < 1f / 2.75f) return k * t * t;
		float middle, top;
		if (t < 2f / 2.75f)
		{
			middle = 1.5f / 2.75f;
			top = 0.75f;
		}
		else if (t < 2.5f / 2.75f)
		{
			middle = 2.25f / 2.75f;
			top = 0.9375f;
		}
		else
		{
			middle = 2.625f / 2.75f;
			top = 0.984375f;
		}
		t -= middle;
		return k * t * t + top;
	}
}
