// The scenes are built and driven as the example does, with its words; the stand-in's scene is
// static, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Catches everything printed during the lines, logs included, and restores the console even
	/// when a line throws. Unlike Main, it keeps calling Run after the game ends, but those lines
	/// run no frames.
	/// </summary>
	static string Play(params string[] lines)
	{
		var console = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			foreach (var line in lines) Program.Run(line);
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	/// <summary>
	/// Searches the whole scene, inactive objects too, while GameObject.Find sees only active ones.
	/// </summary>
	static GameObject[] Named(string name) => Engine.scene.Where(g => g.name == name).ToArray();
	static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	[Fact]
	public void BombDropsOnceAtTheLaunchPointWhilePending()
	{
		Program.BuildLevel(1);
		var printed = Play("set AudioSource volume 0.5", "x", "send MUI_Bomb", "x", "wait 0.1");
		Assert.Empty(Named("Bomb(Clone)"));
		printed += Play("wait 0.2");
		var bomb = Assert.Single(Named("Bomb(Clone)"));
		Assert.Equal(new Vector3(20, 8, 0), bomb.transform.position);
		Assert.Contains("Helicopter plays BombSound at 2", printed);
	}

	[Fact]
	public void MissileFiresFromALaunchPoint()
	{
		Program.BuildLevel(1);
		Play("send MUI_Shoot", "wait 0.5");
		var missile = Assert.Single(Named("Missile(Clone)"));
		Assert.Contains(missile.transform.position, new[] { "1", "2", "3" }.Select(n => GameObject.Find("MissileLaunchPoint" + n).transform.position));
	}

	[Fact]
	public void LaunchersFireNothingOnceTheyCannotShoot()
	{
		Program.BuildLevel(1);
		Play("send _canShoot false", "x space", "send MUI_Bomb", "send MUI_Shoot", "wait 1");
		Assert.Empty(Named("Bomb(Clone)").Concat(Named("Missile(Clone)")));
	}

	[Fact]
	public void OnScreenControlsSetTheHelicopterInputs()
	{
		Program.BuildLevel(1);
		var heli = Get<BBHelicopterScript>("Helicopter");
		// The empty first line runs one frame, so every script has had Awake and Start before any
		// message arrives.
		var printed = Play("", "set Slider value -0.5", "send copteraccelrator", "send SetHeliRotation 0.3", "send SetMovement 0.7");
		Assert.Equal((-0.5f, true, -250, 0.3f, 0.3f, 0.7f), (heli.v_2, heli.isLoosingVelocity, heli.rotation_limit, heli.h, heli.h_2, heli.v));
		printed += Play("send endSliderButton", "send mosilepointerdown");
		Assert.Equal((0f, 0f), (Get<Slider>("Controls").value, heli.v_2));
		Assert.Contains("Controls plays its particles", printed);
		Assert.Contains("Controls plays MissileSound at 1", printed);
	}

	[Fact]
	public void ScrollerDragsTheThrottleDownAndSnapsBackOnRelease()
	{
		Program.BuildLevel(1);
		var heli = Get<BBHelicopterScript>("Helicopter");
		var scroller = GameObject.Find("Scroller").transform;
		// A press at the scroller's rest point hits its box along +z. Moving 24 pixels down is
		// 24/480 * 10 = 0.5 world units, so local y goes from 1 to 0.5.
		Play("mouse 74 240 down", "mouse 74 216");
		Assert.Equal(0.5f, scroller.localPosition.y, 3);
		Assert.Equal((-0.5f, true, 250), ((float)Math.Round(heli.v_2, 3), heli.isLoosingVelocity, heli.rotation_limit));
		Play("up");
		Assert.Equal((1f, 0f), (scroller.localPosition.y, heli.v_2));
	}

	[Fact]
	public void ScrollerIsClampedWhenATouchDragsItPastTheTop()
	{
		Program.BuildLevel(1, true);
		var heli = Get<BBHelicopterScript>("Helicopter");
		// Going 40 pixels up would be 40/48 ≈ 0.83 units, or local y ≈ 1.83, yet 1.6 is expected.
		Play("mouse 74 240 down", "mouse 74 260", "mouse 74 280");
		Assert.Equal(1.6f, GameObject.Find("Scroller").transform.localPosition.y, 3);
		Assert.Equal((800, false), (heli.rotation_limit, heli.isLoosingVelocity));
	}

	[Fact]
	public void LevelTimeCountsDownLivesAreShownAndTimeRunsOut()
	{
		Program.BuildLevel(1);
		// "wait 0.5" runs five frames of 0.1 s.
		Play("wait 0.5", "send ConsumeLife");
		Assert.Equal(("4:59", "4"), (Get<Text>("TimeBarText").text, Get<Text>("LifeBarText").text));
		// Building another level empties the scene and resets time, but PlayerPrefs keep their
		// values.
		Program.BuildLevel(0);
		Play("wait 9.5");
		Assert.NotNull(GameObject.Find("TimeBar"));
		Play("wait 1");
		Assert.Null(GameObject.Find("TimeBar"));
		Assert.Null(Application.loadedLevelName);
		Play("wait 1");
		Assert.Equal("GameOver", Application.loadedLevelName);
	}

	[Fact]
	public void RunningOutOfLivesEndsTheLevel()
	{
		Program.BuildLevel(1);
		// The empty line starts the scripts before the first ConsumeLife.
		Play("", "send ConsumeLife", "send ConsumeLife", "send ConsumeLife", "send ConsumeLife");
		Assert.NotNull(GameObject.Find("TimeBar"));
		Play("send ConsumeLife", "wait 1.1");
		Assert.Equal("GameOver", Application.loadedLevelName);
	}

	[Fact]
	public void LevelOutsideZeroToTenEndsAtOnce()
	{
		Program.BuildLevel(11);
		Play("");
		Assert.Null(GameObject.Find("TimeBar"));
		Play("wait 1.1");
		Assert.Equal("GameOver", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenuOpensTheExitDialogPlaysAndQuits()
	{
		// PlayerPrefs outlive Engine.Reset and other tests, so this key is set here rather than
		// assumed.
		PlayerPrefs.SetInt("removeads", 0);
		Program.BuildMenu();
		var printed = Play("escape");
		Assert.Contains("Ads: banner banner shown", printed);
		Assert.Equal((true, null, null), (GameObject.Find("ExitDialog") != null, GameObject.Find("Play"), GameObject.Find("MoreApps")));
		printed = Play("send OnNoButton", "send OnMoreAppsButtonClick", "send OnPlayClick");
		Assert.Equal((null, true, true), (GameObject.Find("ExitDialog"), GameObject.Find("Play") != null, GameObject.Find("RemoveAds") != null));
		Assert.Contains("Application opens market://", printed);
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		Play("send OnYesButton");
		Assert.True(Application.quit);
	}

	[Fact]
	public void GameStateResetsRoundAndRemovesAds()
	{
		// The same holds for these keys; DisableAds below sets "removeads" to 1, which a later
		// test run would still see.
		PlayerPrefs.SetInt("unlocked", 1);
		GameConstants.totalCash = 500;
		GameConstants.levelNo = 3;
		GameConstants.totalCoins = 7;
		GameConstants.isGameOver = true;
		GameConstants.Reset();
		Assert.Equal((false, 0, 500, 3), (GameConstants.isGameOver, GameConstants.totalCoins, GameConstants.totalCash, GameConstants.levelNo));
		GameConstants.DisableAds();
		Assert.Equal((1, false, true), (PlayerPrefs.GetInt("removeads"), GameConstants.isAdsEnabled, GameConstants.isRestoreButtonDisabled()));
		Program.BuildMenu();
		Play("");
		Assert.Null(GameObject.Find("RemoveAds"));
	}

	[Fact]
	public void RestoreButtonStaysEnabledWithOnlyOneKeySet()
	{
		PlayerPrefs.SetInt("removeads", 1);
		PlayerPrefs.SetInt("unlocked", 0);
		Assert.False(GameConstants.isRestoreButtonDisabled());
		PlayerPrefs.SetInt("removeads", 0);
		PlayerPrefs.SetInt("unlocked", 1);
		Assert.False(GameConstants.isRestoreButtonDisabled());
	}

	[Fact]
	public void PersonWalksClimbsTheRopeAndLeaves()
	{
		Program.BuildLevel(1);
		var person = GameObject.Find("Person");
		Play("wait 0.8");
		Assert.Equal(("climb", true), (person.tag, person.GetComponent<Animation>().IsPlaying("RopeGrabing")));
		Assert.Equal(3.2f, person.transform.position.z, 3);
		var printed = Play("wait 0.3");
		Assert.False(person.activeSelf);
		Assert.Contains("Remaining People 0", printed);
	}

	[Fact]
	public void WheelBrakeHoldsTheWheelsAndPushesTheHelicopterBack()
	{
		Program.BuildLevel(1);
		var wheel = Get<WheelCollider>("FrontWheel");
		// Every WheelBrake matches the type name, so both wheels' brakes change together.
		Play("", "set WheelBrake isBrakeApplied true");
		Assert.Equal(1000000f, wheel.brakeTorque);
		Assert.True(GameObject.Find("Helicopter").transform.position.z < 0);
		Play("set WheelBrake isBrakeApplied false");
		Assert.Equal(0f, wheel.brakeTorque);
	}

	[Fact]
	public void TimedMissileIsDestroyedAndItsDetachedChildStays()
	{
		Program.BuildLevel(1);
		// "space" is a key for one frame, and "wait 0.5" then runs five frames.
		Play("space", "wait 0.5");
		var missile = Assert.Single(Named("Missile(Clone)"));
		var flame = GameObject.Find("MissileFlame").transform;
		var place = flame.position;
		Play("wait 1.1");
		// The implicit bool is false for a destroyed object, even though the reference is still
		// held.
		Assert.False(missile);
		Assert.Null(flame.parent);
		Assert.Equal(place, flame.position);
		Assert.True(flame.gameObject.activeInHierarchy);
	}

	[Fact]
	public void FollowCameraStaysBehindTheTargetAndTurnsOnADrag()
	{
		Program.BuildLevel(1);
		// Set after BuildLevel, since Begin resets the platform to OSXEditor.
		Application.platform = RuntimePlatform.WindowsEditor;
		var follow = Get<SmoothFollowOld>("Main Camera");
		var camera = follow.transform;
		var hurdle = GameObject.Find("ClimbHurdle2").transform;
		Play("wait 3");
		Assert.Equal(new Vector3(20, 0, -70), new Vector3(camera.position.x, 0, camera.position.z));
		Assert.InRange(camera.position.y, 40, 45);
		Assert.Equal(0, camera.eulerAngles.y, 1);
		Play("mouse 400 240 down", "mouse 460 240", "up", "wait 5");
		Assert.Equal(30, camera.eulerAngles.y, 1);
		// At a heading of 30 degrees and 70 units behind a target at x 20: 20 - sin(30°) * 70 = 20
		// - 35 = -15.
		Assert.Equal(-Math.Sin(Math.PI / 6) * 70 + 20, camera.position.x, 1);
		follow.SetTarget(hurdle);
		Play("wait 5");
		Assert.Equal((0, -66), (Math.Round(camera.position.x, 1), Math.Round(camera.position.z, 1)));
		// This runs 2600 frames of 0.1 s.
		Play("wait 260");
		follow.SetTarget(hurdle);
		Play("wait 10");
		Assert.Equal(45, camera.position.y, 1);
	}

	[Fact]
	public void FollowCameraIgnoresADragInsideAButton()
	{
		Program.BuildLevel(1);
		var camera = GameObject.Find("Main Camera").transform;
		Play("mouse 100 100 down", "mouse 160 100", "up", "wait 3");
		Assert.Equal(0, camera.eulerAngles.y, 1);
	}
}
