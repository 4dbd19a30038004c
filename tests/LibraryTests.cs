/*
 * Tests for the TCall scheduler, the sliding tablo and the stepping effect. Each test boots the
 * engine, advances whole frames with Program.Frames, then checks state. The engine's state is
 * static, so every test boots afresh.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LibraryTests
{
	[Fact]
	public void TCallRunsEachFormOnceItsDelayHasPassedAndRepeatsOnAPositiveReturn ()
	{
		Program.Boot();
		new GameObject("TCall", typeof(TCall));
		int voids = 0, repeats = 0;
		float argument = 0;
		GameObject target = new GameObject("Target"), got = null;
		TCall.CallVoid(0.09f, () => voids++);
		TCall.CallVoid(0.09f, () => voids++);
		// A positive return value reruns the callback after that many seconds, and zero ends it,
		// so this one runs three times in all.
		TCall.Call(0.09f, () => ++repeats < 3 ? 0.1f : 0);
		TCall.Call(0.09f, f => { argument = f; return 0; }, 7f);
		TCall.Call(0.09f, go => got = go, target);

		// Four frames are too few for the 0.09 delay, so nothing has run yet; the fifth frame
		// fires every scheduled form at once.
		Program.Frames(4);
		Assert.Equal(0, voids + repeats);
		Program.Frames(1);
		Assert.Equal(2, voids);
		Assert.Equal(1, repeats);
		Assert.Equal(7f, argument);
		Assert.Same(target, got);
		// By now the repeating call has run a third time and returned zero, and the void calls
		// never run again.
		Program.Frames(30);
		Assert.Equal(2, voids);
		Assert.Equal(3, repeats);
	}

	[Fact]
	public void ASecondTCallOnlyLogsAnError ()
	{
		Program.Boot();
		new GameObject("TCall", typeof(TCall));
		StringWriter log = new StringWriter();
		// Standard error is redirected so that the duplicate-instance message can be captured.
		System.Console.SetError(log);
		new GameObject("TCall", typeof(TCall));
		Assert.Contains("Две копии TCall в сцене", log.ToString());
		int calls = 0;
		// The first instance still schedules and runs calls after the duplicate appears.
		TCall.CallVoid(0.01f, () => calls++);
		Program.Frames(1);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void TheTabloSlidesToItsEndAndStops ()
	{
		Program.Boot();
		Program.StartGame();
		Transform tablo = TabloStorage.instance.transform;
		TabloStorage.instance.GetComponent<MoveAnimation>().MoveToEnd();
		Program.Frames(100);
		Vector3 stop = tablo.localPosition;
		// The tablo must end close to, but not exactly at, the target point, and then hold still.
		Assert.InRange(Vector3.Distance(stop, new Vector3(-1, 1.5f, -14)), 0.001f, 0.1f);
		Program.Frames(10);
		Assert.Equal(stop, tablo.localPosition);
	}

	[Fact]
	public void TheEffectStepsEveryPauseAndWrapsPastMinus15 ()
	{
		Program.Boot();
		Program.StartGame();
		Transform effect = GameObject.Find("Effect").transform;
		float z = effect.position.z;
		Program.Frames(3);
		Assert.Equal(z, effect.position.z);
		Program.Frames(4);
		// The effect holds for three frames and has stepped down by 0.5 after seven.
		Assert.Equal(z - 0.5f, effect.position.z);
		// Starting just past -15, the next step wraps the position back to zero.
		effect.position = new Vector3(0, 0, -15.5f);
		Program.Frames(7);
		Assert.Equal(0, effect.position.z);
	}
}
