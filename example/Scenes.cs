// The host's part: the scenes "Splash", "GameMain" and "PrizeRoom" built in code as the Unity
// editor's scenes would hold them (objects, tags, components, inspector values, prefabs), with
// blank placeholder textures, fonts and clips.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the scenes in code when Build is called. Program sets Build as Engine.SceneLoader.
/// Textures are cached by name, and the prefabs are made once and reused by every later build.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The first request for a name fixes the texture's size. A later Tex("X", 20, 20) returns the
	/// earlier Tex("X", 10, 10) texture, so names like "Star" and "GunView_0" share one object.
	/// </summary>
	static Dictionary<string, Texture2D> sTextures = new Dictionary<string, Texture2D>();
	/// <summary>
	/// One font is shared by every GUIText and StageFont.
	/// </summary>
	static Font sFont = new Font { name = "Font" };
	static Prefabs sPrefabs;

	// ---------------- helpers ----------------
	public static Texture2D Tex(string name, int w, int h)
	{
		if (!sTextures.TryGetValue(name, out Texture2D t)) sTextures[name] = t = new Texture2D(w, h) { name = name };
		return t;
	}

	/// <summary>
	/// Both screen-size slots get the same font.
	/// </summary>
	static StageFont Font() { return new StageFont { Under480 = sFont, Over480 = sFont }; }

	/// <summary>
	/// The position is local to parent, or world when parent is null. The tag is set only when one
	/// is given.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, string tag = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// clips alternates names and lengths, so each length must be passed as a float. Because
	/// &amp;&amp; binds tighter than ||, PlayGuide_PostBullet is excluded only from the PlayGuide_
	/// rule. Bear_Wait and PlayGuide_Stop loop, while Bear_Charge keeps the default wrap mode.
	/// </summary>
	static Animation Anim(GameObject go, params object[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		for (int i = 0; i < clips.Length; i += 2)
		{
			string name = (string)clips[i];
			float length = (float)clips[i + 1];
			AnimationClip clip = new AnimationClip(name, length);
			if (name.EndsWith("_Wait") || name.EndsWith("_Loop") || name.EndsWith("_Repair") || name.StartsWith("PlayGuide_") && name != "PlayGuide_PostBullet") clip.wrapMode = WrapMode.Loop;
			a.AddClip(clip, name);
		}
		return a;
	}

	/// <summary>
	/// The clip is named `clip` and lasts `length` seconds. playOnAwake is off unless asked for.
	/// </summary>
	static AudioSource Audio(GameObject go, string clip, float length, bool playOnAwake = false)
	{
		AudioSource s = go.AddComponent<AudioSource>();
		s.clip = new AudioClip(clip, length);
		s.playOnAwake = playOnAwake;
		return s;
	}

	// a HUD texture centred at (x, y) pixels from the bottom left
	static GUITexture Hud(string name, GameObject parent, float x, float y, int w, int h, string texture = null)
	{
		return Texture(Obj(name, parent), texture ?? name, x, y, w, h);
	}

	// a GUITexture on GO centred at (x, y) pixels from the bottom left
	public static GUITexture Texture(GameObject go, string texture, float x, float y, int w, int h)
	{
		go.transform.localPosition = new Vector3(x / 480.0f, y / 800.0f, 0);
		go.transform.localScale = Vector3.zero;
		GUITexture t = go.AddComponent<GUITexture>();
		t.texture = Tex(texture, w, h);
		t.pixelInset = new Rect(-w / 2, -h / 2, w, h);
		return t;
	}

	// a gauge's width is its scale, which the game shortens with the rate
	static void Gauge(string name, GameObject parent, float x, float y, int w, int h)
	{
		// The inset starts at x 0 with width 0, so the width comes from the scale, starting at the
		// position and growing right. ExpGauge's 160 pixels become a scale of 160 / 480.
		GUITexture t = Hud(name, parent, x, y, w, h);
		t.transform.localScale = new Vector3(w / 480.0f, 0, 0);
		t.pixelInset = new Rect(0, -h / 2, 0, h);
	}

	static GUIText Text(string name, GameObject parent, float x, float y)
	{
		// The pixel position is converted with the same 480 x 800 fractions as Texture.
		GameObject go = Obj(name, parent, null, x / 480.0f, y / 800.0f, 0);
		GUIText t = go.AddComponent<GUIText>();
		t.font = sFont;
		return t;
	}

	static Button HudButton(string name, GameObject parent, float x, float y, int w = 80, int h = 80)
	{
		// A HUD texture of 80 x 80 by default, with a Button component on the same object.
		return Hud(name, parent, x, y, w, h).gameObject.AddComponent<Button>();
	}

	// an effect that ends by itself when its sound has played (SoundEndDestroy)
	public static GameObject Effect(string name, float seconds, GameObject parent = null)
	{
		// The effect's name is used for both the object and its clip.
		GameObject go = Obj(name, parent);
		Audio(go, name, seconds);
		go.AddComponent<SoundEndDestroy>();
		return go;
	}

	static GUISkin Skin(string texture, int w = 64, int h = 64)
	{
		// Only the button's normal background is set.
		GUISkin s = new GUISkin();
		s.button.normal.background = Tex(texture, w, h);
		return s;
	}

	/// <summary>
	/// Every menu gets the shared background, a title texture, a Back skin, escape-to-back and
	/// depth 0. The menu is returned, so its creation can be wrapped in the call.
	/// </summary>
	static T MenuBase<T>(T menu, string title) where T : Menu
	{
		menu.BaseTextures = new Menu.TextureParameters { Background = Tex("MenuBackground", 480, 800), Title = Tex(title, 480, 100) };
		menu.BackButton = Skin("Back");
		menu.EscapeBack = true;
		menu.Depth = 0;
		return menu;
	}

	// ---------------- scenes ----------------
	public static void Build(string name)
	{
		// The prefabs are built on the first Build call only, which for Program is Splash.
		// Engine.MakingPrefabs is true only while they are made. Unknown scene names log an error
		// and build nothing.
		if (sPrefabs == null)
		{
			Engine.MakingPrefabs = true;
			sPrefabs = new Prefabs();
			Engine.MakingPrefabs = false;
		}
		if (name == "Splash") BuildSplash();
		else if (name == "GameMain") BuildGameMain(sPrefabs);
		else if (name == "PrizeRoom") BuildPrizeRoom();
		else Debug.LogError("no scene " + name);
	}

	static void BuildSplash()
	{
		// A full-screen GUITexture centred with scale zero carries the Splash component.
		GameObject splash = Obj("Splash", null, null, 0.5f, 0.5f);
		splash.transform.localScale = Vector3.zero;
		splash.AddComponent<GUITexture>().texture = Tex("Splash", 480, 800);
		splash.AddComponent<Splash>();
	}

	static void BuildPrizeRoom()
	{
		// PrizeRoom gets the Back skin. Complete is an effect that ends after its 2 s sound and
		// shows a 480 x 200 texture.
		Obj("PrizeRoom", null).AddComponent<PrizeRoom>().BackButton = Skin("Back");
		GameObject complete = Effect("Complete", 2.0f);
		complete.transform.localScale = Vector3.zero;
		complete.AddComponent<GUITexture>().texture = Tex("Complete", 480, 200);
	}

	static void BuildGameMain(Prefabs p)
	{
		// the menus (tagged "Root") start before GameMain puts them away
		BuildMenus(p);

		// data first: GameManager loads the saved game, Prizes the prize table
		GameManager gm = Obj("GameManager", null, "GameManager").AddComponent<GameManager>();
		gm.SaveSeconds = 10.0f;

		// sounds (before GameMain, which plays them from its Start)
		GameObject sounds = Obj("Sounds", null, "Sounds");
		Sounds soundsComponent = sounds.AddComponent<Sounds>();
		// Ten short SE clips go to Sounds. Two looping 60 s BGM sources, Normal and Boss, are
		// tagged "BGM", which Program.Show uses to tell music from effects. Four empty SE sources
		// follow.
		soundsComponent.SoundEffects = new AudioClip[10];
		for (int i = 0; i < 10; i++) soundsComponent.SoundEffects[i] = new AudioClip("SE" + i, 0.3f);
		foreach (string bgm in new string[] { "Normal", "Boss" })
		{
			GameObject source = Obj(bgm, sounds, "BGM");
			Audio(source, bgm, 60.0f).loop = true;
		}
		for (int i = 0; i < 4; i++) Obj("SE" + i, sounds).AddComponent<AudioSource>();

		GameObject main = Obj("GameMain", null, "GameMain");
		Prizes prizes = Obj("Prizes", main).AddComponent<Prizes>();
		prizes.DropEffect = p.DropEffect;
		prizes.PrizeList = p.PrizeList;

		PlayerLevel level = Obj("PlayerLevel", main).AddComponent<PlayerLevel>();
		// Ten experience thresholds, from 10 up to 150.
		level.ExpTable = new int[] { 10, 20, 30, 40, 50, 60, 80, 100, 120, 150 };

		SpecialBullet special = Obj("SpecialBullet", main).AddComponent<SpecialBullet>();
		// Laser and Shotgun each have a Rate of 50. The shop's Bazooka has ID 100 and Rate 0.
		special.Types = new SpecialBullet.SType[] {
			new SpecialBullet.SType { ID = 1, Name = "Laser", Rate = 50, Gun = p.LaserGun, Textures = new SpecialBullet.STextures { Idle = Tex("Special_Laser", 64, 64) } },
			new SpecialBullet.SType { ID = 2, Name = "Shotgun", Rate = 50, Gun = p.ShotGun, Textures = new SpecialBullet.STextures { Idle = Tex("Special_Shotgun", 64, 64) } },
		};
		special.ShopSpecialType = new SpecialBullet.SType { ID = 100, Name = "Bazooka", Rate = 0, Gun = p.BazookaGun, Textures = new SpecialBullet.STextures { Idle = Tex("Special_Bazooka", 64, 64) } };

		main.AddComponent<GameMain>();

		// HUD
		GameObject gui = Obj("GUI", main, "GUI");
		// Positions are pixels from the bottom left of a 480 x 800 screen, so the top row sits at
		// y 760.
		HudButton("ChargeBullets", gui, 240, 60, 120, 80);
		HudButton("Bullet", gui, 400, 60);
		HudButton("Special", gui, 400, 150);
		HudButton("ShopSpecial", gui, 400, 240);
		HudButton("Help", gui, 40, 760);
		HudButton("Collection", gui, 120, 760);
		HudButton("Setting", gui, 200, 760);
		HudButton("Shop", gui, 280, 760);
		// Found by name right after creation, since HudButton returns the Button rather than the
		// object.
		Anim(GameObject.Find("Shop"), "Shop_ScaleUpDown", 1.0f);
		HudButton("Upgrade", gui, 360, 760);
		GameObject upgradeButton = GameObject.Find("Upgrade");
		Anim(upgradeButton, "Upgrade_Blink", 1.0f);
		Upgrade upgrade = upgradeButton.AddComponent<Upgrade>();
		upgrade.Guns = p.Guns;
		upgrade.Bullets = p.Bullets;
		HudButton("SnapShooting", gui, 440, 760);
		SnapShootingButton snapButton = GameObject.Find("SnapShooting").AddComponent<SnapShootingButton>();
		// Icon 0 is SnapShooting and icon 1 is SnapShooting_Off.
		snapButton.IconTexture = new Texture2D[] { Tex("SnapShooting", 80, 80), Tex("SnapShooting_Off", 80, 80) };
		Hud("SnapShootingLabel", gui, 440, 700, 80, 30, "SnapLabel_0");
		SnapShootingLabel snapLabel = GameObject.Find("SnapShootingLabel").AddComponent<SnapShootingLabel>();
		// Fills label slots 0 to 9 with SnapLabel_0 to SnapLabel_9. The label starts on
		// SnapLabel_0.
		snapLabel.labels = new Texture[10];
		for (int i = 0; i < 10; i++) snapLabel.labels[i] = Tex("SnapLabel_" + i, 80, 30);
		Text("GamePoint", gui, 240, 720);
		Text("Level", gui, 40, 680);
		Text("Exp", gui, 120, 680);
		Gauge("ExpGauge", gui, 120, 660, 160, 8);
		Text("CollectionRate", gui, 360, 680);
		Gauge("CollectionGauge", gui, 360, 660, 160, 8);
		Hud("Complete", gui, 240, 400, 300, 100);
		// Both frames are tagged "CameraFrame". CameraRender_Up starts disabled over the Up frame.
		Hud("CameraFrame_Up", gui, 80, 300, 120, 120).gameObject.tag = "CameraFrame";
		Hud("CameraFrame_Right", gui, 400, 300, 120, 120).gameObject.tag = "CameraFrame";
		Hud("CameraRender_Up", gui, 80, 300, 120, 120).enabled = false;

		GameObject coin = Obj("Coin", gui);
		Anim(coin, "Coin_Action", 0.5f);
		PlayCoin playCoin = coin.AddComponent<PlayCoin>();
		// PlayCoin is given the Shop button object made above.
		playCoin.mShop = GameObject.Find("Shop");
		Text("Count", coin, 60, 60);
		Text("Seconds", coin, 60, 30);
		Hud("NoCoin", coin, 240, 140, 200, 60);
		Obj("Base", coin).AddComponent<GuiFix>();

		// player
		GameObject player = Obj("Player", main, "Player");
		Anim(player, "WaitToShoot", 0.5f, "WaitToShoot_Unlimited", 0.5f);
		player.AddComponent<Player>();
		GameObject aim = Obj("Aim", player);
		// Tilt rotation and both sliders start disabled. Each slider has a smaller range in
		// quests: 2 against 1 for the hand, 3 against 1.5 for the eye.
		aim.AddComponent<AcceleratorRotation>().Enable = false;
		GameObject spine = Obj("Spine", aim);
		spine.AddComponent<Swing>().MaxAmplitude = new Vector2(6, 6);
		GameObject hand = Obj("Hand", spine);
		ObjectSlider handSlider = hand.AddComponent<ObjectSlider>();
		handSlider.Enable = false;
		handSlider.MoveMax = 2.0f;
		handSlider.MoveMaxInQuest = 1.0f;
		GameObject handAnimation = Obj("HandAnimation", hand);
		Anim(handAnimation, "WaitToShoot_Hand", 0.5f, "Gun_FireReaction", 0.3f);
		GameObject eye = Obj("Eye", player);
		ObjectSlider eyeSlider = eye.AddComponent<ObjectSlider>();
		eyeSlider.Enable = false;
		eyeSlider.MoveMax = 3.0f;
		eyeSlider.MoveMaxInQuest = 1.5f;
		Obj("MainCamera", eye, "MainCamera").AddComponent<Camera>();

		// the bear at the counter
		GameObject bear = Obj("Bear", main, "Bear", 2, 0, 5);
		Anim(bear, "Bear_Wait", 1.0f, "Bear_Charge", 0.5f, "Bear_Escape", 0.5f, "Bear_Return", 0.5f, "Bear_Repair", 1.0f, "Bear_Present", 0.5f);
		bear.AddComponent<Bear>();

		// shelves, curtains, the special zone
		for (int i = 1; i <= 6; i++)
		{
			// Shelves are named PG_001_000 to PG_006_000. x = (i - 3.5) * 1.5 runs from -3.75 to
			// 3.75; shelves 1 to 3 sit at y 1 and 4 to 6 at y 2, all at z 10 in front of
			// Curtain_Special at z 12.
			PrizeGenerator g = Obj(string.Format("PG_{0:000}_000", i), main, "PrizeGenerator", (i - 3.5f) * 1.5f, i <= 3 ? 1 : 2, 10).AddComponent<PrizeGenerator>();
			g.ID = i;
			g.Zone = PrizeParameters.EAppearanceZone.NORMAL;
			g.cPrizes = prizes;
		}
		Curtain("Curtain_Special", main, true, 5.0f, 10.0f, 12);
		Curtain("Curtain_Quest", main, false, -220.0f, -440.0f, 9);
		SpecialZone zone = Obj("SpecialZone", main, "SpecialZone").AddComponent<SpecialZone>();
		zone.StartRate = 30;
		zone.StartSpecialTime = p.SpecialTime;
		zone.OpenSeconds = 10.0f;
		zone.GenerateSeconds = 2.0f;
		for (int i = 7; i <= 8; i++)
		{
			// x = (i - 7.5) * 2 puts shelves 7 and 8 at -1 and 1, at z 13 behind Curtain_Special.
			// While the curtain is closed, Program.Hidden hides them.
			PrizeGenerator g = Obj(string.Format("PG_{0:000}_000", i), zone.gameObject, "PrizeGenerator", (i - 7.5f) * 2, 1.5f, 13).AddComponent<PrizeGenerator>();
			g.ID = i;
			g.Zone = PrizeParameters.EAppearanceZone.SPECIAL;
			g.cPrizes = prizes;
		}

		// The Ground and Background tags are what Program.Drop and Program.Physics look up.
		Obj("Ground", main, "Ground", 0, -1, 10);
		Obj("Background", main, "Background", 0, 0, 20);
		GameObject repairs = Obj("RepairObjects", main);
		for (int i = 1; i <= 3; i++)
		{
			// The pieces sit at (-1, 3), (0, 2) and (1, 1) at z 18. They start kinematic, so
			// Program.Physics reports nothing for them until their bodies turn non-kinematic.
			GameObject piece = Obj("Scenery_" + i, repairs, "RepairObject", i - 2, 4 - i, 18);
			piece.AddComponent<Rigidbody>().isKinematic = true;
			piece.AddComponent<BoxCollider>();
			piece.AddComponent<Renderer>();
			piece.AddComponent<RepairObject>();
		}

		// quests and snap shooting
		GameObject questObject = Obj("QuestManager", main, "QuestManager");
		QuestManager quest = questObject.AddComponent<QuestManager>();
		quest.QuestStart = p.QuestStart;
		quest.QuestExplanation = p.QuestExplanation;
		quest.QuestReady = p.QuestReady;
		quest.QuestGo = p.QuestGo;
		quest.QuestClear = p.QuestClear;
		quest.QuestFailed = p.QuestFailed;
		quest.QuestTimeBackground = Tex("QuestTime", 160, 48);
		quest.QuestTimeBackgroundPosition = new Vector2(160, 100);
		quest.QuestTimeRect = new Rect(160, 100, 150, 48);
		quest.QuestTimeFont = Font();
		quest.Quests = new Quest[9];
		for (int i = 0; i < 9; i++)
		{
			quest.Quests[i] = new Quest {
				// quests 3, 5 and 7 come by chance on a won prize
				Type = i % 2 == 1 && i >= 3 ? Quest.EType.GET_PRIZE_RATE : Quest.EType.FIRE_COUNT, TypeParam = 3, Coin = 3 + i, Time = 30.0f + 5 * i,
				QuestSets = new QuestSet[] {
					new QuestSet { MoveType = Boss.MoveType.STOP, MoveSpeed = 0, TargetCount = 2 },
					new QuestSet { MoveType = i % 2 == 0 ? Boss.MoveType.SIDE : Boss.MoveType.UP_DOWN, MoveSpeed = 1 + i * 0.2f, TargetCount = 1 + i / 3 },
				},
			};
		}
		// The boss starts at (0, -20, 15) under QuestManager. It is given separate appear and
		// quest positions.
		GameObject bossObject = Obj("Boss", questObject, null, 0, -20, 15);
		Anim(bossObject, "Boss_Appear", 1.0f, "Boss_Move", 1.0f, "Boss_Leave", 1.0f);
		Boss boss = bossObject.AddComponent<Boss>();
		boss.Target = p.Target;
		boss.AppearPosition = new Vector3(0, 0, 15);
		boss.QuestPosition = new Vector3(0, 2, 12);

		GameObject snapObject = Obj("SnapShootingManager", main, "SnapShootingManager");
		Audio(snapObject, "SnapStart", 1.0f);
		SnapShootingManager snap = snapObject.AddComponent<SnapShootingManager>();
		snap.QuestReady = p.QuestReady;
		snap.QuestGo = p.QuestGo;
		snap.QuestClear = p.SnapClear;
		snap.QuestFailed = p.QuestFailed;
		snap.QuestTimerBomb = p.TimerBomb;
		snap.WhiteOut = p.WhiteOut;
		snap.SuccessParticle = p.SuccessParticle;
		snap.QuestTimeRect = new Rect(160, 100, 150, 48);
		snap.QuestTimeFont = Font();
		snap.SnapShootingAppearanceLevel = 1;
		snap.Param = new SnapShootingParam[9];
		for (int i = 0; i < 9; i++)
		{
			snap.Param[i] = new SnapShootingParam {
				RankName = ((SnapShootingParam.RANK)i).ToString(), TimeOut = 60.0f - 4 * i, Rank = i, UnLockRank = i - 1, CoinGet = 2 + i, CoinConsumption = 1,
				StarParam = new SnapShootingStarParam { TimeStar = new float[] { 40.0f - 2 * i, 20.0f - i, 10.0f - i * 0.5f } },
				SetParam = new SnapShootingSetParam[] {
					new SnapShootingSetParam { GeneratorID = (SnapShootingSetParam.ZONE)(1 + i % 3), PrizeID = 1 + i % 4 },
					new SnapShootingSetParam { GeneratorID = (SnapShootingSetParam.ZONE)(4 + i % 3), PrizeID = 1 + (i + 1) % 4 },
				},
			};
		}

		Information info = Obj("Information", main, "Information").AddComponent<Information>();
		info.GetPoint = p.GetPoint;
		info.GetPrize = p.GetPrize;
		info.GetSpecial = p.GetSpecial;
		info.LevelUp = p.LevelUp;
		info.SpecialTime = p.SpecialTime;

		// PrizeCamera holds two child cameras, Up and Right, matching the HUD's two camera frames.
		GameObject camera = Obj("PrizeCamera", main, "PrizeCamera");
		camera.AddComponent<PrizeCamera>();
		Obj("Up", camera).AddComponent<Camera>();
		Obj("Right", camera).AddComponent<Camera>();

		GameObject guide = Obj("PlayGuide", main);
		// Every PlayGuide clip loops except PlayGuide_PostBullet.
		Anim(guide, "PlayGuide_Tutorial", 1.0f, "PlayGuide_Coin", 1.0f, "PlayGuide_Waiting", 1.0f, "PlayGuide_Shooting", 1.0f, "PlayGuide_PostBullet", 1.0f, "PlayGuide_Stop", 1.0f);
		guide.AddComponent<PlayGuide>();
		HudButton("Tutorial1", guide, 240, 400, 300, 200);

		// A top-level object outside GameMain with a Coin clip and ShopReceiver.
		Audio(Obj("ShopReceiver", null), "Coin", 0.2f).gameObject.AddComponent<ShopReceiver>();
	}

	static void Curtain(string name, GameObject parent, bool special, float length, float speed, float z)
	{
		// The curtain is tagged "Curtain" at depth z. It has a CurtainModel child and a CurtainHit
		// child that carries CurtainRemover.
		GameObject go = Obj(name, parent, "Curtain", 0, 0, z);
		Curtain c = go.AddComponent<Curtain>();
		c.IsSpecialZone = special;
		c.MoveLength = length;
		c.MoveSpeed = speed;
		Obj("CurtainModel", go);
		Obj("CurtainHit", go).AddComponent<CurtainRemover>();
	}

	/// <summary>
	/// Seven top-level menu objects are tagged "Root". CollectionPrizeDetail is an untagged child
	/// of CollectionMenu, though it also gets MenuBase.
	/// </summary>
	static void BuildMenus(Prefabs p)
	{
		HelpMenu help = MenuBase(Obj("HelpMenu", null, "Root").AddComponent<HelpMenu>(), "HelpTitle");
		help.Textures = new HelpMenu.TextureParameters();
		help.gameObject.AddComponent<FlickScroll>().Enable = false;

		ShoppingMall shop = MenuBase(Obj("ShoppingMall", null, "Root").AddComponent<ShoppingMall>(), "ShopTitle");
		shop.Textures = new ShoppingMall.TextureParameters {
			Coin000 = Tex("Coin000", 440, 80), Coin001 = Tex("Coin001", 440, 80), Coin002 = Tex("Coin002", 440, 80),
			Coin003 = Tex("Coin003", 440, 80), Bazooka = Tex("Bazooka", 440, 80), ClearAd = Tex("ClearAd", 440, 80),
		};
		shop.Coin000Position = new Vector2(20, 10);
		shop.Coin001Position = new Vector2(20, 100);
		shop.Coin002Position = new Vector2(20, 190);
		shop.Coin003Position = new Vector2(20, 280);
		shop.BazookaPosition = new Vector2(20, 370);
		shop.ClearAdPosition = new Vector2(20, 460);

		GameObject collectionObject = Obj("CollectionMenu", null, "Root");
		GameObject detailObject = Obj("CollectionPrizeDetail", collectionObject);
		CollectionPrizeDetail detail = MenuBase(detailObject.AddComponent<CollectionPrizeDetail>(), "DetailTitle");
		detail.Textures = new CollectionPrizeDetail.TextureParameters {
			ParametersBackground = Tex("DetailParameters", 440, 120), StarEnable = Tex("Star", 32, 32),
			ExplanationBackground = Tex("DetailExplanation", 440, 120), RenderingBackground = Tex("DetailRendering", 480, 400),
			Help = Tex("DetailHelp", 300, 40), Rendering = new RenderTexture(256, 256, 16) { name = "PrizeRendering" },
		};
		detail.NamePosition = new Vector2(16, 16);
		detail.StarPosition = new Vector2(16, 180);
		detail.StarSpan = 34;
		detail.ExplanationPosition = new Vector2(8, 8);
		detail.PointRect = new Rect(300, 180, 140, 40);
		detail.PointFont = Font();
		// Zoom starts at 5 and stays within 2 to 10.
		PinchZoom zoom = detailObject.AddComponent<PinchZoom>();
		zoom.ZoomDefault = 5.0f;
		zoom.ZoomMin = 2.0f;
		zoom.ZoomMax = 10.0f;
		zoom.ZoomSpeed = 0.02f;
		zoom.ZoomRate = 0.5f;
		GameObject prizeCamera = Obj("CollectionCamera", detailObject);
		prizeCamera.AddComponent<Camera>().targetTexture = detail.Textures.Rendering;
		prizeCamera.AddComponent<CollectionPrize>();
		// The Locator sits 5 units in front of the collection camera. Program.Show prints its
		// first child's name, its turn and its zoom.
		Obj("Locator", prizeCamera, null, 0, 0, 5).AddComponent<FlickRotation>().Enable = false;
		CollectionMenu collection = MenuBase(collectionObject.AddComponent<CollectionMenu>(), "CollectionTitle");
		collection.PrizeUI = new CollectionPrizeUI.Parameters {
			Textures = new CollectionPrizeUI.TextureParameters { Background = Tex("PrizeBackground", 150, 150), Unknown = Tex("Unknown", 100, 100), UnknownName = Tex("UnknownName", 140, 24), StarEnable = Tex("Star", 32, 32), StarDisable = Tex("StarOff", 32, 32) },
			PrizePosition = new Vector2(75, 70), PrizeSize = new Vector2(100, 100), StarPosition = new Vector2(8, 120), StarSpan = 20,
			NumberRect = new Rect(4, 4, 60, 20), NumberFont = Font(), NameRect = new Rect(4, 124, 140, 24), NameFont = Font(),
			CountRect = new Rect(90, 4, 56, 20), CountFont = Font(),
		};
		// Slot 0 is null, and slots 1 to 5 line up with the prize ranks 1 to 5 in Prefabs.
		collection.CollectionBackgrounds = new Texture2D[] { null, Tex("Rank1", 150, 150), Tex("Rank2", 150, 150), Tex("Rank3", 150, 150), Tex("Rank4", 150, 150), Tex("Rank5", 150, 150) };
		collection.PrizeSpan = new Vector2(8, 8);
		collection.PrizeRoomButton = Skin("PrizeRoom", 160, 64);
		collection.PrizeRoomRect = new Rect(308, 12, 160, 64);
		collectionObject.AddComponent<FlickScroll>().Enable = false;

		UpgradeMenu upgrade = MenuBase(Obj("UpgradeMenu", null, "Root").AddComponent<UpgradeMenu>(), "UpgradeTitle");
		upgrade.Textures = new UpgradeMenu.TextureParameters { UpgradePointBase = Tex("UpgradePoint", 400, 60) };
		upgrade.GamePointRect = new Rect(100, 110, 300, 40);
		upgrade.GamePointFont = Font();
		upgrade.GunUI = ItemUI("Gun");
		upgrade.BulletUI = ItemUI("Bullet");
		upgrade.GunTextures = new Texture2D[] { Tex("GunView_0", 200, 120), Tex("GunView_1", 200, 120), Tex("GunView_2", 200, 120) };
		upgrade.BulletTextures = new Texture2D[] { Tex("BulletView_0", 200, 120), Tex("BulletView_1", 200, 120), Tex("BulletView_2", 200, 120) };
		Obj("UpgradeGunGenerator", upgrade.gameObject).AddComponent<UpgradeGunGenerator>();
		Obj("UpgradeBulletGenerator", upgrade.gameObject).AddComponent<UpgradeBulletGenerator>();

		SettingMenu setting = MenuBase(Obj("SettingMenu", null, "Root").AddComponent<SettingMenu>(), "SettingTitle");
		setting.OptionSwitchOn = new GUISkin();
		setting.OptionSwitchOff = new GUISkin();
		setting.OptionSleep = new GUISkin();
		setting.OptionGyroX = new GUISkin();
		setting.OptionGyroY = new GUISkin();
		setting.OptionSleepHelp = new GUISkin();
		setting.OptionGyroXHelp = new GUISkin();
		setting.OptionGyroYHelp = new GUISkin();
		setting.XHelpPos = 20;
		setting.YHelpPos = 40;

		SnapShootingMenu snap = Obj("SnapShootingMenu", null, "Root").AddComponent<SnapShootingMenu>();
		// Fills slots 0 to 8 of the menu's arrays, one per SnapShootingParam rank.
		for (int i = 0; i < 9; i++)
		{
			snap.RankTexture[i] = Tex("Rank_" + i, 120, 40);
			snap.RankSkin[i] = new GUISkin();
		}
		snap.DialogSkin[0] = new GUISkin();
		snap.DialogSkin[1] = new GUISkin();
		snap.DialogPosition = new Rect(40, 250, 400, 300);
		snap.DialogYes = new Rect(80, 460, 140, 60);
		snap.DialogNo = new Rect(260, 460, 140, 60);
		snap.ArticlePosX = 15;
		snap.ArticlePosY = 220;
		snap.ArticleWidth = 15;
		snap.ArticleHeight = 20;
		snap.ClearTimeRect = new Rect(0, 0, 128, 64);
		snap.PointFont = Font();
		// MenuBase is applied after the snap fields are set and only adds the shared base
		// settings.
		MenuBase(snap, "SnapTitle");

		DebugMenu debug = MenuBase(Obj("DebugMenu", null, "Root").AddComponent<DebugMenu>(), "DebugTitle");
		debug.DebugMenuFont = Font();
		debug.gameObject.AddComponent<FlickScroll>().Enable = false;
	}

	static UpgradeItemUI ItemUI(string kind)
	{
		// Texture names are built from kind. "Gun" gives GunView_0, UpgradeGun, UpgradeGunPress
		// and UpgradeGunDisable, and the Tex cache makes Rendering the same texture as
		// GunTextures[0]. The three gauges sit 20 pixels apart.
		return new UpgradeItemUI {
			Textures = new UpgradeItemUI.TextureParameters {
				Rendering = Tex(kind + "View_0", 200, 120), Background = Tex("UpgradeItem", 440, 280), UpgradeWait = Tex("Upgrade" + kind, 120, 60), UpgradePress = Tex("Upgrade" + kind + "Press", 120, 60),
				UpgradeDisable = Tex("Upgrade" + kind + "Disable", 120, 60), Gauge = Tex("Gauge", 200, 12),
			},
			RequiredPointsRect = new Rect(260, 200, 160, 40), RequiredPointsFont = Font(),
			NamePosition = new Vector2(20, 10), RenderingPosition = new Vector2(20, 50), UpgradePosition = new Vector2(300, 130),
			GaugePositions = new Vector2[] { new Vector2(240, 60), new Vector2(240, 80), new Vector2(240, 100) },
		};
	}
}
