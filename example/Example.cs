// Plays Unity's part: builds the scene, plays its frames and takes a player's moves from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Example {
	public const float frame = 0.05f;

	/// <summary>
	/// Invariant culture makes float.TryParse read "2.5" with a dot and makes Print write numbers
	/// with dots, whatever the machine's locale.
	/// </summary>
	public static void Main() {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		GameController game = Build();
		// One frame runs first, so the stub player loop sends Awake, OnEnable and Start to every
		// behaviour before the first screen is printed.
		Play(frame);
		// The handler is attached only around the Play call in the wait branch, so the screen is
		// printed at a set start only while a wait is running.
		GameEvents.SetStartHandler printSet = () => Print(game);
		Print(game);
		// The screen is printed after every input line, even one that is not understood, and the
		// loop ends when standard input ends.
		for (string line; (line = Console.ReadLine()) != null; Print(game)) {
			string[] move = line.Split(' ');
			// number is true only for exactly two words whose last word parses as a float; Split
			// always gives at least one word, so move[^1] exists even for an empty line.
			bool number = move.Length == 2 & float.TryParse(move[^1], out float value);
			PlayerPanel panel = move[0] == "top" ? game.topPlayer : move[0] == "bottom" ? game.bottomPlayer : null;
			if (line == "start") {
				// A start is ignored unless the start button is active in the hierarchy, which
				// needs the title above it to be active too.
				if (game.startButton.activeInHierarchy) {
					game.StartGame();
				}
			}
			else if (move[0] == "wait" && number) {
				GameEvents.onSetStart += printSet;
				// Play rounds the wait up to whole frames: "wait 0.12" runs three frames, at 0,
				// 0.05 and 0.1.
				Play(value);
				GameEvents.onSetStart -= printSet;
			}
			else if (panel != null && number && value is 1 or 2 or 3) {
				// A click is dropped while the panel's button row is inactive, just as a hidden
				// button could not be pressed.
				if (panel.buttonsParent.gameObject.activeInHierarchy) {
					panel.OnAnswerClicked((int)value);
				}
			}
			else {
				Console.WriteLine("moves: start | bottom N | top N (N from 1 to 3) | wait S");
			}
		}
	}

	public static void Play(float seconds) {
		// The time is accumulated in floats, so the number of frames run for a long wait can
		// differ by one.
		for (float time = 0; time < seconds; time += frame) {
			PlayerLoop.Frame(frame);
		}
	}

	/// <summary>
	/// Every object is created here with nothing run yet; Awake and Start arrive only with the
	/// first Play frame.
	/// </summary>
	public static GameController Build() {
		GameController game = new GameObject("Game").AddComponent<GameController>();
		game.timeBar = Add<Image>(game.transform, "TimeBar");
		// 750 is the bar's full width, which Print and the tests read back.
		game.timeBar.GetComponent<RectTransform>().sizeDelta.x = 750;
		game.title = Add<TitleAnimator>(game.transform, "Title").gameObject;
		game.startButton = Child(game.title.transform, "StartButton", true);
		game.bottomPlayer = Player(game.transform, PlayerSide.BOTTOM);
		game.topPlayer = Player(game.transform, PlayerSide.TOP);
		return game;
	}

	static PlayerPanel Player(Transform parent, PlayerSide side) {
		PlayerPanel panel = Add<PlayerPanel>(parent, side + " player");
		Transform transform = panel.transform;
		panel.playerTag = side;
		KurcaciAnimator character = Add<KurcaciAnimator>(transform, "Character");
		character.playerSide = side;
		character.gameObject.AddComponent<Animator>();
		// Child leaves the win/lose panel and every effect inactive, so Print lists them only once
		// game code enables them.
		panel.winLosePanel = Child(transform, "WinLosePanel");
		panel.winImage = Child(panel.winLosePanel.transform, "WinImage");
		panel.loseImage = Child(panel.winLosePanel.transform, "LoseImage");
		panel.finalScoreText = Add<Text>(panel.winLosePanel.transform, "FinalScoreText");
		panel.buttonsParent = Child(transform, "Buttons").transform;
		panel.questionParent = Child(transform, "Question").transform;
		panel.scoreText = Add<Text>(transform, "ScoreText");
		panel.scoreText.text = "0";
		panel.Portrait = Add<Image>(transform, "Portrait");
		panel.effectHeartPrefab = Child(transform, "heart");
		panel.effectExplosion = Child(transform, "explosion");
		panel.effectThunder = Child(transform, "thunder");
		panel.effectStun = Child(transform, "stun");
		panel.effectGhost = Child(transform, "ghost");
		panel.effectPoof = Child(transform, "poof");
		return panel;
	}

	/// <summary>
	/// An object is inactive unless active is passed, while Add always makes an active one.
	/// </summary>
	static GameObject Child(Transform parent, string name, bool active = false) {
		GameObject gameObject = new GameObject(name);
		gameObject.transform.SetParent(parent);
		gameObject.SetActive(active);
		return gameObject;
	}

	static T Add<T>(Transform parent, string name) where T : Component, new() => Child(parent, name, true).AddComponent<T>();

	/// <summary>
	/// A fixed order of the six effect objects, shared by Print and the tests.
	/// </summary>
	public static GameObject[] Effects(PlayerPanel panel) => new[] { panel.effectHeartPrefab, panel.effectExplosion, panel.effectThunder, panel.effectStun, panel.effectGhost, panel.effectPoof };

	// The screen as text; answered images are in brackets.
	static void Print(GameController game) {
		Console.WriteLine(game.title.activeSelf ? $"title shown at y {game.title.transform.localPosition.y:0}" : "title hidden");
		Console.WriteLine($"time left {game.time:0.0} s, bar {game.timeBar.GetComponent<RectTransform>().sizeDelta.x:0} wide");
		foreach (PlayerPanel panel in new[] { game.topPlayer, game.bottomPlayer }) {
			// Each image name is the number of the button that answers it, as the tests'
			// int.Parse(image.name) clicks show.
			string row = string.Concat(panel.questionImages.Select(image => image.color.Equals(Color.green) ? $" ({image.name})" : " " + image.name));
			Console.WriteLine($"{panel.playerTag}: score {panel.scoreText.text}, row{(panel.questionParent.gameObject.activeSelf ? row : " hidden")}, buttons "
				+ (panel.buttonsParent.gameObject.activeSelf ? "shown" : "hidden") + $", character at y {panel.animator.transform.localPosition.y:0} ({panel.animator.lastTrigger}), portrait "
				+ (panel.Portrait.color.Equals(Color.red) ? "red" : "white") + ", effects:" + string.Concat(Effects(panel).Where(effect => effect.activeSelf).Select(effect => " " + effect.name)));
			// The win/lose line appears only while that panel is shown, and it says win only when
			// the win image is active.
			if (panel.winLosePanel.activeSelf) {
				Console.WriteLine("  " + (panel.winImage.activeSelf ? "win" : "lose") + " image, " + panel.finalScoreText.text);
			}
		}
	}
}
