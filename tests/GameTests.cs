/*
 * Drives the game through a scripted player, reading the results back from the engine's object
 * list and singletons. Helpers turn command strings into menu and stage steps, then look up
 * objects by name or by component. ToMain and Stage carry a test from the menu into the Main
 * scene, and Touch makes two objects collide on the next frame. Each test then checks scores,
 * animator states, labels, sounds or screen settings against fixed expectations. Unity's random
 * generator is reseeded for every test, so those values repeat from run to run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using SimpleSuffle;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the game does, played through the start's scenes with the commands a player types, each from a fresh engine.
/// </summary>
public class GameTests {
	public GameTests() {
		// A fixed seed makes ghost labels, question operands and ghost order the same on every
		// run.
		UnityEngine.Random.InitState(3);
		Player.Begin();
	}

	static void Play(params string[] commands) {
		// Player.Run answers a failed command with a message, such as "Start is not on screen", so
		// each command here must return no message.
		foreach (string command in commands) Assert.Equal("", Player.Run(command));
	}

	/// <summary>
	/// Any object with the name counts, active or not, so tests can check markers that have been
	/// switched off. Prefab templates are skipped.
	/// </summary>
	static GameObject Obj(string name) => Engine.objects.First(o => o.name == name && !o.prefab);
	/// <summary>
	/// Only objects active in the hierarchy are returned, so eaten ghosts and destroyed Pacmen drop
	/// out.
	/// </summary>
	static List<GameObject> With<T>() where T : Component => Engine.objects.Where(o => o.activeInHierarchy && o.GetComponent<T>() != null).ToList();
	/// <summary>
	/// Throws unless exactly one active object carries the component.
	/// </summary>
	static T One<T>() where T : Component => With<T>().Single().GetComponent<T>();
	/// <summary>
	/// The answer a ghost shows is the text on its first child.
	/// </summary>
	static string Label(GameObject ghost) => ghost.transform.GetChild(0).GetComponent<Text>().text;
	static string State(string name) => Obj(name).GetComponent<Animator>().state;
	static string Shown(string name) => Obj(name).GetComponent<Text>().text;
	static ControllerSounds Sounds => ControllerSounds.instance;

	/// <summary>From the menu to the stage's instructions.</summary>
	static GameController ToMain(string operation, int questions, int difficulty = 0) {
		Play("toggle " + operation, $"set Questions {questions}", $"set Difficulty {difficulty}", "click Start", "wait 1");
		return GameController.instance;
	}

	static GameController Stage(string operation, int questions, int difficulty = 0) {
		GameController game = ToMain(operation, questions, difficulty);
		Play("click Play", "wait 0.4");
		return game;
	}

	/// <summary>Puts a onto b, then one frame, so their boxes begin to overlap.</summary>
	static void Touch(GameObject a, GameObject b) {
		a.transform.position = b.transform.position;
		Play("wait 0");
	}

	static GameObject Ghost(GameController game, bool correct) {
		// TheCorrectGhost judges a label, not an object, so this is the first active ghost whose
		// label is, or is not, the answer to the current question.
		return With<GhostMove>().First(g => game.TheCorrectGhost(Label(g)) == correct);
	}

	[Fact]
	public void PickingAnOperationOpensTheStartBox() {
		Play("toggle Add", "toggle Divide");
		// With Add and Divide both toggled, the start box is open. Toggling Divide again closes
		// it, and Start can no longer be clicked.
		Assert.Equal("OpenStart", State("StartBox"));
		Play("toggle Divide");
		Assert.Equal("CloseStart", State("StartBox"));
		Assert.Equal("Start is not on screen", Player.Run("click Start"));
	}

	[Fact]
	public void StartStoresTheStageAndFadesToMain() {
		Play("toggle Multiply", "set Difficulty 2", "set Questions 5");
		Assert.Equal("5", Shown("QuestionsLabel"));
		Play("click Start");
		// Difficulty 2 from the slider is stored as 3, and Multiply is stored as its symbol "x".
		Assert.Equal((5, 3, "x"), (Config.instance.QuestionsPerStage, Config.instance.Difficulty, Config.instance.CurrentOperation));
		Assert.Equal("FadeOut", State("Settings"));
		Play("wait 1");
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void TheStageBeginsAfterTheInstructions() {
		GameController game = ToMain("Subtract", 4);
		// No ghosts exist while the instructions are shown; they appear only after Play.
		Assert.Empty(With<GhostMove>());
		Play("click Play", "wait 0.4");
		Assert.Equal("800", Shown("ScoreText"));
		Assert.Equal(game.wayPoints[0].transform.position, One<PacmanMove>().transform.position);
		List<string> labels = With<GhostMove>().Select(Label).ToList();
		// Four questions give five distinct labels: the four answers plus one that answers none.
		Assert.Equal(5, labels.Distinct().Count());
		game.ShowQuestion(3);
		Assert.Contains("-", Shown("Question"));
		Assert.Single(labels, game.TheCorrectGhost);
		List<GameObject> markers = Engine.objects.Where(o => o.CompareTag("Inquiry") && !o.prefab).ToList();
		// Question markers are named "0" to "3". Each sits alone under a parent of its own, and no
		// two share a parent.
		Assert.Equal(new[] { "0", "1", "2", "3" }, markers.Select(m => m.name));
		Assert.All(markers, m => Assert.Equal(1, m.transform.parent.childCount));
		Assert.Equal(4, markers.Select(m => m.transform.parent).Distinct().Count());
	}

	[Fact]
	public void TheJoystickMovesPacmanAlongTheWaypoints() {
		Stage("Add", 1);
		Transform pacman = One<PacmanMove>().transform;
		Play("drag 0 300", "wait 0.5");
		// Dragging straight up sets the vertical axis to 1 and the horizontal axis to 0, so Pacman
		// climbs with x held at 0.
		Assert.Equal((0f, 1f), (CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical")));
		Assert.True(pacman.position.y > 50 && pacman.position.x == 0);
		Play("drag 100 20", "wait 1");
		// A mostly rightward drag moves Pacman right along the row of waypoints near y = 100.
		Assert.True(pacman.position.x > 100 && System.Math.Abs(pacman.position.y - 100) < 5);
		Play("drag -100 0", "release", "wait 2");
		Assert.Equal((0f, 0f), (CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical")));
		Vector3 stop = pacman.position;
		Play("wait 1");
		Assert.Equal(stop, pacman.position);
		// After release both axes fall to 0. Pacman stops within 5 units of the waypoint at (0,
		// 100) and stays there.
		Assert.True(Vector2.Distance(new Vector2(0, 100), stop) <= 5);
	}

	[Fact]
	public void GhostsStartInTurnFleeWithTheAnswerAndFreezeWithoutPacman() {
		GameController game = ToMain("Add", 1);
		// The start index is set on the prefab before Play, so the Pacman built from it starts at
		// waypoint 7.
		game.pacmanPrefab.GetComponent<PacmanMove>().startWayPointIndex = 7;
		Player.Run("click Play");
		while (With<GhostMove>().Count == 0) Engine.Step();
		GameObject flees = With<GhostMove>()[0], chases = With<GhostMove>()[1];
		// The assertions that follow expect this ghost to still be at its start after 0.3 s and to
		// be moving down after a further 0.5 s.
		chases.GetComponent<GhostMove>().SetGhostConfigs(0.5f, 11, 1.5f, Label(chases));
		Touch(Obj("0"), One<PacmanMove>().gameObject);
		// Touching marker "0" asks its question, and the first ghost spawned holds its answer.
		Assert.Same(flees, Ghost(game, true));
		Play("wait 0.3");
		Assert.True(flees.transform.position.x < 700 && flees.transform.position.y == 700);
		Assert.Equal(new Vector3(700, 700, 0), chases.transform.position);
		Play("wait 0.5");
		Assert.True(chases.transform.position.x == 700 && chases.transform.position.y < 700);
		Touch(chases, One<PacmanMove>().gameObject);
		Vector3 frozen = flees.transform.position;
		Play("wait 1");
		// Once the chasing ghost has touched Pacman, the fleeing ghost no longer moves.
		Assert.Equal(frozen, flees.transform.position);
	}

	[Fact]
	public void TouchingAMarkerShowsItsQuestion() {
		GameController game = Stage("Add", 3);
		GameObject pacman = One<PacmanMove>().gameObject;
		// Before any marker is touched no question is asked, so no ghost holds the answer.
		Assert.DoesNotContain(With<GhostMove>(), g => game.TheCorrectGhost(Label(g)));
		Touch(pacman, Obj("1"));
		// Difficulty 0 gives one-digit operands, as in "3+4 = ?".
		Assert.Matches(@"^\d\+\d = \?$", Shown("Question"));
		Assert.Equal("Show", State("QuestionPanel"));
		Assert.Single(With<GhostMove>(), g => game.TheCorrectGhost(Label(g)));
		Assert.Equal("inquiry", Sounds.effects.audioSource.played.Last().name);
		Assert.False(Obj("1").activeSelf);
		Touch(pacman, Obj("2"));
		// Touching another marker turns the previous one back on with its collider enabled and
		// turns the new one off.
		Assert.True(Obj("1").activeSelf && Obj("1").GetComponent<BoxCollider2D>().enabled);
		Assert.False(Obj("2").activeSelf);
	}

	[Fact]
	public void EatingTheRightGhostScoresAndTheLastOneFinishesTheStage() {
		GameController game = Stage("Add", 2);
		PacmanMove pacman = One<PacmanMove>();
		Touch(pacman.gameObject, Obj("0"));
		GameObject ghost = Ghost(game, true);
		Touch(ghost, pacman.gameObject);
		// The right ghost raises the score to 500, hides the question panel and plays the ghost's
		// "Correct" animation.
		Assert.Equal(("500", "Hide", "Correct"), (Shown("ScoreText"), State("QuestionPanel"), ghost.GetComponent<Animator>().state));
		// While the ghost is being eaten the game holds no current Pacman. After 0.6 s the same
		// Pacman is back with no events pending.
		Assert.Null(game.CurrentPacMan);
		Play("wait 0.6");
		Assert.False(ghost.activeInHierarchy);
		Assert.Same(pacman.gameObject, game.CurrentPacMan);
		Assert.False(pacman.HaveEventsHappening);
		Touch(pacman.gameObject, Obj("1"));
		Touch(Ghost(game, true), pacman.gameObject);
		Play("wait 1.5");
		// Answering the last of the two questions clears the stage with a final score of 600.
		Assert.Equal(("Show", "Stage cleared! Score: 600"), (State("Popup"), Shown("Message")));
	}

	[Fact]
	public void EatingAWrongGhostCostsAPacmanAndThreeEndTheStage() {
		GameController game = Stage("Add", 3);
		foreach (string score in new[] { "350", "100", "0" }) {
			GameObject pacman = One<PacmanMove>().gameObject;
			Touch(pacman, Ghost(game, false));
			// Each wrong ghost starts the Pacman's "Destroy" animation and cuts the score to 350,
			// then 100, then 0. After 1.6 s that Pacman is gone and, until the third, a new one is
			// in play.
			Assert.Equal(("Destroy", score), (pacman.GetComponent<Animator>().state, Shown("ScoreText")));
			Play("wait 1.6");
			Assert.False(pacman.activeInHierarchy);
		}
		Assert.Empty(With<PacmanMove>());
		Assert.Equal(("Show", "Out of points. Try again!"), (State("Popup"), Shown("Message")));
		Assert.Equal("lost", Sounds.effects.audioSource.played.Last().name);
	}

	[Fact]
	public void ThePopupLeadsBackToTheMenuKeepingOneSettingsObject() {
		ControllerSounds sounds = Sounds;
		Play("click Options", "click Music", "click Back");
		GameController game = Stage("Add", 1);
		Touch(Ghost(game, false), One<PacmanMove>().gameObject);
		Play("wait 2", "click Continue", "wait 1");
		Assert.Equal("Inicial", SceneManager.GetActiveScene().name);
		// Returning to the menu scene leaves exactly one Settings object, with the same sound
		// controller and its muted music.
		Assert.Single(Engine.objects, o => o.name == "Settings");
		Assert.Same(sounds, Sounds);
		Assert.True(Sounds.music.audioSource.mute);
	}

	[Fact]
	public void TheSoundButtonsMuteTheirChannel() {
		Play("click Options", "click Music");
		Assert.True(Sounds.music.audioSource.mute);
		// A muted channel's button takes colorOn; an unmuted one goes back to white.
		Assert.Equal(Config.instance.colorOn, Obj("Music").GetComponent<Image>().color);
		Sounds.PlayClip(ControllerSounds.Type.all, new AudioClip("beep"));
		// Playing to all channels skips the muted music source, while effects receive the clip
		// once.
		Assert.Equal((0, 1), (Sounds.music.audioSource.played.Count(c => c.name == "beep"), Sounds.effects.audioSource.played.Count));
		Play("click Music");
		Assert.False(Sounds.music.audioSource.mute);
		Assert.Equal(Color.white, Obj("Music").GetComponent<Image>().color);
		GameObject all = new GameObject("All");
		all.AddComponent<Button>();
		all.AddComponent<Image>();
		all.AddComponent<BtnAudio>().type = ControllerSounds.Type.all;
		// One frame passes so the new button is in play before it is clicked. A button of type all
		// then mutes both channels.
		Play("wait 0", "click All");
		Assert.Equal((true, true), (Sounds.music.audioSource.mute, Sounds.effects.audioSource.mute));
	}

	[Fact]
	public void TheVolumeSlidersFollowAndSetTheChannels() {
		Sounds.effects.audioSource.volume = 0.25f;
		Play("click Options");
		// Opening the panel copies each channel's volume into its slider.
		Assert.Equal(("Open", 0.25f), (State("SettingsPanel"), Sounds.effects.slider.value));
		Play("set MusicVolume 0.5");
		Assert.Equal(0.5f, Sounds.music.audioSource.volume);
	}

	[Fact]
	public void TheQualityDropdownScalesTheStartResolution() {
		Play("click Options", "set Quality 1");
		// Quality 1 gives 1440×810 full screen and Quality 2 gives 960×540. In the Main scene the
		// Quality dropdown is not on screen.
		Assert.Equal((1440, 810, true), (UnityEngine.Screen.width, UnityEngine.Screen.height, UnityEngine.Screen.fullScreen));
		Play("set Quality 2");
		Assert.Equal((960, 540), (UnityEngine.Screen.width, UnityEngine.Screen.height));
		Play("click Back");
		Stage("Add", 1);
		Play("click Options");
		Assert.Equal("Quality is not on screen", Player.Run("set Quality 0"));
	}

	[Fact]
	public void ShuffleReordersInPlaceWithARandomPerThread() {
		List<int> list = Enumerable.Range(0, 100).ToList();
		list.Shuffle();
		// Shuffle reorders the list it is given and keeps every element.
		Assert.NotEqual(Enumerable.Range(0, 100), list);
		Assert.Equal(Enumerable.Range(0, 100), list.OrderBy(i => i));
		System.Random other = null;
		Thread thread = new Thread(() => other = ThreadSafeRandom.ThisThreadsRandom);
		thread.Start();
		thread.Join();
		Assert.Same(ThreadSafeRandom.ThisThreadsRandom, ThreadSafeRandom.ThisThreadsRandom);
		// Each thread gets its own generator, and repeated reads on one thread return the same
		// instance.
		Assert.NotSame(other, ThreadSafeRandom.ThisThreadsRandom);
	}

	[Fact]
	public void QuestionsFollowTheOperationAndDifficulty() {
		string[] toggles = { "Add", "Subtract", "Multiply", "Divide" }, symbols = { "+", "-", "x", "÷" };
		for (int op = 0; op < 4; op++) {
			for (int difficulty = 0; difficulty < 3; difficulty++) {
				// Each of the 12 combinations starts from a fresh engine; the seed is not set
				// again.
				Player.Begin();
				GameController game = Stage(toggles[op], 5, difficulty);
				List<string> labels = With<GhostMove>().Select(Label).ToList();
				List<string> answers = new List<string>();
				for (int i = 0; i < 5; i++) {
					game.ShowQuestion(i);
					Match query = Regex.Match(Shown("Question"), @"^(\d+)(.)(\d+) = \?$");
					int x = int.Parse(query.Groups[1].Value), y = int.Parse(query.Groups[3].Value);
					// The difficulty sets the operand range: at 1, low is 10, so both operands lie
					// between 10 and 99.
					int low = (int)System.Math.Pow(10, difficulty);
					Assert.All(new[] { x, y }, n => Assert.InRange(n, low, low * 10 - 1));
					Assert.Equal(symbols[op], query.Groups[2].Value);
					// Subtraction and division keep the first operand at least as large as the
					// second.
					if (op % 2 == 1) Assert.True(x >= y);
					// A quotient is compared as a float's string, so 7÷2 must appear as "3.5".
					string answer = op == 0 ? (x + y).ToString() : op == 1 ? (x - y).ToString() : op == 2 ? (x * y).ToString() : ((float)x / y).ToString();
					Assert.Single(labels, l => game.TheCorrectGhost(l) && l == answer);
					answers.Add(answer);
				}
				Assert.Equal(5, answers.Distinct().Count());
				// All five answers differ, and the sixth label matches none of them.
				Assert.Single(labels.Except(answers));
			}
		}
	}

	[Fact]
	public void UpdateAudioSliderMutesAtZeroAndUnmutesAbove() {
		Play("click Options", "click Effects", "set EffectsVolume 0");
		Assert.True(Sounds.effects.audioSource.mute);
		// A volume of 0 mutes the channel and clears its Status. Any volume above 0 unmutes it
		// again.
		Assert.False(Sounds.effects.Status);
		Play("set EffectsVolume 0.7");
		Assert.False(Sounds.effects.audioSource.mute);
		Play("set EffectsVolume 0");
		Assert.True(Sounds.effects.audioSource.mute);
		Sounds.effects.audioSource.volume = 0.9f;
		Sounds.music.slider = null;
		Sounds.UpdateAudioSlider(ControllerSounds.Type.all);
		// With the music slider removed, the call does not copy the effects slider's 0 into the
		// effects source, so the volume stays 0.9.
		Assert.Equal(0.9f, Sounds.effects.audioSource.volume);
	}
}
