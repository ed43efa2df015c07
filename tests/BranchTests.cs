/*
 * Drives the example game in a fresh process for each Game.Run and checks the branches that end in
 * refusal, failure or reload rather than success. Each test builds a save folder with
 * Game.NewSave, sometimes seeds it with Game.SaveNoCoin, then feeds a command script of presses,
 * touches, frame counts and "show" lines. Game.Screens splits the printed output so that
 * screens[0] is the first "show". Saved values are read back from PlayerPrefs.txt with Game.Saved,
 * and a second Run on the same folder tests what a restart loads.
 */
using System.Linq;
using Xunit;

// The branches and error paths of what the game does, through the example.
public class BranchTests
{
	[Fact]
	public void Bear_NoCoinKeepsChargeBulletsDisabledAndItsPressDoesNothing()
	{
		string save = Game.NewSave();
		// Starting past the guide with zero coins and healing beginning now, so no coin is back
		// within these 25 frames.
		Game.SaveNoCoin(save, System.DateTime.Now);
		string output = Game.Run(save, "frames 5", "press ChargeBullets", "frames 20", "show", "quit");
		string screen = Game.Screens(output)[0];
		Assert.Contains("texture ChargeBullets dim", screen);
		Assert.Contains("texture NoCoin", screen);
		Assert.Equal("0", Game.Saved(save, "BulletCount"));
		Assert.Equal("0", Game.Saved(save, "CoinCount"));
	}

	[Fact]
	public void Quest_TimeOutFailsAndTheBearComesBackToCharge()
	{
		string save = Game.NewSave();
		string output = Game.Run(save, Game.FirstStart, Game.Charge, Game.Shot,
			Game.DebugMenu, "press BulletCount", "type 0", "press Quest", "type 0", Game.Back, "frames 200", "show",
			"frames 900", "show", "frames 300", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.DoesNotContain("view Bear", screens[0]);
		Assert.Contains("texture ChargeBullets dim", screens[0]);
		Assert.Contains("texture QuestFailed(Clone) (Failed)", screens[1]);
		Assert.Contains("bgm Normal", screens[2]);
		Assert.Contains("view Bear Bear_Wait", screens[2]);
		// The trailing "\n" matches only a line ending right after the name, so "texture
		// ChargeBullets dim" does not satisfy it.
		Assert.Contains("texture ChargeBullets\n", screens[2]);
		Assert.Contains("text Count: 4", screens[2]);
		Assert.Equal("0", Game.Saved(save, "SpecialBullet"));
	}

	[Fact]
	public void SnapShooting_NoCoinShowsTheNoCoinDialog()
	{
		string save = Game.NewSave();
		Game.SaveNoCoin(save, System.DateTime.Now);
		string output = Game.Run(save, "frames 5", Game.SnapRankZero, "show", "touch 240 400", "frames 1", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.Contains("gui texture dialog2", screens[0]);
		Assert.DoesNotContain("dialog_y", screens[0]);
		Assert.DoesNotContain("dialog2", screens[1]);
	}

	[Fact]
	public void SnapShooting_StopAndTimeOutFailWithoutARecord()
	{
		string save = Game.NewSave();
		string output = Game.Run(save, Game.FirstStart, Game.Charge, Game.Shot, "frames 40", Game.SnapRankZero, "press dialog_y", "frames 160",
			"press SnapShooting", "frames 5", "show", "frames 200", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.DoesNotContain("bgm", screens[0]);
		Assert.Contains("view Curtain_Quest open", screens[0]);
		Assert.Contains("bgm Normal", screens[1]);
		Assert.Contains("view shelf 2: Prize_001_000(Clone)", screens[1]);
		// NotEqual also passes when the key was never saved, since Saved then returns null.
		Assert.NotEqual("1", Game.Saved(save, "SNAP_SHOOTING_000_CLEAR"));
		Assert.Equal("3", Game.Saved(save, "CoinCount"));

		output = Game.Run(save, "frames 5", Game.SnapRankZero, "press dialog_y", "frames 2000", "show", "frames 300", "show", "quit");
		screens = Game.Screens(output);
		Assert.Contains("texture QuestFailed(Clone) (Failed)", screens[0]);
		Assert.Contains("bgm Normal", screens[1]);
		Assert.NotEqual("1", Game.Saved(save, "SNAP_SHOOTING_000_CLEAR"));
		// The "?? -1" lets a key that was never written pass the same as a saved -1.
		Assert.Equal("-1", Game.Saved(save, "SNAP_SHOOTING_000_STAR") ?? "-1");
	}

	[Fact]
	public void Repair_ChargingAndSnapShootingWaitUntilTheSceneryStandsAgain()
	{
		string save = Game.NewSave();
		string output = Game.Run(save, Game.FirstStart, Game.Charge, Game.Shot, "frames 40",
			Game.DebugMenu, "press Shop Special Count", "type 1", "press BulletCount", "type 0", Game.Back,
			"press ShopSpecial", "frames 30", "touch 240 400", "frames 2", "hit Prize_002_000(Clone)", "frames 40",
			"press SnapShooting", "frames 15", "show", "frames 100", "press SnapShooting", "frames 15", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.Contains("view Bear Bear_Repair", screens[0]);
		Assert.Contains("texture ChargeBullets dim", screens[0]);
		Assert.DoesNotContain("hayauchi", screens[0]);
		Assert.Contains("gui button hayauchi_bg_on", screens[1]);
		Assert.Contains("texture ChargeBullets\n", screens[1]);
	}

	[Fact]
	public void GameManager_SavedProgressLoadsBack()
	{
		string save = Game.NewSave();
		Game.Run(save, Game.FirstStart, Game.DebugMenu, "press GamePoint", "type 1234", "press Level", "type 4", "press PlayCoin", "type 7", "press Shotgun", Game.Back,
			"press Upgrade", "frames 15", "press UpgradeBullet", "frames 2", Game.Back, "quit");
		string output = Game.Run(save, "frames 5", Game.DebugMenu, "show", "quit");
		string screen = Game.Screens(output)[0];
		// The field shows 934, which is 300 below the 1234 typed before the Upgrade and
		// UpgradeBullet presses.
		Assert.Contains("gui field 934", screen);
		Assert.Contains("gui field 4", screen);
		Assert.Contains("gui field 7", screen);
		Assert.Contains("gui label Bullet_1", screen);
		Assert.Contains("gui button *Shotgun", screen);
		// Exactly one button may carry the star, so Shotgun alone is marked after the reload.
		Assert.Equal(1, screen.Split('\n').Count(l => l.StartsWith("gui button *")));
	}
}
