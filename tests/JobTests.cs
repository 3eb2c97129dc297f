using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	StringWriter output = new StringWriter();

	public JobTests()
	{
		Engine.Reset();
		AndroidPurchases.purchased.Clear();
		Program.Register();
		Console.SetOut(output);
	}

	void Scene(string level)
	{
		Engine.Load(level);
		Engine.Frame(0);
	}

	string Run(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (var command in commands)
			Program.Command(command);
		return output.ToString();
	}

	[Fact]
	public void LogoCapsFramesAndLoadsMainMenuAfterThreeSeconds()
	{
		Scene("logo");
		Assert.Contains("targetFrameRate 60", output.ToString());
		Assert.Equal("", Run("wait 2.9"));
		Assert.Equal("LoadLevel mainmenu", Run("wait 0.2").Split('\n')[0]);
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void InstructionsDrawnTapGoesOnEscapeGoesBack()
	{
		Scene("mainmenu");
		Assert.EndsWith("LoadLevel example\nDrawTexture instructions\nLoadLevel Instructions2\n", Run("tap htp", "tap"));
		Scene("example");
		Assert.Equal("LoadLevel acc_mainMenuScene\n", Run("key Escape"));
	}

	[Fact]
	public void LeaderboardsButtonShowsLeaderboard()
	{
		Scene("mainmenu");
		Assert.Equal("ShowLeaderboardUI\n", Run("tap leaderboardsButton"));
	}

	[Fact]
	public void RateButtonOpensTheStoredLinkOfTheStore()
	{
		Scene("mainmenu");
		Assert.Equal("", Run("pref rateGameLink_google g", "tap rateGameButton", "pref appstore nokia", "tap rateGameButton"));
		Assert.Equal("OpenURL g\n", Run("pref appstore google", "tap rateGameButton"));
		Assert.Equal("OpenURL a\n", Run("pref appstore amazon", "pref rateGameLink_amazon a", "tap rateGameButton"));
	}
}
