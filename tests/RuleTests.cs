/*
 * Checks the game's rules in this process by calling its static classes and components directly
 * rather than through a played run. Make builds a component with its inspector fields filled,
 * CallPrivate reaches methods by reflection, and GetUninitializedObject gives managers that have
 * skipped their constructors so single private methods can be run on them. The statics carry over
 * from one test to the next, so the tests set the values they rely on before asserting.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The rules the game rests on, called in this process on the scripts' static classes; one
// collection, so that no two of them touch the scripts' statics at once.
[Collection("statics")]
public class RuleTests
{
	// a scene object whose component gets its inspector values before Awake, as in Unity
	static T Make<T>(Action<T> setup) where T : Component
	{
		// The object starts inactive, so AddComponent does not wake the component before setup
		// fills its fields. Turning the object active afterwards runs Awake with those values in
		// place.
		GameObject go = new GameObject(typeof(T).Name);
		go.active = false;
		T component = go.AddComponent<T>();
		setup(component);
		go.active = true;
		return component;
	}

	static object CallPrivate(object target, string name, params object[] args)
	{
		// A Type passed as the target means a static call: the method is looked up on that type
		// and invoked with a null instance. Any other target is searched on its own runtime type.
		Type type = target as Type ?? target.GetType();
		MethodInfo m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
		return m.Invoke(target is Type ? null : target, args);
	}

	[Fact]
	public void PlayerLevel_AddExpClimbsSeveralLevelsAndStopsAtTheTopOfTheTable()
	{
		// With the table {10, 20, 30}, 35 exp from level 1 pays 10 for level 2 and 20 for level 3.
		// That leaves 5 toward the 30 needed for level 4.
		Make<PlayerLevel>(p => p.ExpTable = new int[] { 10, 20, 30 });
		PlayerLevel.Initialize(1, 0);
		PlayerLevel.AddExp(35);
		Assert.Equal(3, PlayerLevel.Get());
		Assert.Equal(5, PlayerLevel.GetExp());
		Assert.Equal(30, PlayerLevel.GetLevelUpExp());
		// 100 more exp passes the last entry to level 4, the top of a three-entry table. There exp
		// stays at 0 and further gains are dropped.
		PlayerLevel.AddExp(100);
		Assert.Equal(4, PlayerLevel.Get());
		Assert.True(PlayerLevel.IsMaxLevel());
		Assert.Equal(0, PlayerLevel.GetExp());
		PlayerLevel.AddExp(50);
		Assert.Equal(0, PlayerLevel.GetExp());
		// Set clamps 99 to the top level, 4.
		Assert.Equal(4, PlayerLevel.Set(99));
	}

	[Fact]
	public void Upgrade_TooFewPointsKeepThemAndTheLastGunCannotBeUpgraded()
	{
		// The gun index is static and survives other tests, so it is reset first.
		Upgrade.SetGunIndex(0);
		Make<Upgrade>(u =>
		{
			u.Guns = new UpgradeParameters[] { new UpgradeParameters { RequiredPoints = 1000 }, new UpgradeParameters { RequiredPoints = 0 } };
			u.Bullets = new UpgradeParameters[] { new UpgradeParameters { RequiredPoints = 1000 } };
		});
		// exactly the points for the next gun: the upgrade button blinks
		GamePoint.Set(1000);
		Assert.True(Upgrade.IsAvaliableToUpgrade());
		GamePoint.Set(999);
		Assert.False(Upgrade.UpgradeGun(false));
		// A failed upgrade keeps all 999 points.
		Assert.Equal(999, GamePoint.Get());
		Assert.Equal(0, Upgrade.GetCurrentGunIndex());
		GamePoint.Set(1050);
		Assert.True(Upgrade.UpgradeGun(false));
		// 1050 − 1000 leaves 50.
		Assert.Equal(50, GamePoint.Get());
		Assert.False(Upgrade.UpgradeGun(true));
		Assert.Null(Upgrade.GetNextGun());
		Assert.False(Upgrade.UpgradeBullet(true));
	}

	[Fact]
	public void Counters_ClampToTheirRange()
	{
		// Set and Add return the clamped value and the amount actually added. At MAX, Add(10) adds
		// 0.
		Assert.Equal(0, GamePoint.Set(-5));
		Assert.Equal(GamePoint.MAX, GamePoint.Set(GamePoint.MAX + 1));
		Assert.Equal(0, GamePoint.Add(10));
		PlayCoin.Set(998);
		// From 998, only 1 of the 5 fits below PlayCoin.MAX.
		Assert.Equal(1, PlayCoin.Add(5));
		Assert.Equal(PlayCoin.MAX, PlayCoin.Get());
		PlayCoin.Set(-1);
		Assert.Equal(0, PlayCoin.Get());
		Cartridge.SetBulletCount(2);
		// From 2 bullets, adding −5 can only take away 2, so the call reports −2.
		Assert.Equal(-2, Cartridge.AddBulletCount(-5));
		Assert.Equal(0, Cartridge.GetBulletCount());
		Assert.Equal(Cartridge.MAX, Cartridge.SetBulletCount(Cartridge.MAX + 100));
	}

	[Fact]
	public void PlayCoin_HealsUpToHealMaxAndCountsTheSecondsLeft()
	{
		PlayCoin.Initialize(DateTime.Now.AddSeconds(-100));
		int left = PlayCoin.GetHealRemainingSeconds();
		// The heal clock started 100 s ago, so 100 s, or 101 once a second boundary passes, are
		// gone from HEAL_SECONDS_ON.
		Assert.InRange(left, PlayCoin.HEAL_SECONDS_ON - 101, PlayCoin.HEAL_SECONDS_ON - 100);
		PlayCoin.Set(1);
		// From 1 coin, Heal(5) adds only 2 before stopping at HEAL_MAX, and healing ends there.
		Assert.Equal(2, PlayCoin.Heal(5));
		Assert.Equal(PlayCoin.HEAL_MAX, PlayCoin.Get());
		Assert.False(PlayCoin.IsHealing());
		Assert.Equal(0, PlayCoin.Heal(1));
		PlayCoin.Set(5);
		// At 5 coins, above HEAL_MAX, healing adds nothing and the count is not cut.
		Assert.Equal(0, PlayCoin.Heal(1));
		Assert.Equal(5, PlayCoin.Get());
		// Above HEAL_MAX the countdown restarts from a full HEAL_SECONDS_ON.
		Assert.InRange(PlayCoin.GetHealRemainingSeconds(), PlayCoin.HEAL_SECONDS_ON - 1, PlayCoin.HEAL_SECONDS_ON);
	}

	[Fact]
	public void Prizes_DrawByZoneAndLevel()
	{
		Make<PlayerLevel>(p => p.ExpTable = new int[] { 10, 20, 30 });
		// ID 1 and ID 3 are open from level 1, each in its own zone. ID 2 needs level 3.
		Make<Prizes>(p => p.PrizeList = new PrizeParameters[] {
			new PrizeParameters { ID = 1, AppearanceZone = PrizeParameters.EAppearanceZone.NORMAL, AppearanceLevel = 1, AppearanceRate = 10 },
			new PrizeParameters { ID = 2, AppearanceZone = PrizeParameters.EAppearanceZone.NORMAL, AppearanceLevel = 3, AppearanceRate = 1000 },
			new PrizeParameters { ID = 3, AppearanceZone = PrizeParameters.EAppearanceZone.SPECIAL, AppearanceLevel = 1, AppearanceRate = 5 },
		});
		PlayerLevel.Initialize(1, 0);
		for (int i = 0; i < 20; i++)
		{
			Assert.Equal(1, Prizes.DrawPrizeID(PrizeParameters.EAppearanceZone.NORMAL));
			Assert.Equal(3, Prizes.DrawPrizeID(PrizeParameters.EAppearanceZone.SPECIAL));
		}
		// At level 3, ID 2's rate of 1000 against ID 1's 10 wins about 99% of draws, so more than
		// 40 of 50 is asked.
		PlayerLevel.Initialize(3, 0);
		int twos = 0;
		for (int i = 0; i < 50; i++) if (Prizes.DrawPrizeID(PrizeParameters.EAppearanceZone.NORMAL) == 2) twos++;
		Assert.True(twos > 40);
		// An ID that is not in the list gives null.
		Assert.Null(Prizes.GetParameters(9));
	}

	[Fact]
	public void SpecialBullet_DrawsByRateAndCountsShopSpecials()
	{
		Make<SpecialBullet>(s =>
		{
			s.Types = new SpecialBullet.SType[] { new SpecialBullet.SType { ID = 1, Rate = 0 }, new SpecialBullet.SType { ID = 2, Rate = 10 } };
			s.ShopSpecialType = new SpecialBullet.SType { ID = 100 };
		});
		// Type 1's rate of 0 is never drawn, so every draw gives ID 2.
		for (int i = 0; i < 20; i++) Assert.Equal(2, SpecialBullet.DrawTypeID());
		// SetCurrent accepts only an ID from Types.
		Assert.False(SpecialBullet.SetCurrent(7));
		Assert.True(SpecialBullet.SetCurrent(2));
		Assert.Equal(2, GameManager.GetSpecialBulletID());
		// Using the current special clears it.
		SpecialBullet.UseCurrent();
		Assert.Null(SpecialBullet.GetCurrent());
		SpecialBullet.SetShopSpecialCount(0);
		SpecialBullet.UseShopSpecial();
		// Using a shop special at count 0 leaves the count at 0.
		Assert.Equal(0, SpecialBullet.GetShopSpecialCount());
		SpecialBullet.AddShopSpecialCount(2);
		SpecialBullet.UseShopSpecial();
		// With two in stock, using one makes the shop special current.
		Assert.True(SpecialBullet.IsShopSpecial());
		Assert.Equal(100, SpecialBullet.GetShopSpecial().ID);
	}

	[Fact]
	public void GameState_BitsAreSetAndClearedApart()
	{
		// sState is a bit field in which each flag is a bit position. With only SNAP_SHOOTING set,
		// the whole value is 1 << SNAP_SHOOTING.
		GameState.sState = 0;
		GameState.Set(GameState.QUEST, true);
		GameState.Set(GameState.SNAP_SHOOTING, true);
		GameState.Set(GameState.QUEST, false);
		Assert.False(GameState.Get(GameState.QUEST));
		Assert.True(GameState.Get(GameState.SNAP_SHOOTING));
		Assert.False(GameState.Get(GameState.PAUSE));
		Assert.Equal(1 << GameState.SNAP_SHOOTING, GameState.sState);
		// Flags are cleared so that later tests start with none set.
		GameState.sState = 0;
	}

	[Fact]
	public void SnapShooting_RankEightUnlocksWithTwoStarsOnEveryRankAndTimesRead()
	{
		// A fresh temporary prefs folder keeps the clears written here apart from other tests and
		// runs.
		Engine.PrefsFolder = Path.Combine(Path.GetTempPath(), "gallery-rules-" + Guid.NewGuid().ToString("N"));
		object menu = RuntimeHelpers.GetUninitializedObject(typeof(SnapShootingMenu));
		SnapShootingParam king = new SnapShootingParam { Rank = 8, UnLockRank = 7 };
		for (int i = 0; i < 9; i++) GameManager.SetSnapShootingClear(i, 0);
		// Rank 0 with UnLockRank −1 is open from the start. Rank 1 needs rank 0 cleared.
		Assert.True((bool)CallPrivate(menu, "GetUnlock", new SnapShootingParam { Rank = 0, UnLockRank = -1 }));
		Assert.False((bool)CallPrivate(menu, "GetUnlock", new SnapShootingParam { Rank = 1, UnLockRank = 0 }));
		for (int i = 0; i < 8; i++)
		{
			GameManager.SetSnapShootingClear(i, 1);
			GameManager.SetSnapShootingStar(i, 2);
		}
		GameManager.SetSnapShootingStar(3, 1);
		// Rank 4 only needs rank 3 cleared, even with one star. Rank 8 needs two stars on every
		// rank below it.
		Assert.True((bool)CallPrivate(menu, "GetUnlock", new SnapShootingParam { Rank = 4, UnLockRank = 3 }));
		Assert.False((bool)CallPrivate(menu, "GetUnlock", king));
		GameManager.SetSnapShootingStar(3, 2);
		Assert.True((bool)CallPrivate(menu, "GetUnlock", king));

		SnapShootingManager manager = (SnapShootingManager)RuntimeHelpers.GetUninitializedObject(typeof(SnapShootingManager));
		// Under a minute the format is seconds:hundredths, so 9.05 gives 9:05. From a minute up it
		// is minutes:seconds:hundredths, so 65.5 gives 1:05:50. The MS form drops the hundredths.
		Assert.Equal("9:05", manager.GetTimeString(9.05f));
		Assert.Equal("1:05:50", manager.GetTimeString(65.5f));
		Assert.Equal("1:05", manager.GetTimeStringMS(65.5f));
	}

	[Fact]
	public void QuestManager_BossIndexFollowsTheLevel()
	{
		// A table of 100 entries lets Initialize set levels up to 99.
		Make<PlayerLevel>(p => p.ExpTable = new int[100]);
		object quest = RuntimeHelpers.GetUninitializedObject(typeof(QuestManager));
		// Each row is a level followed by the lowest and highest boss index allowed at that level.
		int[][] ranges = { new[] { 1, 0, 2 }, new[] { 25, 0, 2 }, new[] { 26, 2, 4 }, new[] { 60, 4, 6 }, new[] { 77, 6, 8 }, new[] { 99, 6, 8 } };
		foreach (int[] r in ranges)
		{
			PlayerLevel.Initialize(r[0], 0);
			for (int i = 0; i < 20; i++) Assert.InRange((int)CallPrivate(quest, "GetBossIndex"), r[1], r[2]);
		}
	}

	[Fact]
	public void QuestManager_FiftyShotsLessThePrizesWonOrAPrizesDrawBringTheBoss()
	{
		Make<PlayerLevel>(p => p.ExpTable = new int[100]);
		PlayerLevel.Initialize(1, 0);
		QuestManager quest = (QuestManager)RuntimeHelpers.GetUninitializedObject(typeof(QuestManager));
		FieldInfo index = typeof(QuestManager).GetField("mQuestIndex", BindingFlags.Instance | BindingFlags.NonPublic);
		// An index of −1 means no quest has been chosen yet.
		index.SetValue(quest, -1);
		quest.Quests = new Quest[4];
		for (int i = 0; i < 3; i++) quest.Quests[i] = new Quest { Type = Quest.EType.FIRE_COUNT };
		quest.Quests[3] = new Quest { Type = Quest.EType.GET_PRIZE_RATE, TypeParam = 0 };
		CallPrivate(quest, "OnDropPrize");
		CallPrivate(quest, "OnDropPrize");
		for (int i = 0; i < 52; i++) CallPrivate(quest, "OnFire");
		// With two wins at a 0% chance, 52 shots still leave no quest pending.
		Assert.False(quest.IsWaitQuest());
		CallPrivate(quest, "OnFire");
		// The 53rd shot picks one of the three fire-count quests, at index 0 to 2.
		Assert.InRange((int)index.GetValue(quest), 0, 2);

		index.SetValue(quest, -1);
		quest.Quests[3].TypeParam = 100;
		CallPrivate(quest, "OnDropPrize");
		// At 100 percent the next win draws quest 3 straight away.
		Assert.Equal(3, (int)index.GetValue(quest));

		// a chance of 99 percent misses now and then
		quest.Quests[3].TypeParam = 99;
		// The seed makes the thousand draws come out the same on every run.
		UnityEngine.Random.InitState(1);
		int drawn = 0;
		for (int i = 0; i < 1000; i++)
		{
			index.SetValue(quest, -1);
			CallPrivate(quest, "OnDropPrize");
			if ((int)index.GetValue(quest) == 3) drawn++;
		}
		Assert.InRange(drawn, 900, 999);
	}

	[Fact]
	public void SpecialZone_EitherShelfFillsFirstAndTheZoneOpensAtItsRate()
	{
		SpecialZone zone = (SpecialZone)RuntimeHelpers.GetUninitializedObject(typeof(SpecialZone));
		PrizeGenerator[] generators = new PrizeGenerator[2];
		for (int i = 0; i < 2; i++) generators[i] = (PrizeGenerator)RuntimeHelpers.GetUninitializedObject(typeof(PrizeGenerator));
		typeof(SpecialZone).GetField("mGenerators", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(zone, generators);
		FieldInfo prizeField = typeof(PrizeGenerator).GetField("mPrize", BindingFlags.Instance | BindingFlags.NonPublic);
		UnityEngine.Random.InitState(1);
		int lastFirst = 0;
		// Each trial puts a fresh kinematic prize on both shelves.
		for (int trial = 0; trial < 20; trial++)
		{
			foreach (PrizeGenerator g in generators)
			{
				GameObject prize = new GameObject("prize");
				prize.AddComponent<Rigidbody>().isKinematic = true;
				prizeField.SetValue(g, prize);
			}
			CallPrivate(zone, "Update");
			if (generators[1].IsPrizeActive()) lastFirst++;
			// A single Update wakes exactly one shelf. Over 20 seeded trials each shelf has to
			// come first at least once.
			Assert.NotEqual(generators[0].IsPrizeActive(), generators[1].IsPrizeActive());
		}
		Assert.InRange(lastFirst, 1, 19);

		FieldInfo reserve = typeof(SpecialZone).GetField("mReserveOpen", BindingFlags.Instance | BindingFlags.NonPublic);
		// At a StartRate of 99, between 900 and 999 of 1000 seeded starts reserve an opening.
		zone.StartRate = 99;
		int opened = 0;
		for (int i = 0; i < 1000; i++)
		{
			reserve.SetValue(zone, false);
			zone.StartZone(false);
			if ((bool)reserve.GetValue(zone)) opened++;
		}
		Assert.InRange(opened, 900, 999);
	}

	[Fact]
	public void ShopReceiver_DeliveredLabelsAddCoinsOneByOneOrABazooka()
	{
		Engine.PrefsFolder = Path.Combine(Path.GetTempPath(), "gallery-rules-" + Guid.NewGuid().ToString("N"));
		// These objects are made before the ShopReceiver, which is built with its own AudioSource.
		Make<GameManager>(g => g.SaveSeconds = 100);
		Make<Animation>(a => { a.name = "Coin"; a.AddClip(new AnimationClip("Coin_Action", 0.2f), "Coin_Action"); });
		ShopReceiver shop = Make<ShopReceiver>(s => s.gameObject.AddComponent<AudioSource>());
		PlayCoin.Set(0);
		SpecialBullet.SetShopSpecialCount(0);
		shop.addItem("coins3");
		// The "coins3" label adds one coin at once.
		Assert.Equal(1, PlayCoin.Get());
		for (int i = 0; i < 30; i++) Engine.Frame();
		// The other two coins arrive as frames pass, reaching 3 within 30 frames.
		Assert.Equal(3, PlayCoin.Get());
		shop.addCoin(0);
		// addCoin(0) adds nothing.
		Assert.Equal(3, PlayCoin.Get());
		shop.addItem("specialbazooka");
		Assert.Equal(1, SpecialBullet.GetShopSpecialCount());
		// The unknown "gift" label changes neither count.
		shop.addItem("gift");
		Assert.Equal(3, PlayCoin.Get());
		Assert.Equal(1, SpecialBullet.GetShopSpecialCount());
		// The prefs file holds tab-separated lines of type, key and value, with CoinCount stored
		// as 3.
		string prefs = File.ReadAllText(Path.Combine(Engine.PrefsFolder, "PlayerPrefs.txt"));
		Assert.Contains("i\tCoinCount\t3", prefs);
		Assert.Contains("i\tpaid_coins\t0", prefs);
	}
}
