/*
 * Drives whole game scenarios through Program. Each test boots a fresh engine, starts the game,
 * feeds drags or rolls, runs frames, and checks positions, states, board texts and saved
 * preferences. The engine is static and shared, so these tests rely on xUnit running one class's
 * tests one at a time and on Boot resetting objects, time and preferences.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	static GameBihavior Game ()
	{
		Program.Boot();
		Program.StartGame();
		return GameBihavior.instance;
	}

	static GameObject Ball () { return GameObject.FindGameObjectWithTag("ball"); }

	static InputBall Input () { return GameObject.Find("PInput").GetComponent<InputBall>(); }

	[Fact]
	public void StartSpawnsATexturedBallThatTheCameraFollows ()
	{
		GameBihavior game = Game();
		GameObject ball = Ball();
		Assert.Equal(new Vector3(0, 0.08999947f, -1.17f), ball.transform.position);
		Assert.Contains(ball.GetComponent<MeshRenderer>().material.mainTexture, ball.GetComponent<BallBihavior>().tm);
		Assert.Same(AutoCamPos.instance.transform, Camera.main.GetComponent<SmoothFollow>().Target);
		Assert.Equal(1, game.currAttempt);
		Program.Drag(100, 0);
		Program.Frames(60);
		// AutoCamPos copies the ball's x exactly, while the camera only eases toward it, so its x
		// is compared to two decimals.
		Assert.Equal(ball.transform.position.x, AutoCamPos.instance.transform.position.x);
		Assert.Equal(ball.transform.position.x, Camera.main.transform.position.x, 2);

		game.SetState(0);
		Program.Frames(2);
		// The stub's == treats a destroyed object as null; Assert.Null would test the reference
		// and fail.
		Assert.True(ball == null);
		Assert.Equal(0, Ball().transform.position.x);
		Assert.Equal(2, game.currAttempt);
	}

	[Fact]
	public void AHorizontalDragAimsTheBallWithinTheLane ()
	{
		Game();
		Program.Drag(100, 0);
		// A 100-pixel drag to the right moves the ball to x -0.3, and larger drags stop at x ±0.5.
		Assert.Equal(-0.3f, Ball().transform.position.x, 4);
		Program.Drag(-1000, 0);
		Assert.Equal(0.5f, Ball().transform.position.x);
		Program.Drag(1000, 0);
		Assert.Equal(-0.5f, Ball().transform.position.x);
		Program.Drag(20, 40);
		Assert.Equal(-0.5f, Ball().transform.position.x);
	}

	[Fact]
	public void AForwardSwipeThrowsTheBallAndTurnsInputOff ()
	{
		GameBihavior game = Game();
		Program.Drag(0, 50);
		Program.Drag(300, 0);
		Program.Drag(0, -300);
		Assert.True(Input().isWork);
		Assert.Equal(0, Ball().rigidbody.velocity.magnitude);

		UnityEngine.Input.mousePosition = new Vector3();
		// The pointer leaves instead of being released, with the frame run between the down and
		// the exit; this still throws the ball.
		Input().OnDown();
		UnityEngine.Input.mousePosition = new Vector3(0, 300, 0);
		Program.Frames(1);
		Input().OnExit();
		Assert.False(Input().isWork);
		Assert.Equal(new Vector3(0, 0, -9), Ball().rigidbody.velocity);
		Assert.Equal(3, game.state);
	}

	static string[] Pair (int index)
	{
		TabloStorage tablo = TabloStorage.instance;
		// Returns the pair's first roll, second roll and sum, followed by the running total.
		return new[] { tablo.c1[index].text, tablo.c2[index].text, tablo.sums[index].text, tablo.textChemp.text };
	}

	[Fact]
	public void ARollIsCountedOntoTheTabloAndTheNextBallComes ()
	{
		GameBihavior game = Game();
		Program.Drag(0, 300);
		Program.FramesUntil(() => game.state == 5);
		Transform camera = Camera.main.transform;
		float way = Vector3.Distance(camera.position, game.camPos1.transform.position);
		Program.Frames(180);
		// After 180 frames, the camera must have covered at least 85% of its way to camPos1.
		Assert.InRange(Vector3.Distance(camera.position, game.camPos1.transform.position), 0, way * 0.15f);
		Program.Frames(20);
		Assert.Equal(new[] { "10", "", "10", "10" }, Pair(0));
		Program.FramesUntil(() => Input().isWork);
		// While the next ball waits, the board is slid toward x -1; after 100 more frames it is
		// back near its start.
		Assert.InRange(TabloStorage.instance.transform.localPosition.x, -1, -0.5f);
		Assert.Equal(new Vector3(0, 0.8f, -12), ZebraBihavior.instance.transform.position);
		Assert.Equal(2, game.currAttempt);
		Program.Frames(100);
		Assert.InRange(Vector3.Distance(TabloStorage.instance.transform.localPosition, new Vector3(0, 1.5f, -14)), 0, 0.1f);
	}

	[Fact]
	public void TheAimDecidesWhichPinsFall ()
	{
		Game();
		Program.Roll(60, 300);
		Assert.Equal(new[] { "4", "", "4", "4" }, Pair(0));
		Assert.Equal(6, PiramidBihavior.instance.Count());
		Program.Roll(-150, 300);
		// A miss on the second roll shows "-" and leaves the sum at 4.
		Assert.Equal(new[] { "4", "-", "4", "4" }, Pair(0));
	}

	[Fact]
	public void ThePyramidIsRebuiltWholeWhenNoPinStandsOrAfterAPair ()
	{
		Game();
		Program.Roll(0, 300);
		Program.Frames(20);
		Assert.Equal(new[] { "10", "", "10", "10" }, Pair(0));
		Assert.Equal(10, PiramidBihavior.instance.Count());
		Program.Roll(60, 300);
		Program.Frames(20);
		Assert.Equal(new[] { "10", "4", "14", "14" }, Pair(0));
		Assert.Equal(10, PiramidBihavior.instance.Count());
		foreach (Transform pin in new[] { PiramidBihavior.instance.transform.GetChild(0), PiramidBihavior.instance.transform.GetChild(9) })
			Assert.Equal(0, Quaternion.Angle(PiramidBihavior.instance.transform.rotation, pin.rotation));
	}

	[Fact]
	public void ABallThatLeavesTheLaneScoresNoneAndOneThatFallsIsRemoved ()
	{
		GameBihavior game = Game();
		Program.Drag(-100, 300);
		Program.FramesUntil(() => game.state == 4);
		Assert.InRange(Ball().transform.position.z, -5, 0);
		// Putting the ball below the lane must get it removed within two frames; the roll then
		// scores "-" and 0.
		Ball().transform.position = new Vector3(1, -2, -3);
		Program.Frames(2);
		Assert.Null(Ball());
		Program.FramesUntil(() => Input().isWork);
		Assert.Equal(new[] { "-", "", "0", "0" }, Pair(0));
	}

	[Fact]
	public void After20RollsTheScoreShowsAndABetterTotalIsKept ()
	{
		GameBihavior game = Game();
		for (int i = 0; i < 20; i++)
			Program.Roll(0, 300);
		Text score = GameObject.Find("ScorePanel").transform.GetChild(0).GetComponent<Text>();
		// Twenty rolls of ten pins each total 200, with no bonus added.
		Assert.Equal("200", score.text);
		Assert.Equal(200, PlayerPrefs.GetInt("chemp"));

		PlayerPrefs.SetInt("chemp", 300);
		game.ExitGame();
		Program.Frames(1);
		Program.StartGame();
		GameBihavior.instance.End(250);
		GameBihavior.instance.ReChemp(250);
		// A lower total keeps the saved best; only a higher one through ReChemp replaces it.
		Assert.Equal(300, PlayerPrefs.GetInt("chemp"));
		GameBihavior.instance.ReChemp(320);
		Assert.Equal(320, PlayerPrefs.GetInt("chemp"));
		GameBihavior.instance.End(310);
		Assert.Equal(320, PlayerPrefs.GetInt("chemp"));
	}

	[Fact]
	public void MenuGoesBackAndEscapeQuits ()
	{
		Game().ExitGame();
		Program.Frames(1);
		Assert.NotNull(GameObject.Find("LevelSelected"));
		Program.StartGame();
		UnityEngine.Input.keyDown = KeyCode.Escape;
		Program.Frames(1);
		Assert.False(Engine.running);
	}
}
