// The host's prefabs (outside the scene): prizes, guns, bullets, the laser, the bazooka and its
// Explosion, boss targets and the effects, which end by themselves with the project's own components.
using UnityEngine;

/// <summary>
/// Builds every prefab once, in its constructor. Scenes.Build runs that constructor with
/// Engine.MakingPrefabs held true and keeps the result for all later scene builds. The scene
/// components then receive these transforms and tables by assignment.
/// </summary>
public class Prefabs
{
	public Transform DropEffect, GetPoint, GetPrize, GetSpecial, LevelUp, SpecialTime;
	public Transform QuestStart, QuestExplanation, QuestReady, QuestGo, QuestClear, QuestFailed, Target;
	public Transform SnapClear, TimerBomb, WhiteOut, SuccessParticle;
	public Transform LaserGun, ShotGun, BazookaGun;
	/// <summary>
	/// Three-entry upgrade tables, indexed 0 to 2. Entry i of Guns and entry i of Bullets share the
	/// same price from the constructor's prices array.
	/// </summary>
	public UpgradeParameters[] Guns, Bullets;
	/// <summary>
	/// Six entries with IDs 1 to 6. Each one owns its own prize object, made by Prize(id).
	/// </summary>
	public PrizeParameters[] PrizeList;

	/// <summary>
	/// Scenes.Effect gives an object whose AudioSource clip lasts the given seconds and which
	/// carries SoundEndDestroy. Only its transform is kept, because the fields hold transforms.
	/// </summary>
	static Transform Effect(string name, float seconds) { return Scenes.Effect(name, seconds).transform; }

	/// <summary>
	/// Returns a new empty object parented under parent. Its local position stays at the default
	/// until the caller sets one, as the Muzzle and Digit children do.
	/// </summary>
	static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// a 200 x 80 GUITexture in the middle of the screen
	static GUITexture Texture(GameObject go, string texture) { return Scenes.Texture(go, texture, 240, 400, 200, 80); }

	/// <summary>
	/// The Rigidbody has gravity off and the BoxCollider sits on a child named Collider. The fire
	/// sound is its own 0.3 s effect named after the bullet, for example "ShotBullet_Sound".
	/// Explosion is null for ordinary bullets; only BazookaBullet gets the Explosion object.
	/// </summary>
	static Transform Bullet(string name, Transform explosion)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Rigidbody>().useGravity = false;
		Child("Collider", go).AddComponent<BoxCollider>();
		Bullet b = go.AddComponent<Bullet>();
		b.FireSound = Effect(name + "_Sound", 0.3f);
		b.Explosion = explosion;
		return go.transform;
	}

	/// <summary>
	/// The model is a separate object from the gun, and its Muzzle child sits one unit along the
	/// model's local z. Every gun gets the same shake, reload speed, muzzle flash and fire
	/// reaction. Only the bullet and the speed differ, so Gun_1 gets a speed of 20 + 5 * 1 = 25.
	/// </summary>
	static T Gun<T>(string name, Transform bullet, float speed) where T : Gun
	{
		GameObject model = new GameObject(name + "_Model");
		Child("Muzzle", model).transform.localPosition = new Vector3(0, 0, 1);
		GameObject go = new GameObject(name);
		T gun = go.AddComponent<T>();
		gun.Model = model.transform;
		gun.Bullet = bullet;
		gun.BulletSpeed = speed;
		gun.Shake = 0.5f;
		gun.ReloadSpeed = 2.0f;
		gun.MuzzleFlash = Effect("MuzzleFlash", 0.2f);
		gun.FireReaction = new AnimationClip("Gun_FireReaction", 0.3f);
		return gun;
	}

	static Transform Prize(int id)
	{
		// The ID is padded to three digits, so Prize(4) is named "Prize_004_000". The object is
		// tagged "Prize" and gets a Rigidbody, a BoxCollider and the Prize component.
		GameObject go = new GameObject(string.Format("Prize_{0:000}_000", id));
		go.tag = "Prize";
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<Prize>();
		return go.transform;
	}

	/// <summary>
	/// AppearanceLevel is fixed at 1, and BulletMin equals BulletMax, so each prize gives a fixed
	/// bullet count. Camera position and rotation are zero.
	/// </summary>
	static PrizeParameters Parameters(int id, string name, int rank, PrizeParameters.EAppearanceZone zone, int rate, int point, int exp, int bullets, int special)
	{
		return new PrizeParameters {
			ID = id, Name = name, Prize = Prize(id), Rank = rank, AppearanceZone = zone, AppearanceLevel = 1, AppearanceRate = rate,
			Point = point, Exp = exp, BulletMin = bullets, BulletMax = bullets, SpecialRate = special, CameraPosition = Vector3.zero, CameraRotation = Vector3.zero,
		};
	}

	public Prefabs()
	{
		DropEffect = Effect("DropEffect", 0.5f);

		// GetPoint holds the ten textures Number_0 to Number_9 and four digit GUITextures. Digit i
		// sits 0.05 * i to the left, so Digit0 is rightmost and Digit3 is at -0.15.
		GameObject point = Scenes.Effect("GetPoint", 1.0f);
		NumberTextureUI number = point.AddComponent<NumberTextureUI>();
		number.Numbers = new Texture2D[10];
		for (int i = 0; i < 10; i++) number.Numbers[i] = Scenes.Tex("Number_" + i, 24, 32);
		for (int i = 0; i < 4; i++)
		{
			GameObject digit = Child("Digit" + i, point);
			digit.AddComponent<GUITexture>();
			digit.transform.localPosition = new Vector3(-0.05f * i, 0, 0);
		}
		GetPoint = point.transform;

		GameObject prize = Scenes.Effect("GetPrize", 2.0f);
		GetPrize getPrize = prize.AddComponent<GetPrize>();
		// Fills slots 0 to 3 of the component's clips array with one-second clips.
		for (int i = 0; i < 4; i++) getPrize.clips[i] = new AudioClip("GetPrize" + i, 1.0f);
		Texture(Child("Frame", prize), "GetPrizeFrame");
		Texture(Child("Prize", prize), "GetPrizeImage");
		GetPrize = prize.transform;
		GetSpecial = Effect("GetSpecial", 1.5f);
		Texture(GetSpecial.gameObject, "GetSpecial");
		LevelUp = Effect("LevelUp", 1.5f);
		Texture(LevelUp.gameObject, "LevelUp");
		SpecialTime = Effect("SpecialTime", 1.5f);
		Texture(SpecialTime.gameObject, "SpecialTime");

		QuestStart = Effect("QuestStart", 1.5f);
		QuestExplanation = Effect("QuestExplanation", 2.0f);
		Texture(QuestExplanation.gameObject, "QuestExplanation");
		// A plain object rather than an Effect, so it has no AudioSource or SoundEndDestroy and
		// does not end by itself like the others.
		QuestReady = new GameObject("QuestReady").transform;
		Texture(QuestReady.gameObject, "Ready");
		QuestGo = Effect("QuestGo", 1.0f);
		Texture(QuestGo.gameObject, "Go");
		QuestClear = Effect("QuestClear", 2.0f);
		Texture(QuestClear.gameObject, "Clear");
		QuestFailed = Effect("QuestFailed", 2.0f);
		Texture(QuestFailed.gameObject, "Failed");

		GameObject target = new GameObject("Target");
		target.tag = "Target";
		// A kinematic body with a collider, tagged "Target". Its ShootTarget plays TargetBreak as
		// its only hit effect.
		target.AddComponent<Rigidbody>().isKinematic = true;
		target.AddComponent<BoxCollider>();
		target.AddComponent<ShootTarget>().HitEffects = new Transform[] { Effect("TargetBreak", 0.5f) };
		Target = target.transform;

		GameObject clear = Scenes.Effect("SnapClear", 2.0f);
		clear.AddComponent<SnapShootingClear>();
		Texture(Child("success0", clear), "SnapSuccess");
		Texture(Child("success1", clear), "SnapNewRecord");
		Child("Time", clear).AddComponent<GUIText>();
		SnapClear = clear.transform;
		// The bundle holds a TimerBar child driven by SnapShootingTimerBar and a TimerBomb child
		// that starts on TimerBomb_0 and holds both bomb textures. It also has a Time GUIText.
		// Duration and Enabled are set here as stored.
		GameObject bomb = new GameObject("QuestTimerBomb");
		Texture(Child("TimerBar", bomb), "TimerBar").gameObject.AddComponent<SnapShootingTimerBar>();
		GameObject timer = Child("TimerBomb", bomb);
		Texture(timer, "TimerBomb_0");
		TimerBomb timerBomb = timer.AddComponent<TimerBomb>();
		timerBomb.Textures = new Texture[] { Scenes.Tex("TimerBomb_0", 80, 80), Scenes.Tex("TimerBomb_1", 80, 80) };
		timerBomb.Duration = 1000;
		timerBomb.Enabled = false;
		Child("Time", bomb).AddComponent<GUIText>();
		TimerBomb = bomb.transform;
		WhiteOut = Effect("WhiteOut", 1.0f);
		GameObject particle = new GameObject("SuccessParticle");
		particle.AddComponent<ParticleEmitter>();
		particle.AddComponent<ParticleFadeout>();
		SuccessParticle = particle.transform;

		// guns and bullets: two of each to upgrade, two specials and the shop's bazooka
		Guns = new UpgradeParameters[3];
		Bullets = new UpgradeParameters[3];
		// Price i applies to both Gun_i and Bullet_i: 300, 1000, then 0. Gun parameters grow with
		// i, so Gun_2 gets {0.9, 0.5, 0.4}. No upgrade gun or bullet has a bullet or an explosion
		// assigned here.
		int[] prices = { 300, 1000, 0 };
		for (int i = 0; i < 3; i++)
		{
			Guns[i] = new UpgradeParameters { Name = Scenes.Tex("GunName_" + i, 200, 32), Object = Gun<Gun>("Gun_" + i, null, 20 + 5 * i).transform, RequiredPoints = prices[i], Parameters = new float[] { 0.3f + 0.3f * i, 0.5f, 0.2f * i } };
			Bullets[i] = new UpgradeParameters { Name = Scenes.Tex("BulletName_" + i, 200, 32), Object = Bullet("Bullet_" + i, null), RequiredPoints = prices[i], Parameters = new float[] { 0.3f + 0.3f * i, 0.4f, 0.1f } };
		}
		// The laser gun has speed 0 and no bullet. It fires the Laser object carrying Bullet_Laser
		// for FiringSeconds of 3.
		GameObject laser = new GameObject("Laser");
		laser.AddComponent<Bullet_Laser>();
		Gun_Laser laserGun = Gun<Gun_Laser>("LaserGun", null, 0);
		laserGun.Laser = laser.transform;
		laserGun.FiringSeconds = 3.0f;
		LaserGun = laserGun.transform;
		ShotGun = Gun<Gun>("ShotGun", Bullet("ShotBullet", null), 30).transform;
		// This object becomes the Explosion of BazookaBullet, with Power 500 and Radius 50.
		GameObject explosion = new GameObject("Explosion");
		Explosion e = explosion.AddComponent<Explosion>();
		e.Power = 500;
		e.Radius = 50;
		BazookaGun = Gun<Gun>("BazookaGun", Bullet("BazookaBullet", explosion.transform), 15).transform;

		// IDs 1 to 4 appear in the NORMAL zone with rates 40 + 30 + 20 + 10 = 100. IDs 5 and 6
		// appear in SPECIAL with 50 + 50 = 100. Only the Gold Trophy has a nonzero SpecialRate.
		PrizeList = new PrizeParameters[] {
			Parameters(1, "Bear Doll", 1, PrizeParameters.EAppearanceZone.NORMAL, 40, 100, 5, 5, 0),
			Parameters(2, "Robot", 2, PrizeParameters.EAppearanceZone.NORMAL, 30, 200, 8, 8, 0),
			Parameters(3, "Game Console", 3, PrizeParameters.EAppearanceZone.NORMAL, 20, 500, 15, 10, 0),
			Parameters(4, "Gold Trophy", 4, PrizeParameters.EAppearanceZone.NORMAL, 10, 1000, 300, 20, 50),
			Parameters(5, "Big Star", 5, PrizeParameters.EAppearanceZone.SPECIAL, 50, 2000, 30, 20, 0),
			Parameters(6, "Crown", 5, PrizeParameters.EAppearanceZone.SPECIAL, 50, 3000, 40, 30, 0),
		};
	}
}
