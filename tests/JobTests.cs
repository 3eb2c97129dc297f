/*
 * Runs the game scripts through the example host, with each test feeding host commands and
 * comparing the captured console lines against the lines the stubs print. The constructor puts
 * back all static state the host and stubs share, so every test starts with no objects, no
 * invocations, empty prefs, no purchases and the clock at zero. Play loads a scene and runs one
 * zero-length frame so that every Start has run before the commands. Run clears the captured text
 * first, so each assertion sees only what its own commands printed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	const string game = "acc_mainGameScene";
	/// <summary>
	/// Console output is redirected here in the constructor, so stub prints and exception lines
	/// printed by Engine.Call both land in it.
	/// </summary>
	StringWriter output = new StringWriter();

	/// <summary>
	/// Engine, PlayerPrefs and the purchase set are static, which is also why the tests must not
	/// run in parallel.
	/// </summary>
	public JobTests()
	{
		Engine.Reset();
		AndroidPurchases.purchased.Clear();
		Program.Register();
		Console.SetOut(output);
	}

	string Play(string level, params string[] commands)
	{
		Engine.Load(level);
		// A zero-second frame runs Start, Update and OnGUI without moving the clock, so timed
		// invocations are not brought forward.
		Engine.Frame(0);
		return Run(commands);
	}

	string Run(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (var command in commands)
			Program.Command(command);
		return output.ToString();
	}

	[Fact]
	public void LogoCapsFramesThenLoadsMenu()
	{
		Engine.Load("logo");
		// 2.9 s is 174 frames with no load yet, and the next 12 frames bring it, so the menu load
		// falls between 2.9 and 3.1 seconds.
		Assert.Equal("targetFrameRate 60\n", Run("wait 2.9"));
		Assert.StartsWith("LoadLevel mainmenu\n", Run("wait 0.2"));
	}

	[Fact]
	public void MusicOutlivesLoads()
	{
		Play("logo", "wait 3.1", "tap playButton");
		Assert.NotNull(GameObject.Find("music"));
		// The logo object goes with the load while the music object is still findable afterwards.
		Assert.Null(GameObject.Find("logo"));
	}

	[Fact]
	public void InstructionsDrawnTapGoesOn()
	{
		// A bare "tap" hits at x = -9, where no button lies, so it stands for a tap on the
		// screen's background.
		Assert.EndsWith("LoadLevel example\nDrawTexture instructions\nLoadLevel Instructions2\n", Play("mainmenu", "tap htp", "tap"));
		Assert.Equal("LoadLevel acc_mainMenuScene\n", Play("example", "key Escape"));
	}

	[Fact]
	public void BackLoadsMenu()
	{
		Assert.Equal("LoadLevel shop\nLoadLevel mainmenu\n", Play("mainmenu", "tap shop", "tap back"));
	}

	[Fact]
	public void GameStartsAtStoredLevel()
	{
		Engine.Load(game);
		// With empty prefs the game shows level 1 and stores that 1 back to "acc_levelNumber".
		Assert.Equal("PostGamePopUp hidden\nlevel: 1\nscore: 0\n", Run("tap"));
		Assert.Equal(1, PlayerPrefs.GetInt("acc_levelNumber"));
		PlayerPrefs.SetInt("acc_levelNumber", 3);
		PlayerPrefs.SetInt("scoreFromPreviousLevel", 250);
		Engine.Load(game);
		Assert.EndsWith("level: 3\nscore: 250\n", Run("tap"));
	}

	[Fact]
	public void ClimbToTargetCompletesLevelOnce()
	{
		Assert.Equal("distance: 63\n", Play(game, "climb 37.8", "wait 0.15"));
		// Expected order: the kill's score, the distance after the climb, then the character's
		// removal and the level-complete popup inside the following second.
		Assert.Equal("score: 100\ndistance: -5\nDestroy CharacterObject\nLevelCompletePopUp shown\n", Run("send game PlayerKilledADangerObject", "climb 105", "wait 1"));
		Assert.Equal(2, PlayerPrefs.GetInt("acc_levelNumber"));
		Assert.Equal(100, PlayerPrefs.GetInt("scoreFromPreviousLevel"));
	}

	[Fact]
	public void BonusAddsFifty()
	{
		Assert.Equal("Play bonusCollectSound\nscore: 50\n", Play(game, "send game PlayerCollectedABonusObject"));
	}

	[Fact]
	public void DangerKillAddsHundred()
	{
		Assert.Equal("score: 100\n", Play(game, "send game PlayerKilledADangerObject"));
	}

	[Fact]
	public void GameOverWritesBeatenBestAndResetsRun()
	{
		PlayerPrefs.SetInt("acc_levelNumber", 3);
		PlayerPrefs.SetInt("scoreFromPreviousLevel", 250);
		// The best shown equals the carried-over 250; the ad line appears because the ad object
		// exists.
		Assert.Equal("best: Best Score 250\nLog Chartboost ad shown\nPostGamePopUp shown\n", Play(game, "send game GameOver"));
		Assert.Equal(1, PlayerPrefs.GetInt("acc_levelNumber"));
		Assert.Equal(0, PlayerPrefs.GetInt("scoreFromPreviousLevel"));
		PlayerPrefs.SetInt("bestScore", 500);
		// With the ad object gone, the second game over prints no ad line, and a stored best of
		// 500 stays at 500.
		GameObject.Destroy(GameObject.Find("ChartboostPersistentObject"));
		Assert.Equal("best: Best Score 500\nPostGamePopUp shown\n", Run("send game GameOver"));
		Assert.Equal(500, PlayerPrefs.GetInt("bestScore"));
	}

	[Fact]
	public void MenuButtons()
	{
		Assert.StartsWith("OpenURL http://links.example/removeads\nOpenURL https://social.example/studio\nOpenURL http://studio.example/\nBreak\n",
			Play("mainmenu", "tap removeAds", "tap facebook", "tap ecg", "tap title", "tap", "key Space"));
		// The key stays set only until the end of the tap's frame, since Engine.Frame resets it to
		// None.
		Input.key = KeyCode.Escape;
		Assert.Equal("", Run("tap title"));
		Assert.Equal("LoadLevel acc_mainMenuScene\n", Run("key Escape"));
		Assert.EndsWith("LoadLevel acc_mainGameScene\n", Run("tap playButton"));
		// Both popups have a button named playAgainButton, but Find takes only an active one, and
		// only the post-game popup is shown here.
		Assert.EndsWith("LoadLevel acc_mainGameScene\n", Run("tap", "send game GameOver", "tap playAgainButton"));
	}

	[Fact]
	public void LeaderboardsShown()
	{
		Assert.Equal("ShowLeaderboardUI\n", Play("mainmenu", "tap leaderboardsButton"));
	}

	[Fact]
	public void RateOpensStoreLink()
	{
		// Neither an empty appstore pref nor an unrecognised one leads to any URL being opened.
		Assert.Equal("", Play("mainmenu", "pref rateGameLink_google g", "tap rateGameButton", "pref appstore nokia", "tap rateGameButton"));
		Assert.Equal("OpenURL g\n", Run("pref appstore google", "tap rateGameButton"));
		Assert.Equal("OpenURL a\n", Run("pref appstore amazon", "pref rateGameLink_amazon a", "tap rateGameButton"));
	}

	[Fact]
	public void ExitShowsAdThenQuits()
	{
		Assert.Equal("Log exit game tapped\nLog Chartboost ad shown\n", Play("mainmenu", "tap exitGameButton"));
		Assert.DoesNotContain("Quit", Run("wait 1.9"));
		Assert.Equal("Quit\n", Run("wait 0.2"));
	}

	[Fact]
	public void EnemyDeathSoundIsRandom()
	{
		Play(game);
		// Sixty plays, deduplicated and sorted, must give exactly the three sounds numbered 1 to
		// 3.
		var played = Enumerable.Range(0, 60).Select(i => Run("send sounds Play_DangerObjectDieSound")).Distinct().Order();
		Assert.Equal(Enumerable.Range(1, 3).Select(n => "Play DangerObjectDieSound" + n + "\n"), played);
	}

	[Fact]
	public void SwordWearsLastPurchase()
	{
		Texture Skin()
		{
			Play(game);
			return GameObject.Find("SwordObject").renderer.material.mainTexture;
		}
		// With no purchase the sword material keeps no texture; with both items bought, the
		// later-checked saber wins.
		Assert.Null(Skin());
		AndroidPurchases.purchased.Add("crowbar");
		Assert.Equal("Crowbar", Skin().name);
		AndroidPurchases.purchased.Add("saber");
		Assert.Equal("Saber", Skin().name);
	}

	[Fact]
	public void DangerHitSwingsWithTrailUntilLastHitIsOld()
	{
		Assert.Equal("swordTrail shown\nPlay swordSwipeSound\n", Play(game, "hit DangerObject"));
		var swing = GameObject.Find("sword").GetComponent<Animation>();
		Assert.True(swing.isPlaying);
		// The trail stays up 0.2 s after the second hit and is hidden by 0.35 s after it, so it
		// times out between those two points.
		Assert.DoesNotContain("hidden", Run("wait 0.2", "hit DangerObject", "wait 0.2"));
		Assert.Contains("swordTrail hidden", Run("wait 0.15"));
		Assert.False(swing.isPlaying);
		// A hit with the Bonus tag prints nothing.
		Assert.Equal("", Run("hit Bonus"));
	}
}
