/*
 * Builds the menu and stage scenes in code and registers the builders under the names LoadScene
 * looks up. Make, Add and Button create named objects at a local offset from an optional parent,
 * and Button can also attach a click listener. The scene builders then assign these objects to the
 * scripts' fields and connect change events to script methods. Inicial also builds the settings
 * object through Settings; Stage builds none. Initial values are set before listeners are added,
 * so building calls none of the script methods that the events call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The scenes as code builders, wired as the Inspector would wire them. No art: objects, values and
/// callbacks only.
/// </summary>
public static class Scenes {
	public const float cell = 100;

	public static void Register() {
		Engine.scenes["Inicial"] = Inicial;
		Engine.scenes["Main"] = Stage;
	}

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0) {
		GameObject obj = new GameObject(name);
		// The offset x, y is applied as a local position after parenting, so it is relative to the
		// parent.
		obj.transform.SetParent(parent);
		obj.transform.localPosition = new Vector3(x, y, 0);
		return obj;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component, new() {
		return Make(name, parent).AddComponent<T>();
	}

	static Button Button(string name, Transform parent, Action click) {
		Button button = Add<Button>(name, parent);
		if (click != null) button.onClick.AddListener(click);
		return button;
	}

	/// <summary>The settings object that DontDestroy keeps across scenes.</summary>
	static void Settings() {
		GameObject root = Make("Settings");
		root.AddComponent<DontDestroy>();
		ControllerSounds sounds = root.AddComponent<ControllerSounds>();
		Config config = root.AddComponent<Config>();
		config.colorOn = new Color(0.5f, 0.5f, 0.5f);
		root.AddComponent<Animator>().state = "FadeIn";
		root.AddComponent<Fade>();
		config.panel = Add<Animator>("SettingsPanel", root.transform);
		// Player's OnScreen hides everything under a state beginning with "Close", so the volume
		// sliders, sound buttons, Quality and Back stay off screen until Open plays "Open".
		config.panel.state = "Close";
		foreach (ControllerSounds.Type type in new[] { ControllerSounds.Type.music, ControllerSounds.Type.effects }) {
			string name = type == ControllerSounds.Type.music ? "Music" : "Effects";
			AudioController channel = new AudioController { audioSource = root.AddComponent<AudioSource>() };
			channel.slider = Add<Slider>(name + "Volume", config.panel.transform);
			channel.slider.value = 1;
			BtnAudio button = Button(name, config.panel.transform, null).gameObject.AddComponent<BtnAudio>();
			button.gameObject.AddComponent<Image>();
			button.type = type;
			channel.slider.onValueChanged.AddListener(value => button.UpdateSlider());
			if (type == ControllerSounds.Type.music) sounds.music = channel;
			else sounds.effects = channel;
		}
		Dropdown quality = Add<Dropdown>("Quality", config.panel.transform);
		QualityController qualityController = quality.gameObject.AddComponent<QualityController>();
		quality.onValueChanged.AddListener(value => qualityController.ApplyResolution());
		config.menuOnly = new[] { quality.gameObject };
		Button("Back", config.panel.transform, () => config.panel.Play("Close"));
		PlayClip theme = root.AddComponent<PlayClip>();
		theme.clip = new AudioClip("theme");
		theme.playOnStart = true;
	}

	static void Inicial() {
		Settings();
		ControllerStages stages = Add<ControllerStages>("Stages");
		stages.toggles = Add<ToggleGroup>("Operations");
		string[] names = { "Add", "Subtract", "Multiply", "Divide" }, operations = { "+", "-", "x", "÷" };
		for (int i = 0; i < 4; i++) {
			Toggle toggle = Add<Toggle>(names[i], stages.toggles.transform);
			// The shared group lets only one operation be on at a time: turning one on turns the
			// other three off, and each change calls CheckConditionToActiveStartButton.
			toggle.group = stages.toggles;
			Make("Checkmark", toggle.transform);
			Add<Text>(names[i] + "Label", toggle.transform).text = operations[i];
			toggle.onValueChanged.AddListener(on => stages.CheckConditionToActiveStartButton());
		}
		stages.dropdownDifficulty = Add<Dropdown>("Difficulty");
		Slider questions = stages.sliderQuestionsPerStage = Add<Slider>("Questions");
		// The range is set before the value because, with the default maxValue of 1 still in
		// place, 3 would be clamped to 1.
		questions.minValue = 1;
		questions.maxValue = 5;
		questions.value = 3;
		Add<Text>("QuestionsLabel", questions.transform);
		questions.onValueChanged.AddListener(value => stages.UpdateTextQuestion());
		stages.box = Add<Animator>("StartBox");
		// "CloseStart" begins with "Close", so the Start button stays off screen until the box's
		// state changes.
		stages.box.state = "CloseStart";
		Button("Start", stages.box.transform, stages.StartGame);
		Button("Options", null, null).gameObject.AddComponent<BtnConfig>();
	}

	/// <summary>A prefab with a body that touches, and the method its end clip calls.</summary>
	static GameObject Prefab(string name, string clip, string clipEnd) {
		GameObject prefab = Make(name);
		// The flag keeps the template out of the scene; Copy does not carry it over, so instances
		// are live.
		prefab.prefab = true;
		prefab.tag = name;
		// Two 40 by 40 boxes touch when their centres are less than 40 apart on both axes.
		prefab.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
		if (clip != null) {
			prefab.AddComponent<Rigidbody2D>();
			Animator anim = prefab.AddComponent<Animator>();
			anim.state = "Idle";
			// Playing that state then calls clipEnd on the object's scripts after clipLength, so
			// the pacman's "Destroy" state calls DestroyObj 0.5 s later.
			anim.clipEnds[clip] = clipEnd;
		}
		return prefab;
	}

	static void Stage() {
		GameController game = Add<GameController>("GameController");
		game.pacmanPrefab = Prefab("Pacman", "Destroy", "DestroyObj");
		game.pacmanPrefab.AddComponent<PacmanMove>().speed = 3;
		game.ghostPrefab = Prefab("Ghost", "Correct", "ActivePacman");
		// 63 = 7 * 8 + 7, the top-right waypoint of the grid built below.
		game.ghostPrefab.AddComponent<GhostMove>().startWayPointIndex = 63;
		Add<Text>("Answer", game.ghostPrefab.transform);
		game.inquiryPrefab = Prefab("Inquiry", null, null);
		game.slotPacman = Make("Pacmans").transform;
		game.slotsGhosts = Make("Ghosts", null, 3.5f * cell, 3.5f * cell).transform;

		// An 8×8 grid, index = row * 8 + column, rows upward.
		game.wayPoints = new WayPoint[64];
		for (int i = 0; i < 64; i++) {
			game.wayPoints[i] = Make("WayPoint" + i, null, i % 8 * cell, i / 8 * cell).AddComponent<WayPoint>();
		}
		for (int i = 0; i < 64; i++) {
			WayPoint point = game.wayPoints[i];
			// The bounds checks leave border links null: column 7 has no right, column 0 no left,
			// i ≥ 56 no top and i ≤ 7 no bottom.
			if (i % 8 < 7) point.right = game.wayPoints[i + 1].transform;
			if (i % 8 > 0) point.left = game.wayPoints[i - 1].transform;
			if (i < 56) point.top = game.wayPoints[i + 8].transform;
			if (i > 7) point.bottom = game.wayPoints[i - 8].transform;
		}

		game.score = Add<Score>("Score");
		game.score.textScore = Add<Text>("ScoreText", game.score.transform);
		Animator question = Add<Animator>("QuestionPanel");
		question.state = "Hide";
		game.textQuestion = Add<Text>("Question", question.transform);
		game.popup = Add<Popup>("Popup");
		game.popup.gameObject.AddComponent<Animator>().state = "Hide";
		game.popup.messageNextStage = "Stage cleared! Score: #score";
		game.popup.messageLostStage = "Out of points. Try again!";
		game.popup.textMessage = Add<Text>("Message", game.popup.transform);
		Button("Continue", game.popup.transform, game.popup.Close);
		Animator instructions = Add<Animator>("Instructions");
		instructions.state = "Show";
		Add<Text>("HowToPlay", instructions.transform).text = "Take a question, then eat the ghost that carries its answer.";
		Button("Play", instructions.transform, () => {
			game.CloseInstructions();
			instructions.Play("Hide");
		});
		// The joystick, stick and knob nest in that order; Player's drag and release find the
		// JoystickController by the name "Joystick".
		GameObject stick = Make("Stick", Add<JoystickController>("Joystick", null).transform);
		Add<Joystick>("Knob", stick.transform);
		Button("Options", null, null).gameObject.AddComponent<BtnConfig>();
		game.clipWrong = new AudioClip("wrong");
		game.clipCorrect = new AudioClip("correct");
		game.clipInquiry = new AudioClip("inquiry");
		game.clipPopupWin = new AudioClip("win");
		game.clipPopupLost = new AudioClip("lost");
	}
}
