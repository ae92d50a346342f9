using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the example's start and typed commands, as a player would; its prefs, Parse
// data, Facebook account and photos live in a fresh temporary folder.
public static class Player
{
	/// <summary>
	/// Shared by every test through static state, which only works because test parallelization is
	/// disabled for the assembly.
	/// </summary>
	public static StringWriter Log;
	public static string Folder;

	public const string Molly = "100004237158961";

	/// <summary>
	/// Each entry in permissions must already be a quoted JSON string. The more text is pasted raw
	/// after the array, so it has to start with a comma, e.g. ",\"email\":\"a@b\"".
	/// </summary>
	public static string Account(string permissions, string more = "")
	{
		return "{\"id\":\"7\",\"name\":\"Ann Lee\",\"permissions\":[" + permissions + "]" + more + "}";
	}

	// The account is the JSON of the person Facebook signs in as (default: the shipped one); best, the
	// best score already kept in the prefs; seed, the run's random seed.
	public static void Start(string scene = "Game", string screen = "1136x640", string account = null, string folder = null, int best = -1, int seed = 1)
	{
		// A new Guid in "N" form gives each run its own folder. Passing an earlier folder keeps
		// that run's prefs, Parse data and photos.
		Folder = folder ?? Path.Combine(Path.GetTempPath(), "nippycats-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		// With best below zero no prefs file is written, so the game starts with none.
		if (best >= 0) File.WriteAllText(Path.Combine(Folder, "prefs.json"), "{\"HighScore\":" + best + "}");
		Log = new StringWriter();
		// The game's console output is captured here, and a fresh writer replaces the old one on
		// every start.
		Console.SetOut(Log);
		List<string> args = new List<string> { "--scene", scene, "--screen", screen, "--seed", seed.ToString(),
			"--prefs", Path.Combine(Folder, "prefs.json"), "--parse-data", Path.Combine(Folder, "parse.json"), "--photos", Path.Combine(Folder, "photos") };
		if (account != null)
		{
			File.WriteAllText(Path.Combine(Folder, "account.json"), account);
			args.AddRange(new[] { "--facebook", Path.Combine(Folder, "account.json") });
		}
		Host.Start(args.ToArray());
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Run(command);
	}

	public static GameObject Find(string name) { return Host.Find(name); }

	public static void SaveRow(string name, string facebookId, int highScore, bool banned = false)
	{
		ParseObject row = new ParseObject("Player");
		row["name"] = name;
		// A null id leaves the field absent rather than storing null; isBanned is likewise only
		// ever stored as true.
		if (facebookId != null) row["facebookId"] = facebookId;
		row["highScore"] = highScore;
		if (banned) row["isBanned"] = true;
		row.SaveAsync().Wait();
	}

	public static List<ParseObject> Rows(string className)
	{
		return ParseObject.GetQuery(className).FindAsync().Result.ToList();
	}

	// The rows of a leaderboard list, top first: "rank name score".
	public static List<string> Board(string list)
	{
		Transform content = Find(list + "Content").transform;
		// Inactive rows are skipped, and sorting by descending y puts the top of the screen first.
		return StandIn.Objects.Where(o => o.transform.parent == content && o.activeInHierarchy).OrderByDescending(o => o.transform.position.y)
			.Select(o => string.Join(" ", new[] { "Rank", "Name", "Score" }.Select(part => o.transform.Find(part).GetComponent<tk2dTextMesh>().text))).ToList();
	}

	public static bool Shows(string name) { return Find(name) != null; }

	public static string Text(string name) { return Find(name).GetComponent<tk2dTextMesh>().text; }

	public static List<string> Texts(string name)
	{
		return StandIn.Objects.Where(o => o.name == name && o.activeInHierarchy).OrderByDescending(o => o.transform.position.y)
			.Select(o => o.GetComponent<tk2dTextMesh>().text).ToList();
	}

	// The volumes of the named sound's playing sources (muted ones count as 0).
	public static List<float> Sound(string name)
	{
		// Inactive objects are not filtered out; only sources that are playing count.
		return StandIn.Objects.Where(o => o.name == name).SelectMany(o => o.GetComponents<AudioSource>())
			.Where(s => s.isPlaying).Select(s => s.mute ? 0f : s.volume).ToList();
	}

	public static List<Cat> Cats()
	{
		return StandIn.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Cat>()).Where(c => c != null).ToList();
	}

	public static string Clip(Cat cat) { return cat.GetComponent<tk2dSpriteAnimator>().CurrentClip.name; }

	// Leaves the menu for a round and takes hold of the catnip.
	public static void PlayRound()
	{
		Do("wait 1", "tap Play", "wait 2", "down PlayerMouse");
	}

	// Drags the mouse to a world point.
	public static void DragTo(Vector3 world)
	{
		Vector3 at = Camera.main.WorldToScreenPoint(world);
		// Only the screen x and y are sent; depth is dropped.
		Do("move " + at.x + " " + at.y);
	}

	// Lets the nearest running cat catch the mouse, then waits for the game-over screen; the round's score.
	public static int GetCaught()
	{
		while (GameController.instance.gameRunning)
		{
			Vector3 mouse = Find("PlayerMouse").transform.position;
			// Only cats on a "_Run" clip are chased; if none is running, this step just waits.
			Cat cat = Cats().Where(c => Clip(c).EndsWith("_Run")).OrderBy(c => Vector3.Distance(c.transform.position, mouse)).FirstOrDefault();
			if (cat != null) DragTo(cat.transform.position);
			Do("wait 0.1");
		}
		// The score is read before the mouse is released and the game-over screen settles.
		int score = GameController.instance.gameScore;
		Do("up", "wait 1");
		return score;
	}

	/// <summary>
	/// The current spot comes first, then 24 directions of 15 degrees times reaches 1, 2.5, 4, 5.5
	/// and 7, for 121 candidates.
	/// </summary>
	static IEnumerable<Vector3> Reachable(Vector3 mouse)
	{
		yield return mouse;
		for (float angle = 0f; angle < 360f; angle += 15f)
		{
			for (float reach = 1f; reach <= 7f; reach += 1.5f) yield return mouse + Quaternion.Euler(0f, 0f, angle) * new Vector3(reach, 0f, 0f);
		}
	}

	// Keeps the mouse away from the cats for a while, a small drag every few frames; false if caught
	// (or, given a condition, if it did not come).
	public static bool Dodge(float seconds, Func<bool> until = null)
	{
		for (float time = 0f; time < seconds; time += 0.1f)
		{
			if (until != null && until()) return true;
			Vector3 mouse = Find("PlayerMouse").transform.position;
			Vector3 best = mouse;
			float bestScore = float.MinValue;
			foreach (Vector3 p in Reachable(mouse))
			{
				// The score starts at 1.5 times the margin to the ±8 by ±4.4 box, e.g. (6, 1)
				// gives min(2, 3.4)·1.5 = 3. It then drops to the nearest cat's distance.
				float score = Math.Min(8f - Math.Abs(p.x), 4.4f - Math.Abs(p.y)) * 1.5f;
				foreach (Cat cat in Cats())
				{
					score = Math.Min(score, Vector3.Distance(cat.transform.position, p));
					for (float along = 0.2f; along < 1f; along += 0.2f)
					{
						// A cat within 1 of the 20%, 40%, 60% or 80% point of the path rules the
						// candidate out.
						if (Vector3.Distance(cat.transform.position, Vector3.Lerp(mouse, p, along)) < 1f) score = float.MinValue;
					}
				}
				// The comparison is strict, so on a tie the earlier candidate wins, and staying
				// put is tried first.
				if (score > bestScore) { bestScore = score; best = p; }
			}
			DragTo(best);
			Do("wait 0.08");
			if (!GameController.instance.gameRunning) return false;
		}
		// Without a condition, surviving is enough. With one, it must hold at the end.
		return until == null || until();
	}
}
