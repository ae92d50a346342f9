// The host's part of Nippy Cats: what Unity and the phone would do. It sets up the stand-ins, builds the
// scenes (Scenes.cs), runs the frames and turns typed commands into taps, drags, keys and waits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Facebook;
using Parse;
using UnityEngine;

/// <summary>
/// Start must be called once before Run. It sets the screen size, the data files and the scene
/// builder that StandIn, ParseServer and FacebookStandIn read, and then loads the first scene.
/// </summary>
public static class Host
{
	public const string Commands = "commands: wait SECONDS | tap NAME | down NAME | down X Y | move X Y | up | key Escape | screen | quit";

	// Options: --screen WxH, --scene NAME, --seed N, --prefs FILE, --parse-data FILE, --facebook FILE, --photos DIR.
	public static void Start(params string[] args)
	{
		string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "NippyCats");
		// Every option but --seed has a default here, and a given option replaces its default.
		Dictionary<string, string> options = new Dictionary<string, string>
		{
			{ "--screen", "1136x640" },
			{ "--scene", "Splash" },
			{ "--prefs", Path.Combine(folder, "prefs.json") },
			{ "--parse-data", Path.Combine(folder, "parse-data.json") },
			{ "--facebook", Path.Combine(AppContext.BaseDirectory, "Facebook", "account.json") },
			{ "--photos", Path.Combine(folder, "photos") }
		};
		// Arguments are read in pairs, so a last name with no value after it is passed over:
		// "--seed 3 --scene" sets only the seed.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			// Only the -- prefix is checked, so a misspelt name such as --sceen is stored and
			// never read.
			if (!args[i].StartsWith("--")) throw new ArgumentException("unknown argument: " + args[i]);
			options[args[i]] = args[i + 1];
		}
		// The size must be WxH: "1136x640" gives width 1136 and height 640. A value without an x
		// leaves one item, so size[1] throws, and Start catches nothing.
		string[] size = options["--screen"].Split('x');
		StandIn.SetScreen(int.Parse(size[0]), int.Parse(size[1]));
		if (options.ContainsKey("--seed")) UnityEngine.Random.seed = int.Parse(options["--seed"]);
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(options["--prefs"])));
		StandIn.PrefsFile = options["--prefs"];
		ParseServer.DataFile = options["--parse-data"];
		FacebookStandIn.Account = File.Exists(options["--facebook"]) ? File.ReadAllText(options["--facebook"]) : null;
		FacebookStandIn.PhotosFolder = options["--photos"];
		// This is reset so that a quit left over from an earlier game does not make the first Run
		// end it.
		StandIn.QuitRequested = false;
		StandIn.SceneBuilder = Scenes.Build;
		StandIn.LoadScene(options["--scene"]);
	}

	// Runs one typed command; false once the game has ended.
	public static bool Run(string line)
	{
		// A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps, so
		// "tap   Play" gives two words and a blank line gives none.
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		// Only argument and format errors are printed, such as a key name that is not a KeyCode, a
		// number that does not parse or a name with no active object. Any other exception leaves
		// Run.
		try { Command(words); }
		catch (Exception e) when (e is ArgumentException || e is FormatException) { Console.WriteLine(e.Message); }
		if (StandIn.QuitRequested) Console.WriteLine("Application.Quit: the game ends");
		// Quit is checked after the command, since a tap or key can make the game ask to end;
		// "quit" itself passes through Command as a no-op.
		return !StandIn.QuitRequested && words[0] != "quit";
	}

	static void Command(string[] words)
	{
		// The key joins the first word and the word count, so "down 10 20" gives down/3. A known
		// word with the wrong count falls to the default and prints Commands.
		switch (words[0] + "/" + words.Length)
		{
			case "wait/2": StandIn.Wait(Number(words[1])); break;
			// Press and release come in the same command with no time between them.
			case "tap/2": Vector3 at = PointOf(words[1]); StandIn.Press(at.x, at.y); StandIn.Release(); break;
			case "down/2": Vector3 point = PointOf(words[1]); StandIn.Press(point.x, point.y); break;
			case "down/3": StandIn.Press(Number(words[1]), Number(words[2])); break;
			case "move/3": StandIn.Move(Number(words[1]), Number(words[2])); break;
			case "up/1": StandIn.Release(); break;
			// Enum.Parse is case-sensitive here, so "escape" throws an ArgumentException that Run
			// prints.
			case "key/2": StandIn.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
			case "screen/1": Console.Write(Screen()); break;
			case "quit/1": break;
			default: Console.WriteLine(Commands); break;
		}
	}

	/// <summary>
	/// The invariant culture makes 0.5 read the same whatever the machine's locale.
	/// </summary>
	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	// The named active object, the nearest to the camera when several share the name; null when none.
	public static GameObject Find(string name)
	{
		// The camera looks along +z, so the smallest z is nearest. OrderBy is stable, so ties keep
		// the order of StandIn.Objects.
		return StandIn.Objects.Where(o => o.name == name && o.activeInHierarchy).OrderBy(o => o.transform.position.z).FirstOrDefault();
	}

	// The screen point of the named active object.
	public static Vector3 PointOf(string name)
	{
		GameObject obj = Find(name);
		if (obj == null) throw new ArgumentException("no active object named " + name);
		return Camera.main.WorldToScreenPoint(obj.transform.position);
	}

	// What the player sees: the active objects that show something, and the sounds that play.
	public static string Screen()
	{
		StringBuilder text = new StringBuilder("scene " + StandIn.Scene + "\n");
		foreach (GameObject obj in StandIn.Objects.Where(o => o.activeInHierarchy))
		{
			string shows = "";
			tk2dTextMesh mesh = obj.GetComponent<tk2dTextMesh>();
			if (mesh != null) shows += " text=\"" + mesh.text.Replace("\n", "\\n") + "\"";
			tk2dSprite sprite = obj.GetComponent<tk2dSprite>();
			// Alpha is listed only when it is below 1, to one decimal place.
			if (sprite != null) shows += " sprite=" + sprite.spriteId + (sprite.color.a < 1f ? " alpha=" + sprite.color.a.ToString("F1", CultureInfo.InvariantCulture) : "");
			tk2dSpriteAnimator animator = obj.GetComponent<tk2dSpriteAnimator>();
			if (animator != null && animator.CurrentClip != null) shows += " clip=" + animator.CurrentClip.name + (animator.Playing ? "" : " (stopped)");
			EnergyBar bar = obj.GetComponent<EnergyBar>();
			if (bar != null) shows += " bar=" + bar.valueCurrent;
			MMT.MobileMovieTexture movie = obj.GetComponent<MMT.MobileMovieTexture>();
			if (movie != null) shows += " movie";
			Renderer renderer = obj.GetComponent<Renderer>();
			if (renderer != null && renderer.material.mainTexture != null) shows += " picture=" + renderer.material.mainTexture.width + "x" + renderer.material.mainTexture.height;
			ParticleSystem particles = obj.GetComponent<ParticleSystem>();
			if (particles != null && particles.isPlaying) shows += " particles";
			if (shows.Length == 0) continue;
			Vector3 at = Camera.main.WorldToScreenPoint(obj.transform.position);
			text.Append("  " + obj.name + shows + " at " + (int)at.x + "," + (int)at.y + "\n");
		}
		List<string> sounds = new List<string>();
		foreach (GameObject obj in StandIn.Objects.Where(o => o.activeInHierarchy))
		{
			// Each playing source is listed, so an object with two playing sources appears twice.
			foreach (AudioSource source in obj.GetComponents<AudioSource>())
			{
				if (source.isPlaying) sounds.Add(obj.name + " " + (source.mute ? "muted" : source.volume.ToString("F1", CultureInfo.InvariantCulture)));
			}
		}
		text.Append("sounds: " + (sounds.Count == 0 ? "none" : string.Join(", ", sounds)) + "\n");
		return text.ToString();
	}
}
