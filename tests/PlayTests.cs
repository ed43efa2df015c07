/*
 * Plays the game from start to end through scripts of player commands passed to Game.Run, such as
 * frames, press, touch, drop, hit and show. Each test then checks the screen text captured at each
 * show, which Game.Screens returns in the order the shows ran, and the values Game.Saved reads
 * from the save. Many tests give the same save to more than one run, so a value written in one run
 * must be read back in the next. The shared command groups FirstStart, Charge, Shot, DebugMenu and
 * Back come from Game, and every test reuses some of them.
 */
using System;
using System.Globalization;
using Xunit;

// One test for each thing the game does, through the example as a player drives it.
public class PlayTests
{
	[Fact]
	public void Start_LoadsGameMainAndShowsTheHud()
	{
		// One frame is enough to catch the splash. Four more frames reach GameMain, where a fresh
		// save shows no points, level 1, 0 of 10 exp, five coins and an empty collection.
		string output = Game.Run(Game.NewSave(), "frames 1", "show", "frames 4", "show", "quit");
		Assert.Contains("scene Splash", Game.Screens(output)[0]);
		string screen = Game.Screens(output)[1];
		Assert.Contains("scene GameMain", screen);
		Assert.Contains("text GamePoint: 0", screen);
		Assert.Contains("text Level: Lv1", screen);
		Assert.Contains("text Exp: 0/10", screen);
		Assert.Contains("text Count: 5", screen);
		Assert.Contains("text CollectionRate: 0.0%", screen);
		Assert.Contains("bgm Normal", screen);
		// This check covers the whole output, not only the captured screens.
		Assert.DoesNotContain("error", output);
	}

	[Fact]
	public void SaveAndResume_AutosavesWhileIdleAndGoesOnNextStart()
	{
		string save = Game.NewSave();
		// no quit: only the autosave keeps the charge
		Game.Run(save, Game.FirstStart, Game.Charge, "frames 330");
		// Thirty bullets come from one coin, and the coin count drops from 5 to 4, as the third
		// run's screen shows.
		Assert.Equal("30", Game.Saved(save, "BulletCount"));
		// a shot since the autosave is kept by going to the background alone
		Game.Run(save, "frames 5", Game.Shot, "pause");
		// The value is 29, which is the 30 autosaved bullets less the one shot, and it was written
		// on pause rather than on quit.
		Assert.Equal("29", Game.Saved(save, "BulletCount"));
		// The third run resumes the same save, so the spent coin stays spent and the first-start
		// tutorial does not come back.
		string output = Game.Run(save, "frames 5", "show", "quit");
		string screen = Game.Screens(output)[0];
		Assert.Contains("text Count: 4", screen);
		Assert.DoesNotContain("Tutorial1", screen);
		Assert.Equal("29", Game.Saved(save, "BulletCount"));
	}

	[Fact]
	public void PlayCoinsHeal_OneCoinAfterTenMinutesAndTheSecondsShown()
	{
		string save = Game.NewSave();
		// The save is written with no coins and a time 700 seconds back.
		Game.SaveNoCoin(save, DateTime.Now.AddSeconds(-700));
		string screen = Game.Screens(Game.Run(save, "frames 5", "show", "quit"))[0];
		Assert.Contains("text Count: 1", screen);
		// The countdown must read 590 to 600 seconds rather than the 500 left over from 700 − 600.
		// The next coin's wait is counted from the heal, with room for clock time passing during
		// the run.
		Assert.Matches("text Seconds: (59[0-9]|600)", screen);
	}

	[Fact]
	public void ChargeBullets_ACoinBecomesACartridge()
	{
		string save = Game.NewSave();
		string output = Game.Run(save, Game.FirstStart, "show", Game.Charge, "show", "quit");
		string[] screens = Game.Screens(output);
		// The newline right after the name tells the lit button apart from the "dim" form that
		// follows a charge.
		Assert.Contains("texture ChargeBullets\n", screens[0]);
		Assert.Contains("texture ChargeBullets dim", screens[1]);
		Assert.Contains("text Count: 4", screens[1]);
		Assert.Contains("view Bear Bear_Wait", screens[1]);
		Assert.Equal("30", Game.Saved(save, "BulletCount"));
		// Charging turns one of the five coins into 30 bullets.
		Assert.Equal("4", Game.Saved(save, "CoinCount"));
	}

	[Fact]
	public void Shoot_ATouchFiresAndUsesABullet()
	{
		string save = Game.NewSave();
		// The first show comes after press Bullet and 30 frames, before any touch. The second
		// comes 40 frames after the touch at mid-screen.
		string output = Game.Run(save, Game.FirstStart, Game.Charge, "press Bullet", "frames 30", "show", "touch 240 400", "frames 40", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.Contains("view player SHOOTING", screens[0]);
		Assert.Contains("view player WAITING", screens[1]);
		// The touch used one of the 30 bullets.
		Assert.Equal("29", Game.Saved(save, "BulletCount"));
	}

	[Fact]
	public void WinAPrize_PointsExpBulletsAndItsCount()
	{
		string save = Game.NewSave();
		// The three shows come before the drop of shelf 2, 5 frames after it and 100 frames after
		// that, so the pop-up is checked first and then the HUD.
		string output = Game.Run(save, Game.FirstStart, Game.Charge, Game.Shot, "show", "drop 2", "frames 5", "show", "frames 100", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.Contains("texture ExpGauge 0x8", screens[0]);
		Assert.Contains("texture Prize (Prize_001)", screens[1]);
		Assert.Contains("text GamePoint: 100", screens[2]);
		Assert.Contains("text Exp: 5/10", screens[2]);
		// At 5 of 10 exp the gauge is 80 px wide, against 0 px at the start.
		Assert.Contains("texture ExpGauge 80x8", screens[2]);
		Assert.Equal("1", Game.Saved(save, "Prize_001_Count"));
		// The count is 34, which is 30 charged, less 1 shot, plus 5 from the prize.
		Assert.Equal("34", Game.Saved(save, "BulletCount"));

		// the bear refills the emptied shelves: more than five prizes, and shooting goes on
		output = Game.Run(save, "frames 5", "show", "drop 1", "drop 2", "drop 3", "drop 4", "drop 5", "drop 6", "frames 100", "show", "press Bullet", "frames 30", "show", "quit");
		// The second run resumes the save and drops all six shelves in a row.
		screens = Game.Screens(output);
		Assert.Contains("texture CollectionGauge 1x8", screens[0]);
		// Splitting the whole output on "dropped " gives one more piece than there are matches, so
		// 7 pieces mean six drops.
		Assert.Equal(6, output.Split("dropped ").Length - 1);
		// After 100 frames each of shelves 1 to 6 holds a prize again.
		for (int i = 1; i <= 6; i++) Assert.Contains("view shelf " + i + ":", screens[1]);
		Assert.Contains("view player SHOOTING", screens[2]);
		Assert.Contains("bgm Normal", screens[2]);
		// The collection gauge grows from 1 px after the first prize to 4 px after these six
		// drops.
		Assert.Contains("texture CollectionGauge 4x8", screens[2]);
	}

	[Fact]
	public void LevelUp_ThroughTheExpTableToAQuest()
	{
		string save = Game.NewSave();
		// Before shelf 1 is dropped, the debug menu sets the PrizeID 1 field to 4. Then 700 frames
		// pass before the second show.
		string output = Game.Run(save, Game.FirstStart, Game.Charge, Game.Shot,
			Game.DebugMenu, "press PrizeID 1", "type 4", Game.Back,
			"drop 1", "frames 5", "show", "frames 700", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.Contains("text Level: Lv8", screens[0]);
		// One win climbs to level 8, with 10 of 100 exp toward level 9.
		Assert.Contains("text Exp: 10/100", screens[0]);
		Assert.Contains("view Curtain_Quest open", screens[1]);
		Assert.Contains("bgm Boss", screens[1]);
		Assert.Equal("8", Game.Saved(save, "Level"));
		// A special bullet is stored in the save once the quest begins.
		Assert.NotEqual("0", Game.Saved(save, "SpecialBullet"));
	}

	[Fact]
	public void Specials_TheLaserFiresForItsTimeAndTheBazookaExplodes()
	{
		string save = Game.NewSave();
		// The debug menu gives a laser and one shop special. The laser is fired first, and the
		// shop special is fired and hits a prize afterwards.
		string output = Game.Run(save, Game.FirstStart, Game.Charge, Game.Shot,
			Game.DebugMenu, "press Laser", "press Shop Special Count", "type 1", Game.Back,
			"press Special", "frames 30", "touch 240 400", "frames 60", "show", "frames 35", "show", "frames 30", "show",
			"press ShopSpecial", "frames 30", "show", "touch 240 400", "frames 2", "hit Prize_002_000(Clone)", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.Contains("view gun LaserGun(Clone)", screens[0]);
		Assert.Contains("view player AFTER_THE_FIRE", screens[0]);
		// After 60 frames the laser beam is out.
		Assert.Contains("view laser Laser(Clone)", screens[0]);
		Assert.Contains("view gun LaserGun(Clone)", screens[1]);
		// After 35 more frames the beam is gone but the laser gun is still held. After 30 frames
		// more, the normal Gun_0 is back.
		Assert.DoesNotContain("view laser", screens[1]);
		Assert.Contains("view gun Gun_0(Clone)", screens[2]);
		// Pressing ShopSpecial equips the bazooka.
		Assert.Contains("view gun BazookaGun(Clone)", screens[3]);
		// The bazooka hit on a prize has knocked Scenery_1 down.
		Assert.DoesNotContain("view Scenery_1 standing", screens[4]);
		Assert.Equal("0", Game.Saved(save, "ShopSpecial"));
		// Both specials are used up, the one shop bazooka and the drawn laser.
		Assert.Equal("0", Game.Saved(save, "SpecialBullet"));
	}

	[Fact]
	public void SpecialZone_TheCurtainOpensOnSpecialPrizesAndCloses()
	{
		string save = Game.NewSave();
		// Shelf 7 only appears while the special curtain is open. It opens after the first win and
		// closes again within 300 frames.
		string output = Game.Run(save, Game.FirstStart, Game.Charge, Game.Shot, "show", "drop 2", "frames 100", "show", "drop 7", "frames 100", "show", "frames 300", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.Contains("view Curtain_Special closed", screens[0]);
		Assert.DoesNotContain("view shelf 7", screens[0]);
		Assert.Contains("view Curtain_Special open", screens[1]);
		Assert.Contains("view shelf 7: Prize_006_000(Clone)", screens[1]);
		// The total is 3100, which is the 100 from the shelf 2 prize plus 3000 from the special
		// prize on shelf 7.
		Assert.Contains("text GamePoint: 3100", screens[2]);
		Assert.Contains("view Curtain_Special closed", screens[3]);
	}

	[Fact]
	public void BossQuest_TargetsShotInTimeWinCoinsAndASpecial()
	{
		string save = Game.NewSave();
		// The debug menu sets Quest to 0, which starts a boss quest. Three targets are shot with a
		// touch followed by a hit on each.
		string output = Game.Run(save, Game.FirstStart, Game.Charge, Game.Shot,
			Game.DebugMenu, "press Quest", "type 0", Game.Back, "frames 200", "show",
			"touch 240 400", "frames 20", "hit Target(Clone)", "touch 240 400", "frames 20", "hit Target(Clone)", "frames 5", "show",
			"touch 240 400", "frames 20", "hit Target(Clone)", "frames 10", "show", "frames 300", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.Contains("bgm Boss", screens[0]);
		Assert.Contains("gui label 2", screens[0]);
		// Counting "view target" by splitting shows two targets at the start and one left after
		// two hits.
		Assert.Equal(2, screens[0].Split("view target").Length - 1);
		Assert.Equal(1, screens[1].Split("view target").Length - 1);
		Assert.Contains("texture QuestClear(Clone) (Clear)", screens[2]);
		// The count is 7, which is the 4 coins left after the charge plus 3 won by the quest.
		Assert.Contains("text Count: 7", screens[3]);
		Assert.Contains("bgm Normal", screens[3]);
		Assert.Contains("view Bear Bear_Wait", screens[3]);
		Assert.NotEqual("0", Game.Saved(save, "SpecialBullet"));

		// a won prize draws quest 7 (65 s) at its chance, with this seed
		output = Game.Run(Game.NewSave(), "--seed 7", Game.FirstStart, Game.Charge, Game.Shot, "drop 2", "frames 200", "show", "quit");
		Assert.Contains("bgm Boss", output);
		// By the time of the show, the 65-second timer has already ticked under 1:05.
		Assert.Contains("gui label 1:04", output);
	}

	[Fact]
	public void SnapShooting_ClearedRoundRecordsTimeStarsAndCoins()
	{
		string save = Game.NewSave();
		// SnapRankZero and the dialog's yes start snap rank 0. Shelves 1 and 4 are then dropped
		// and the round is cleared.
		string output = Game.Run(save, Game.FirstStart, Game.Charge, Game.Shot, "frames 40", Game.SnapRankZero, "press dialog_y", "frames 160", "show",
			"drop 1", "frames 3", "drop 4", "frames 3", "show", "frames 400", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.Contains("view shelf 1: Prize_001_000(Clone)", screens[0]);
		Assert.Contains("view shelf 4: Prize_002_000(Clone)", screens[0]);
		// The count is 3, which is the starting five less one for the charge and one to play the
		// round.
		Assert.Contains("text Count: 3", screens[0]);
		Assert.Contains("texture success0 (SnapSuccess)", screens[1]);
		// Clearing gives back 2 coins, so 3 + 2 = 5. The shelves are restocked for normal play.
		Assert.Contains("text Count: 5", screens[2]);
		Assert.Contains("bgm Normal", screens[2]);
		Assert.Contains("view shelf 2: Prize_001_000(Clone)", screens[2]);
		Assert.Equal("1", Game.Saved(save, "SNAP_SHOOTING_000_CLEAR"));
		Assert.Equal("2", Game.Saved(save, "SNAP_SHOOTING_000_STAR"));
		// The time is parsed in invariant culture so that the decimal point reads the same on any
		// machine. It must be under ten seconds.
		Assert.True(float.Parse(Game.Saved(save, "SNAP_SHOOTING_000_TIME"), CultureInfo.InvariantCulture) < 10.0f);
	}

	[Fact]
	public void Upgrade_PointsBuyTheNextGun()
	{
		string save = Game.NewSave();
		// Points are set to 500 and one gun upgrade is bought, so Gun_1 costs 300 and leaves 200.
		string output = Game.Run(save, Game.FirstStart, Game.DebugMenu, "press GamePoint", "type 500", Game.Back,
			"press Upgrade", "frames 15", "press UpgradeGun", "frames 2", "show", Game.Back, "frames 2", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.Contains("gui label 200", screens[0]);
		Assert.Contains("gui texture GunName_1", screens[0]);
		Assert.Contains("view gun Gun_1(Clone)", screens[1]);
		Assert.Equal("1", Game.Saved(save, "GunIndex"));
		Assert.Equal("200", Game.Saved(save, "GamePoint"));
	}

	[Fact]
	public void Shop_APurchaseGoesToBillingWhichAnswersUnpaid()
	{
		string save = Game.NewSave();
		string output = Game.Run(save, Game.FirstStart, "press Shop", "frames 15", "press Bazooka", "frames 60", "show", "quit");
		// Buying the bazooka only sends a requestMarket call with 4 through the Android Java
		// bridge.
		Assert.Contains("AndroidJavaClass jp.brarovik.popcork.InAppBillingHelper.requestMarket(4)", output);
		Assert.Contains("text Count: 5", Game.Screens(output)[0]);
		// With no paid answer, nothing is granted: coins stay at 5 and there are no shop specials.
		Assert.Equal("0", Game.Saved(save, "ShopSpecial"));
	}

	[Fact]
	public void Collection_ListsTheWonPrizeAndItsDetailTurnsAndZooms()
	{
		string save = Game.NewSave();
		string output = Game.Run(save, Game.FirstStart, Game.Charge, Game.Shot, "drop 2", "frames 100",
			"press Collection", "frames 15", "show", "press Rank1", "frames 15", "show",
			"pinch 100 200", "drag 100 300 200 300", "show", Game.Back, "show", Game.Back, "show", "quit");
		string[] screens = Game.Screens(output);
		// The won prize is listed by its name and number.
		Assert.Contains("gui texture Name_001", screens[0]);
		Assert.Contains("gui label 001", screens[0]);
		// Five other entries still show UnknownName.
		Assert.Equal(5, screens[0].Split("gui texture UnknownName").Length - 1);
		Assert.Contains("gui texture Explanation_001", screens[1]);
		Assert.Contains("gui label 100 ", screens[1]);
		// The detail opens unturned at zoom 5.00. The pinch and drag then change both, which
		// screens[2] checks.
		Assert.Contains("view prize Prize_001_000(Clone) turned 0.0, zoom 5.00", screens[1]);
		Assert.DoesNotContain("turned 0.0", screens[2]);
		Assert.DoesNotContain("zoom 5.00", screens[2]);
		Assert.Contains("gui texture CollectionTitle", screens[3]);
		// The second Back leaves the collection entirely, so no gui line is left.
		Assert.DoesNotContain("gui ", screens[4]);
	}

	[Fact]
	public void PrizeRoom_OnceAllAreCollectedAndBackToTheCollection()
	{
		string save = Game.NewSave();
		// The debug press ends with IsComplete saved as 1, so PrizeRoom can be entered from the
		// collection.
		string output = Game.Run(save, Game.FirstStart, Game.DebugMenu, "press False", Game.Back,
			"press Collection", "frames 15", "press PrizeRoom", "frames 5", "show", "frames 70", "show",
			"press Back", "frames 2", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.DoesNotContain("error", output);
		Assert.Contains("scene PrizeRoom", screens[0]);
		Assert.Contains("texture Complete", screens[0]);
		// The room shows its Back button only after 70 frames.
		Assert.Contains("gui button Back", screens[1]);
		Assert.Contains("scene GameMain", screens[2]);
		Assert.Contains("gui texture CollectionTitle", screens[2]);
		// Going back to the collection plays a sound effect.
		Assert.Contains("se SE", screens[2]);
		Assert.Equal("1", Game.Saved(save, "IsComplete"));
	}

	[Fact]
	public void Settings_KeptAndTheMutesSilenceTheSounds()
	{
		string save = Game.NewSave();
		// The three setting presses end with PlayingSleeping, BGMMute and SEMute all saved as 1.
		// Normal play then follows with both mutes on.
		string output = Game.Run(save, Game.FirstStart, "press Setting", "frames 15",
			"press GUI_SET_009_m00", "frames 2", "press GUI_SET_008_m00 #2", "frames 2", "press GUI_SET_008_m00 #2", "frames 2", Game.Back,
			"show", Game.Charge, "press Bullet", "frames 30", "touch 240 400", "show", "drop 2", "frames 60", "show", "frames 90", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.DoesNotContain("bgm", screens[0]);
		// Aiming and firing make no se line.
		Assert.DoesNotContain("se ", screens[1]);
		// a silent effect lasts as long as its sound would: the prize pop-up comes and goes
		Assert.Contains("texture Frame (GetPrizeFrame)", screens[2]);
		Assert.DoesNotContain("GetPrizeFrame", screens[3]);
		Assert.Equal("1", Game.Saved(save, "PlayingSleeping"));
		Assert.Equal("1", Game.Saved(save, "BGMMute"));
		Assert.Equal("1", Game.Saved(save, "SEMute"));
		// A new run from the same save still plays no bgm, so the mute is read back at start.
		Assert.DoesNotContain("bgm", Game.Screens(Game.Run(save, "frames 5", "show", "quit"))[0]);
	}

	[Fact]
	public void Help_PagesScrollAndReadingItAllowsTheZoomSliders()
	{
		string save = Game.NewSave();
		// The touch at 196,756 comes while the help menu is still sliding in. The drag then moves
		// the pages.
		string output = Game.Run(save, Game.FirstStart, Game.Charge, "press Help", "frames 2", "touch 196 756", "frames 13", "show", "drag 240 200 240 600", "frames 5", "show", Game.Back,
			"press Bullet", "frames 30", "drag 240 200 240 600", "show", "quit");
		string[] screens = Game.Screens(output);
		// a tap on Back while the menu slides in is not taken: the menu comes fully in
		Assert.Contains("gui texture help0 (0,100 480x400)", screens[0]);
		Assert.Contains("gui texture help5", screens[0]);
		// the pages follow the finger: 400 px up
		Assert.InRange(int.Parse(screens[1].Split("gui texture help0 (0,")[1].Split(' ')[0]), -320, -280);
		// Once help has been read, dragging while aiming moves the zoom hand off 0.00.
		Assert.DoesNotContain("hand 0.00", screens[2]);
		Assert.Equal("1", Game.Saved(save, "IsHelpRead"));
	}

	[Fact]
	public void DebugMenu_EditsValuesClearsSnapRanksAndResetsTheGame()
	{
		string save = Game.NewSave();
		// a number too large for the points is let go, and the fields after it are still taken
		string output = Game.Run(save, Game.FirstStart, Game.DebugMenu, "press PlayCoin", "type 9", "press GamePoint", "type 99999999999", "press Level", "type 3", "press Upgrade",
			"drag 240 200 240 700", "frames 5", "press SnapShoot cleard", Game.Back, "show", "quit");
		// Besides the coins and the level, press Upgrade raises the gun index to 1. After
		// scrolling down, SnapShoot cleard marks rank 8 as cleared.
		string screen = Game.Screens(output)[0];
		Assert.Contains("text Count: 9", screen);
		Assert.Contains("text Level: Lv3", screen);
		Assert.Equal("1", Game.Saved(save, "SNAP_SHOOTING_008_CLEAR"));
		Assert.Equal("1", Game.Saved(save, "GunIndex"));
		// Reset Game ends the run itself, so no quit command is given. The output must still end
		// with the quit line, and the save no longer holds CoinCount.
		output = Game.Run(save, "frames 5", Game.DebugMenu, "drag 240 200 240 700", "frames 5", "press Reset Game", "frames 5");
		Assert.EndsWith("quit\n", output);
		Assert.Null(Game.Saved(save, "CoinCount"));
	}

	[Fact]
	public void PlayGuide_ForAFirstStart()
	{
		string save = Game.NewSave();
		// On a first start the tutorial leads the player: pressing SnapShooting first does
		// nothing, and Tutorial1 opens the charge step.
		string output = Game.Run(save, "frames 5", "show", "press SnapShooting", "press Tutorial1", "frames 5", "show", Game.Charge, Game.Shot, "frames 40", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.Contains("texture Tutorial1", screens[0]);
		Assert.DoesNotContain("texture ChargeBullets", screens[0]);
		// SnapShooting is dimmed while the tutorial runs.
		Assert.Contains("texture SnapShooting dim", screens[0]);
		Assert.Contains("texture ChargeBullets", screens[1]);
		Assert.DoesNotContain("gui ", screens[1]);
		Assert.DoesNotContain("Tutorial1", screens[2]);
		// After the first charge and shot, the tutorial is gone and SnapShooting is lit again.
		Assert.Contains("texture SnapShooting\n", screens[2]);
	}

	[Fact]
	public void Aim_TiltTurnsTheAimAndTheReversalTurnsItBack()
	{
		string save = Game.NewSave();
		// The tilt is applied before aiming. The reversal setting is then turned on and the player
		// aims again with the same tilt.
		string output = Game.Run(save, Game.FirstStart, Game.Charge, "tilt 0.5 0", "press Bullet", "frames 60", "show", "frames 3", "show", "touch 240 400", "frames 40",
			"press Setting", "frames 15", "press GUI_SET_009_m00 #2", "frames 2", Game.Back, "press Bullet", "frames 60", "show", "quit");
		string[] screens = Game.Screens(output);
		// the tilt's 15 degrees, and the sway while shooting
		string Aim(string screen) { return screen.Split("view aim yaw ")[1].Split('\n')[0]; }
		// The first number after "view aim yaw " is the yaw, parsed in invariant culture.
		float Yaw(string screen) { return float.Parse(Aim(screen).Split(' ')[0], CultureInfo.InvariantCulture); }
		Assert.InRange(Yaw(screens[0]), 14.0f, 16.0f);
		Assert.NotEqual(Aim(screens[0]), Aim(screens[1]));
		// With the reversal on, the same tilt reads about −15.
		Assert.InRange(Yaw(screens[2]), -16.0f, -14.0f);
		Assert.Equal("1", Game.Saved(save, "HorizonRevers"));
	}

	[Fact]
	public void Repair_TheBearPutsBlownSceneryBack()
	{
		string save = Game.NewSave();
		// The debug menu gives one shop special, the bazooka, which is then fired at the prize so
		// it knocks the scenery down.
		string output = Game.Run(save, Game.FirstStart, Game.Charge, Game.Shot,
			Game.DebugMenu, "press Shop Special Count", "type 1", Game.Back,
			"press ShopSpecial", "frames 30", "touch 240 400", "frames 2", "hit Prize_002_000(Clone)", "frames 3", "show", "frames 35", "show", "frames 100", "show", "quit");
		string[] screens = Game.Screens(output);
		Assert.Contains("view Bear Bear_Repair", screens[0]);
		// Three frames after the hit the bear is repairing and Scenery_1 has been taken away.
		Assert.Contains("view Scenery_1 taken away", screens[0]);
		Assert.Contains("view Scenery_3 standing", screens[1]);
		// After 35 more frames Scenery_3 is back up but Scenery_1 is still away, so the pieces
		// return one at a time.
		Assert.Contains("view Scenery_1 taken away", screens[1]);
		Assert.Contains("view Scenery_1 standing", screens[2]);
		// After 100 more frames Scenery_1 stands again and the bear goes back to waiting.
		Assert.Contains("view Bear Bear_Wait", screens[2]);
	}
}
