/*
 * Runs the game as a text session on standard input and output. Main calls Begin to reset the
 * engine, register the scene builders and load the menu. For each input line it then echoes the
 * line, runs it through Run and prints Show's dump of the screen. Run hands the words to Do, then
 * steps one frame. Do and Show see only objects that OnScreen accepts, and Show empties each sound
 * channel's played list as it reports it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part that no stand-in class can. It loads "Inicial", runs one
/// command a line from standard input, and prints the screen after each.
/// </summary>
public static class Player {
	public static void Main() {
		Begin();
		Console.WriteLine(Show());
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			string said = Run(line);
			if (said != "") Console.WriteLine(said);
			Console.WriteLine(Show());
		}
	}

	public static void Begin() {
		// Reset comes first so a second Begin starts from nothing, and Register must precede
		// LoadScene, whose lookup in Engine.scenes throws for a name not yet registered.
		Engine.Reset();
		Scenes.Register();
		SceneManager.LoadScene("Inicial");
		Engine.Step();
	}

	/// <summary>Runs one command, then one frame. Says what could not be done.</summary>
	public static string Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string said;
		try {
			said = words.Length == 0 ? "" : Do(words);
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			// A missing argument (words[1] or words[2] past the end), an unknown verb or an
			// unparseable number lands here as the usage text; any other exception passes on.
			said = "commands: click NAME, toggle NAME, set NAME VALUE, drag X Y, release, wait SECONDS";
		}
		Engine.Step();
		return said;
	}

	static string Do(string[] words) {
		// Every verb but drag and release reads words[1] here, so a bare "click" or "wait" fails
		// before the switch.
		string name = words[0] == "drag" || words[0] == "release" ? "Joystick" : words[1];
		Component target;
		switch (words[0]) {
			case "wait":
				// Engine.Run steps round(seconds / deltaTime) frames, so "wait 0.5" at 1/60 s is
				// 30 frames, and Run then adds one more.
				Engine.Run(Number(words[1]));
				return "";
			case "click":
				Button button = Find<Button>(name);
				button?.onClick.Invoke();
				target = button;
				break;
			case "toggle":
				Toggle toggle = Find<Toggle>(name);
				if (toggle != null) toggle.isOn = !toggle.isOn;
				target = toggle;
				break;
			case "set":
				Slider slider = Find<Slider>(name);
				// Both are looked up because set serves either; a slider of that name wins, and a
				// dropdown gets the number truncated, so "set Difficulty 2.7" sets 2.
				Dropdown dropdown = Find<Dropdown>(name);
				if (slider != null) slider.value = Number(words[2]);
				else if (dropdown != null) dropdown.value = (int)Number(words[2]);
				target = (Component)slider ?? dropdown;
				break;
			case "drag":
				JoystickController pad = Find<JoystickController>(name);
				// The press starts at the joystick's world position, or at the origin when no
				// joystick is on screen, and the drag lands X, Y away from it.
				Vector2 at = pad?.transform.position ?? new Vector3();
				pad?.OnPointerDown(new PointerEventData { position = at });
				pad?.OnDrag(new PointerEventData { position = at + new Vector2(Number(words[1]), Number(words[2])) });
				target = pad;
				break;
			case "release":
				target = Find<JoystickController>(name);
				(target as JoystickController)?.OnPointerUp(new PointerEventData());
				break;
			default:
				throw new FormatException();
		}
		return target == null ? name + " is not on screen" : "";
	}

	static float Number(string word) {
		// Invariant culture reads "0.5" the same on every machine; bad text throws
		// FormatException, which Run turns into the usage text.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static T Find<T>(string name) where T : Component {
		return Engine.objects.Where(o => o.name == name && OnScreen(o)).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	/// <summary>Active, and under no Animator whose state begins with "Close" or "Hide".</summary>
	public static bool OnScreen(GameObject obj) {
		// Walking up the parents lets a closing or hidden panel take all its active children off
		// screen with it.
		for (Transform t = obj.transform; t != null; t = t.parent) {
			Animator anim = t.GetComponent<Animator>();
			if (anim != null && (anim.state.StartsWith("Close") || anim.state.StartsWith("Hide"))) return false;
		}
		return obj.activeInHierarchy;
	}

	static string Cell(Component c) {
		// Divides by Scenes.cell and rounds half to even, so x = 250 prints 2 and x = 350 prints
		// 4.
		return $"({Math.Round(c.transform.position.x / Scenes.cell)},{Math.Round(c.transform.position.y / Scenes.cell)})";
	}

	/// <summary>The screen, and the clips played since the last one.</summary>
	public static string Show() {
		StringBuilder s = new StringBuilder($"== {SceneManager.GetActiveScene().name}, {UnityEngine.Screen.width}x{UnityEngine.Screen.height}{(UnityEngine.Screen.fullScreen ? " full screen" : "")}\n");
		List<GameObject> shown = Engine.objects.Where(OnScreen).ToList();
		foreach (Text text in shown.Select(o => o.GetComponent<Text>()).Where(t => t != null)) {
			s.Append($"{text.name}: {text.text}\n");
		}
		s.Append("controls:");
		foreach (GameObject obj in shown) {
			Toggle toggle = obj.GetComponent<Toggle>();
			if (obj.GetComponent<Button>() != null) s.Append($" [{obj.name}]");
			if (toggle != null) s.Append($" {obj.name} {(toggle.isOn ? "[x]" : "[ ]")}");
			if (obj.GetComponent<Slider>() != null) s.Append($" {obj.name}={obj.GetComponent<Slider>().value}");
			if (obj.GetComponent<Dropdown>() != null) s.Append($" {obj.name}={obj.GetComponent<Dropdown>().value}");
		}
		s.Append("\nstates:");
		// Animators are listed by activeInHierarchy rather than OnScreen, so a panel that its own
		// Close or Hide state takes off screen still shows that state.
		foreach (Animator anim in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Animator>()).Where(a => a != null)) {
			s.Append($" {anim.name}={anim.state}");
		}
		s.Append('\n');
		foreach (GameObject obj in shown.Where(o => o.GetComponent<PacmanMove>() != null || o.GetComponent<GhostMove>() != null)) {
			// A ghost's label is the Text on its first child, which Scenes makes the Answer text.
			string label = obj.GetComponent<GhostMove>() != null ? obj.transform.GetChild(0).GetComponent<Text>().text + " " : "";
			s.Append($"{obj.name} {label}{Cell(obj.transform)}\n");
		}
		string markers = string.Join(" ", shown.Where(o => o.CompareTag("Inquiry")).Select(o => $"{o.name}{Cell(o.transform)}"));
		if (markers != "") s.Append($"markers: {markers}\n");
		ControllerSounds sounds = ControllerSounds.instance;
		foreach (AudioController channel in new[] { sounds.music, sounds.effects }) {
			AudioSource source = channel.audioSource;
			s.Append($"{(channel == sounds.music ? "music" : "effects")}: {(source.mute ? "muted" : "on")}, volume {source.volume}, button {channel.Img?.color}, played: {string.Join(" ", source.played.Select(c => c.name))}\n");
			source.played.Clear();
		}
		return s.ToString();
	}
}
