/*
 * The start: does the engine's part for the game's scripts. It sets the data folders, loads
 * UI_Load, and then reads one command a line from standard input:
 *   tap NAME      touch start, down and up on the object NAME (NAME#k: the k-th object of that name)
 *   drag NAME DY  a vertical drag that starts on NAME and moves DY world units
 *   key Escape    the back key
 *   wait SECONDS  runs frames for that much game time
 *   show          prints the scene and each active object with its text, sprite or clip
 *   quit
 * Settings, as arguments or environment variables: --data DIR (VNR_DATA) the persistent data
 * folder, default ./save; --ads ready|notready (VNR_ADS), default ready; --ad-result
 * finished|skipped|failed (VNR_AD_RESULT); --seed N (VNR_SEED) for repeatable random draws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

static class Program
{
	static int Main(string[] args)
	{
		string Setting(string name, string env, string fallback)
		{
			int i = Array.IndexOf(args, "--" + name);
			if (i >= 0 && i + 1 < args.Length) return args[i + 1];
			return Environment.GetEnvironmentVariable(env) ?? fallback;
		}

		string data = Path.GetFullPath(Setting("data", "VNR_DATA", "save"));
		Directory.CreateDirectory(data);
		Application.persistentDataPath = data;
		Application.dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
		Advertisement.ready = Setting("ads", "VNR_ADS", "ready") != "notready";
		Advertisement.result = Enum.Parse<ShowResult>(Setting("ad-result", "VNR_AD_RESULT", "Finished"), true);
		string seed = Setting("seed", "VNR_SEED", null);
		if (seed != null) UnityEngine.Random.InitState(int.Parse(seed));

		Scenes.Register();
		Engine.Boot("UI_Load");
		Run(0.5f);
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			switch (words[0])
			{
				case "tap" when words.Length == 2: EasyTouch.Tap(Find(words[1])); break;
				case "drag" when words.Length == 3: EasyTouch.Drag(Find(words[1]), Number(words[2])); break;
				case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
					Engine.Step(() => Input.Press(key));
					Engine.Step(() => Input.Release(key));
					break;
				case "wait" when words.Length == 2: Run(Number(words[1])); break;
				case "show": Show(); break;
				case "quit": return 0;
				default: Engine.Print("unknown command: " + line.Trim()); break;
			}
		}
		return 0;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(float seconds)
	{
		for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0 && !Engine.quitRequested; i--) Engine.Step();
	}

	/// <summary>NAME: the first active object of that name; NAME#k: the k-th of that name.</summary>
	static GameObject Find(string name)
	{
		string[] parts = name.Split('#');
		var named = Engine.All.Where(g => g.name == parts[0]).ToList();
		GameObject found = parts.Length == 2 && int.TryParse(parts[1], out int k)
			? named.ElementAtOrDefault(k - 1)
			: named.FirstOrDefault(g => g.activeInHierarchy) ?? named.FirstOrDefault();
		if (found == null) Engine.Print("no object " + name);
		return found;
	}

	static void Show()
	{
		Engine.Print("== " + Engine.currentScene + " ==");
		foreach (GameObject go in Engine.All.Where(g => g.transform.parent == null).ToList()) Show(go, "");
		Engine.Print("==");
	}

	static void Show(GameObject go, string indent)
	{
		if (!go.activeInHierarchy) return;
		var same = Engine.All.Where(g => g.name == go.name).ToList();
		Vector3 p = go.transform.position;
		string line = indent + go.name + (same.Count > 1 ? "#" + (same.IndexOf(go) + 1) : "")
			+ string.Format(CultureInfo.InvariantCulture, " @{0:0.##},{1:0.##}", p.x, p.y);
		if (go.GetComponent<TextMesh>() is TextMesh text) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
		if (go.GetComponent<tk2dTextMesh>() is tk2dTextMesh text2) line += " \"" + text2.text.Replace("\n", "\\n") + "\"";
		if (go.GetComponent<tk2dSprite>() is tk2dSprite sprite)
			line += " sprite " + sprite.spriteId + (sprite.color.a < 1 ? " alpha " + ((Color32)sprite.color).a : "");
		if (go.GetComponent<tk2dSpriteAnimator>() is tk2dSpriteAnimator anim && anim.Playing)
			line += " clip " + anim.clipName + (anim.Paused ? " paused" : "");
		if (go.GetComponent<AudioSource>() is AudioSource audio)
			line += " audio " + (audio.isPlaying && !audio.paused && audio.clip != null ? audio.clip.name : "-") + " volume " + audio.volume.ToString(CultureInfo.InvariantCulture);
		Collider2D[] colliders = go.GetComponents<Collider2D>();
		if (colliders.Length > 0 && !colliders.Any(c => c.enabled)) line += " [off]";
		Engine.Print(line);
		foreach (Transform child in go.transform) Show(child.gameObject, indent + "  ");
	}
}
