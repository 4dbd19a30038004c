// The host's part: builds the menu (level 0) and game (level 1, "Game") scenes in code on the engine
// stand-in, feeds the player's moves, runs the frames and prints what the player would read.
// Usage: dotnet run --project example -- AIM:SWIPE ...   (one roll each, in screen pixels)
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Boot ()
	{
		// The game finds level 0 (menu) and level 1 ("Game") in this order, and a load by name
		// looks the name up in this list. Each Boot starts afresh, resetting all objects, time and
		// preferences.
		Engine.Boot(Tuple.Create("Menu", (Action)BuildMenu), Tuple.Create("Game", (Action)BuildGame));
	}

	// Sets a serialized field, as the scene file would.
	static void Set (object target, string field, object value)
	{
		// GetField looks on the runtime type, public or not. A misspelt name makes GetField return
		// null, so this line throws NullReferenceException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	static void BuildMenu ()
	{
		GameObject row = new GameObject("Levels", typeof(RectTransform));
		GameObject tutorial = new GameObject("TutorialPanel");
		tutorial.SetActive(false);
		List<RectTransform> cards = new List<RectTransform>();
		List<GameObject> levels = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			Transform card = new GameObject("Card" + (i + 1), typeof(RectTransform)).transform;
			card.parent = row.transform;
			// With Screen.width at 800, the cards sit at x 400, 700 and 1000, so Card1 is at the
			// screen centre. Main later moves the row to x -300, which brings Card2 there.
			card.localPosition = new Vector3(Screen.width / 2 + i * 300, 300, 0);
			cards.Add((RectTransform)card);
			levels.Add(new GameObject("Level" + (i + 1)));
			// The parent setter keeps the world pose, so each level object stays at the world
			// origin and only moves with its card afterwards.
			levels[i].transform.parent = card;
		}
		LevelSelected selected = new GameObject("LevelSelected").AddComponent<LevelSelected>();
		selected.tutorialPanel = tutorial;
		Set(selected, "levels", cards);
		Set(selected, "levelsObjects", levels);
		Set(selected, "activeSize", new Vector2(300, 400));
		Set(selected, "unActiveSize", new Vector2(200, 260));
		new GameObject("LoadGame", typeof(LoadGame));
	}

	// A prefab is kept out of the live scene; Instantiate makes live copies.
	static GameObject Prefab (string name, string tag)
	{
		GameObject prefab = new GameObject(name);
		prefab.tag = tag;
		prefab.SetActive(false);
		return prefab;
	}

	/// <summary>
	/// Builds four rows of 1, 2, 3 and 4 pins, ten in all. Pins are 0.1 apart across a row, and
	/// each row is 0.15 further back in z. With the parent at z -11, the front pin (child 0) is at
	/// z -10.7, nearest the ball coming from z -1.17; child 9 ends the back row.
	/// </summary>
	static GameObject Piramida (bool live)
	{
		GameObject piramida = Prefab("Piramida", "piramida");
		piramida.SetActive(live);
		piramida.transform.position = new Vector3(0, 0, -11);
		for (int row = 0; row < 4; row++)
			for (int i = 0; i <= row; i++)
			{
				// A pin is built without a parent, so its behaviours get Awake and OnEnable at
				// once, even for pins that then go under the prefab.
				GameObject pin = new GameObject("Skittle", typeof(Rigidbody), typeof(SkittleBihavior));
				pin.transform.parent = piramida.transform;
				pin.transform.localPosition = new Vector3((i - row / 2f) * 0.1f, 0.1f, 0.3f - row * 0.15f);
			}
		piramida.AddComponent<PiramidBihavior>();
		return piramida;
	}

	static TextMesh[] Texts (Transform tablo, int count)
	{
		TextMesh[] texts = new TextMesh[count];
		for (int i = 0; i < count; i++)
		{
			texts[i] = new GameObject("Text", typeof(TextMesh)).GetComponent<TextMesh>();
			texts[i].transform.parent = tablo;
		}
		return texts;
	}

	static void BuildGame ()
	{
		GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(SmoothFollow));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0.7f, 0.5f);
		new GameObject("AutoCamPos", typeof(AutoCamPos)).transform.position = new Vector3(0, 0.1f, -1.17f);
		new GameObject("PInput", typeof(InputBall));
		EffectBihavior effect = new GameObject("Effect", typeof(EffectBihavior)).GetComponent<EffectBihavior>();
		effect.offset = 0.5f;
		effect.pause = 0.1f;

		GameObject tablo = new GameObject("Tablo", typeof(TabloStorage), typeof(MoveAnimation));
		tablo.transform.position = new Vector3(0, 1.5f, -14);
		TabloStorage storage = tablo.GetComponent<TabloStorage>();
		storage.textChemp = Texts(tablo.transform, 1)[0];
		// Ten slots per row give one slot per pair of rolls, which Main indexes as rolls / 2.
		storage.sums = Texts(tablo.transform, 10);
		storage.c1 = Texts(tablo.transform, 10);
		storage.c2 = Texts(tablo.transform, 10);
		MoveAnimation slide = tablo.GetComponent<MoveAnimation>();
		Set(slide, "startPosition", new Vector3(0, 1.5f, -14));
		Set(slide, "endPosition", new Vector3(-1, 1.5f, -14));
		Set(slide, "speed", 5f);

		// GameObject.Find returns null for this panel while it is inactive. Main and Roll treat
		// its appearance as the end of the game, and they read the score as child 0.
		GameObject scorePanel = new GameObject("ScorePanel");
		scorePanel.SetActive(false);
		Text score = new GameObject("Score", typeof(Text)).GetComponent<Text>();
		score.transform.parent = scorePanel.transform;

		GameObject ball = Prefab("Ball", "ball");
		ball.AddComponent<MeshRenderer>();
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<BallBihavior>().tm = new Texture[] { new Texture(), new Texture() };
		new GameObject("Arrow").transform.parent = ball.transform;

		GameObject camPos1 = new GameObject("CamPos1");
		camPos1.transform.position = new Vector3(0, 1.2f, -9);
		camPos1.transform.rotation = Quaternion.Euler(new Vector3(20, 180, 0));
		GameObject ballPos = new GameObject("BallPos");
		ballPos.transform.position = new Vector3(0, 0.08999947f, -1.17f);

		GameBihavior game = new GameObject("Game", typeof(GameBihavior)).GetComponent<GameBihavior>();
		Set(game, "tableAnimation", slide);
		Set(game, "scoreText", score);
		game.camPos1 = camPos1;
		game.ballPos = ballPos.transform;
		game.ballPref = ball;

		GameObject zebra = new GameObject("Zebra", typeof(ZebraBihavior));
		zebra.tag = "zebra";
		zebra.transform.position = new Vector3(0, 0.8f, -12);
		// The zebra keeps the inactive pyramid as a template; the second call builds the pyramid
		// in play.
		zebra.GetComponent<ZebraBihavior>().prefPiramida = Piramida(false);
		Piramida(true);
	}

	public static void Frames (int count)
	{
		for (int i = 0; i < count && Engine.running; i++)
			Engine.Frame();
	}

	// Runs frames until done, or 3000 at the most.
	public static void FramesUntil (Func<bool> done)
	{
		// The condition is checked before each frame, so no frame runs if it already holds. The
		// cap of 3000 frames of 0.02 s limits the wait to 60 s of game time.
		for (int i = 0; i < 3000 && Engine.running && !done(); i++)
			Engine.Frame();
	}

	// A drag on "PInput", as the event system reports it: down, a move, a frame, up.
	public static void Drag (float dx, float dy)
	{
		InputBall input = GameObject.Find("PInput").GetComponent<InputBall>();
		Input.mousePosition = new Vector3(400, 200, 0);
		Input.mouseButton = true;
		input.OnDown();
		Input.mousePosition = new Vector3(400 + dx, 200 + dy, 0);
		// One frame runs with the button held, so the behaviours see the moved pointer before the
		// release.
		Frames(1);
		Input.mouseButton = false;
		input.OnUp();
	}

	// Play in the menu, then start in the game: the first ball waits.
	public static void StartGame ()
	{
		GameObject.Find("LoadGame").GetComponent<LoadGame>().Load("Game");
		// Level loads take effect only at the end of a frame, and Start comes in the next one.
		// That is why frames run before GameBihavior.instance is used, and again after Restart.
		Frames(2);
		GameBihavior.instance.Restart();
		Frames(2);
	}

	/// <summary>
	/// Aims and swipes. Returns false when the game ignores the swipe; else runs the roll until the
	/// next ball waits or the game is over.
	/// </summary>
	public static bool Roll (float aim, float swipe)
	{
		InputBall input = GameObject.Find("PInput").GetComponent<InputBall>();
		Drag(aim, 0);
		Drag(0, swipe);
		// If input is still on after both drags, the swipe was not taken as a throw, as with a
		// backward swipe in the tests.
		if (input.isWork)
			return false;
		// && binds tighter than ||, so this stops when the score panel shows, or when input is
		// back on with state 1.
		FramesUntil(() => GameObject.Find("ScorePanel") != null || input.isWork && GameBihavior.instance.state == 1);
		return true;
	}

	public static void Main (string[] args)
	{
		Boot();
		Frames(1);
		LevelSelected selected = GameObject.Find("LevelSelected").GetComponent<LevelSelected>();
		Console.WriteLine("Menu: level " + (selected.LevelWasSelected + 1) + " selected");
		GameObject.Find("Levels").transform.position = new Vector3(-300, 0, 0);
		Frames(30);
		Console.WriteLine("Menu: the cards are dragged; level " + (selected.LevelWasSelected + 1) + " selected");
		selected.OnButtonEnter();
		Console.WriteLine("Menu: enter; tutorial panel " + (GameObject.Find("TutorialPanel") != null ? "shown" : "hidden"));
		StartGame();
		Console.WriteLine("Game: started");

		TabloStorage tablo = TabloStorage.instance;
		int rolls = 0;
		foreach (string arg in args)
		{
			if (GameObject.Find("ScorePanel") != null)
				break;
			// An argument without a colon throws IndexOutOfRangeException at move[1]. float.Parse
			// throws FormatException on text that is not a number in the current culture.
			string[] move = arg.Split(':');
			if (!Roll(float.Parse(move[0]), float.Parse(move[1])))
			{
				Console.WriteLine("Roll " + (rolls + 1) + " (" + arg + "): swipe ignored");
				continue;
			}
			// Only taken rolls are counted: rolls 0 and 1 go to pair 0, and rolls 2 and 3 to pair
			// 1. After the post-increment, the printed roll number is one-based.
			int pair = rolls++ / 2;
			Console.WriteLine("Roll " + rolls + " (" + arg + "): c1 " + tablo.c1[pair].text + "  c2 " + tablo.c2[pair].text
				+ "  sum " + tablo.sums[pair].text + "  total " + tablo.textChemp.text);
		}
		GameObject scorePanel = GameObject.Find("ScorePanel");
		if (scorePanel != null)
			Console.WriteLine("Game over: score " + scorePanel.transform.GetChild(0).GetComponent<Text>().text);

		GameBihavior.instance.ExitGame();
		Frames(1);
		Console.WriteLine("Menu: back");
		GameObject.Find("LoadGame").GetComponent<LoadGame>().ExitGame();
		Frames(1);
		Console.WriteLine(Engine.running ? "Still running" : "Exit: the game has quit");
	}
}
